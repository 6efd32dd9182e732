/*
 * Creates a banner from a prefab under the given parent, writes the text into its label_info
 * child, and close destroys the whole object.
 */
using UnityEngine;

/// <summary>
/// 画面上部の案内文
/// </summary>
public class NGUIInfoTextObject : MonoBehaviour {

	public static NGUIInfoTextObject CreateObject( GameObject _parent, string _text ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Common/info_text" ), _parent.transform );
		obj.transform.Find( "label_info" ).GetComponent<UILabel>().text = _text;
		return obj.GetComponent<NGUIInfoTextObject>();
	}

	public void close() {
		Destroy( gameObject );
	}
}
