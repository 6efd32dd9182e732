using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアル
/// Shows the pages of one tutorial, keyed "stage data id-tutorial id" in the bundled tutorialData
/// (a row a page: key, picture, text with @ for a new line); the next button turns the page, and
/// after the last one the window closes itself.
/// </summary>
public class TutorialWindow : MonoBehaviour {
	private static Dictionary<string, List<string[]>> dic;
	private List<string[]> pageList;
	private int page;
	private bool finishFlag;

	private static Dictionary<string, List<string[]>> getData() {
		if( dic == null ) {
			dic = new Dictionary<string, List<string[]>>();
			foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "tutorialData.txt" ) ) {
				if( ! dic.ContainsKey( values[0] ) ) dic.Add( values[0], new List<string[]>() );
				dic[values[0]].Add( values );
			}
		}
		return dic;
	}

	public static bool checkTutorialData( string _key ) {
		return getData().ContainsKey( _key );
	}

	public static TutorialWindow CreateObject( GameObject _parent, string _key ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Tutorial/tutorial_window" ), _parent.transform );
		TutorialWindow window = obj.GetComponent<TutorialWindow>();
		window.pageList = getData()[_key];
		MyEventListener.Get( obj.transform.Find( "tutorial_next" ).gameObject ).onUp = window.onNext;
		window.setPage( 0 );
		return window;
	}

	private void setPage( int _page ) {
		page = _page;
		string[] values = pageList[page];
		transform.Find( "tutorial_image" ).GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>( "Tutorial/" + values[1] );
		transform.Find( "tutorial_text" ).GetComponent<UILabel>().text = values[2].Replace( "@", "\n" );
		transform.Find( "tutorial_page" ).GetComponent<UILabel>().text = ( page + 1 ) + "/" + pageList.Count;
	}

	private void onNext( GameObject _go ) {
		if( page + 1 < pageList.Count ) {
			setPage( page + 1 );
		} else if( ! finishFlag ) {
			finishFlag = true;
			Destroy( gameObject );
		}
	}

	public bool checkFinish() {
		return finishFlag;
	}
}
