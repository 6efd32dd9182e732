using UnityEngine;

/// <summary>
/// AP不足時の回復方法の選択: 0 中断する 1 金塊で回復 2 動画を見て回復
/// </summary>
public class ApRecoverySelectWindow : MonoBehaviour {

	private bool finishFlag;
	private int selectButton = -1;

	/// <summary>
	/// 生成、_backFlag なら後ろを暗くする
	/// </summary>
	public static ApRecoverySelectWindow CreateObject( GameObject _parent, string _text, int _height, bool _backFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/AdMovie/ap_recovery_select_window" ), _parent.transform );
		ApRecoverySelectWindow window = obj.GetComponent<ApRecoverySelectWindow>();
		obj.transform.Find( "back_black" ).gameObject.SetActive( _backFlag );
		obj.transform.Find( "frame" ).GetComponent<UISprite>().height = _height;
		obj.transform.Find( "label_message" ).GetComponent<UILabel>().text = _text;
		string[] buttonName = { "select_interrupt", "select_gold", "select_movie" };
		string[] buttonText = { "中断する", "金塊で回復", "動画を見て回復" };
		for( int i = 0; i < buttonName.Length; i++ ) {
			int button = i;
			obj.transform.Find( buttonName[i] + "/label" ).GetComponent<UILabel>().text = buttonText[i];
			MyEventListener.Get( obj.transform.Find( buttonName[i] ).gameObject ).onUp = _go => window.select( button );
		}
		return window;
	}

	/// <summary>
	/// 行数に合わせたウィンドウの高さ( ボタン3つ分を含む )
	/// </summary>
	public static int getHeight( int _line ) {
		return 100 + _line * 40 + 180;
	}

	public bool checkFinish() {
		return finishFlag;
	}

	public int getSelectButton() {
		return selectButton;
	}

	private void select( int _button ) {
		selectButton = _button;
		finishFlag = true;
		Destroy( gameObject );
	}
}
