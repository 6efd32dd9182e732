/*
 * Gem purchase list window. CreateObject builds it hidden, with one button per pack and a close
 * button, and SetStart shows it and first fetches the purchase state from the server. Update waits
 * for each server call to finish before the user may choose again. The state field gates
 * everything: buttons act only in STATE_SELECT, so taps while a call is running are ignored.
 * Closing runs the optional callback and destroys the window, and isFinished reports that end.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 金塊の購入一覧
/// A purchase is asked of the server (CONNECT_ID_EXEC_PURCHASE) with the receipt of the store; no
/// store is reached here, so the receipt is empty and the gems held change only when the server's
/// answer changes them.
/// </summary>
public class JemBuyListWindow : MonoBehaviour {
	private const int STATE_NON = 0;
	private const int STATE_CONNECT_START = 1;
	private const int STATE_SELECT = 2;
	private const int STATE_CONNECT = 3;
	private const int STATE_FINISH = 4;
	/// <summary>
	/// ITEM_ID and ITEM_NUMBER are parallel arrays: index i names the pack and the count shown on
	/// button_item_i, so index 2 is jem_12 and is labelled with 12.
	/// </summary>
	private static readonly string[] ITEM_ID = { "jem_1", "jem_5", "jem_12" };
	private static readonly int[] ITEM_NUMBER = { 1, 5, 12 };

	private int state;
	private System.Action callback;
	private bool backgroundFlag;
	private ConnectObject connectObject;
	/// <summary>
	/// Gems held just before the purchase call; Update compares them with the count after the call
	/// to decide whether anything was bought.
	/// </summary>
	private int chargeMoneyBefor;
	private UILabel labelMessage;

	/// <summary>
	/// _callback : 閉じた時に呼ぶ( 無くてもよい ) _muteFlag : 開く時の音を鳴らさない
	/// </summary>
	public static JemBuyListWindow CreateObject( GameObject _parent, System.Action _callback, bool _muteFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/jem_buy_list_window" ), _parent.transform );
		JemBuyListWindow window = obj.GetComponent<JemBuyListWindow>();
		window.callback = _callback;
		window.labelMessage = obj.transform.Find( "label_message" ).GetComponent<UILabel>();
		for( int i = 0; i < ITEM_ID.Length; i++ ) {
			window.setButton( "button_item_" + i, UserLegionData.getChargeMoneyText( ITEM_NUMBER[i] ) );
		}
		window.setButton( "button_close", "閉じる" );
		// The open sound plays at creation, not when SetStart later shows the window.
		if( ! _muteFlag && GlobalData.Get().soundManager != null ) GlobalData.Get().soundManager.playSe( SoundManager.SE_PIKAN, 0f, 0f, 1f, 0f, 0 );
		obj.SetActive( false );
		return window;
	}

	private void setButton( string _name, string _text ) {
		MyEventListener.SetButton( transform, _name, _text, onButton );
	}

	/// <summary>
	/// 表示開始、購入状況を取り直してから選べる、_backgroundFlag なら通信中の表示を出さない
	/// </summary>
	public void SetStart( bool _backgroundFlag ) {
		backgroundFlag = _backgroundFlag;
		gameObject.SetActive( true );
		// Starts at scale 0 so the tween grows the window to full size over 0.15 seconds.
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
		labelMessage.text = "通信中";
		connect( ConnectObject.CONNECT_ID_GET_PURCHASE, null );
		setState( STATE_CONNECT_START );
	}

	void Update() {
		// 通信を終えた ConnectObject は自分を消すので、状態で見る
		if( ( state != STATE_CONNECT_START && state != STATE_CONNECT ) || ! connectObject.checkFinish() ) return;
		if( state == STATE_CONNECT ) {
			// 購入は金塊が増えた時だけ
			bool paid = connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1 && chargeMoneyBefor < UserLegionData.Get().getChargeMoneyHand();
			labelMessage.text = paid ? "購入しました" : "購入できませんでした";
		} else {
			labelMessage.text = connectObject.getConnectResult() == 0 ? string.Empty : "通信できませんでした";
		}
		setState( STATE_SELECT );
	}

	private void connect( int _connectId, Dictionary<string, object> _sendParam ) {
		// Each call makes a new ConnectObject and replaces the reference, and Update polls
		// whichever one is current.
		connectObject = ConnectObject.createObject( gameObject, _connectId, null, null, backgroundFlag );
		connectObject.dicSendParam = _sendParam;
	}

	private void setState( int _state ) {
		state = _state;
		if( state == STATE_SELECT ) {
			// Entering STATE_SELECT refreshes the held-gems label, so it shows the amount after
			// every fetch or purchase.
			transform.Find( "label_charge" ).GetComponent<UILabel>().text = "所持　" + UserLegionData.getChargeMoneyText( UserLegionData.Get().getChargeMoneyHand() );
		}
	}

	void onButton( GameObject _go ) {
		if( state != STATE_SELECT ) return;
		if( _go.name == "button_close" ) {
			setState( STATE_FINISH );
			if( callback != null ) callback();
			Destroy( gameObject );
			return;
		}
		// Button names end in the pack index: button_item_1 gives "1", so the pack sent is jem_5.
		chargeMoneyBefor = UserLegionData.Get().getChargeMoneyHand();
		connect( ConnectObject.CONNECT_ID_EXEC_PURCHASE, new Dictionary<string, object> {
			{ "item", ITEM_ID[ int.Parse( _go.name.Substring( "button_item_".Length ) ) ] },
			{ ConnectObject.CONNECT_KEY_EXEC_PURCHASE_PARAM_RECEIPT, string.Empty },
			{ "transaction_id", string.Empty } } );
		labelMessage.text = "購入処理中";
		setState( STATE_CONNECT );
	}

	public bool isFinished() { return state == STATE_FINISH; }
}
