/*
 * Creates the loading indicator from its prefab under the given parent and sets its label to "Now
 * Loading...".
 */
using UnityEngine;

/// <summary>
/// 読み込み中の表示( 点滅するラベル )
/// </summary>
public class Loading : MonoBehaviour {

	public static Loading CreateObject( GameObject _parent ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/loading" ), _parent.transform );
		obj.transform.Find( "label_loading" ).GetComponent<UILabel>().text = "Now Loading...";
		return obj.GetComponent<Loading>();
	}
}
