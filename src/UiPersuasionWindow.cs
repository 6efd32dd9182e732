/*
 * Asks whether to persuade a target and shows the success rate and any silver cost. open records
 * the two units and the rate and resets the choice. One press then sets selectButton and shrinks
 * the window, and close runs at the end of the tween. Callers poll checkClose and getSelectButton,
 * draw the result with checkPersuasionSuccess, and can build the persuasion talk as adventure
 * commands.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 説得の確認:成功率と費用を出し、説得する( 0 )かやめる( 1 )を選ぶ
/// The success lot is a managed one (Util.RandamManagementLots): over every 100 persuasions at one
/// rate, exactly that many succeed. lotAmount and lotAmountHitPoint hold the round drawn so far and
/// are kept in the interrupt data.
/// </summary>
public class UiPersuasionWindow : MonoBehaviour {
	/// <summary>
	/// The size of one managed round of draws.
	/// </summary>
	private const int LOT_MAX = 100;

	/// <summary>
	/// Both start at -1 and go by ref to Util.RandamManagementLots, which keeps its round state in
	/// them between draws.
	/// </summary>
	public int lotAmount = -1;
	public int lotAmountHitPoint = -1;
	public int persuationMoney;
	private UnitObject actionUnit;
	private UnitObject targetUnit;
	private int persuasionPercent;
	private int selectButton = -1;
	private bool closeFlag = true;

	void Awake() {
		setButton( "button_ok", "説得する" );
		setButton( "button_cancel", "やめる" );
	}

	private void setButton( string _name, string _text ) {
		MyEventListener.SetButton( transform, _name, _text, onButton );
	}

	/// <summary>
	/// _type 0 : 通常の説得
	/// </summary>
	public void open( UnitObject _actionUnit, UnitObject _targetUnit, int _percent, int _type ) {
		actionUnit = _actionUnit;
		targetUnit = _targetUnit;
		persuasionPercent = _percent;
		UnitObject.PersuasionEventData data = _targetUnit.getPersuasionEvent( _actionUnit.getParamUnitId() );
		persuationMoney = data != null ? data.persuationMoney : 0;
		setLabel( "label_title", _targetUnit.getParamName() + "を説得しますか？" );
		setLabel( "label_percent", "成功率 " + _percent + "%" );
		setLabel( "label_money", 0 < persuationMoney ? "費用 銀貨" + persuationMoney + "枚" : string.Empty );
		// Clearing the choice lets the new open accept exactly one press.
		selectButton = -1;
		closeFlag = false;
		// 前に閉じた時の縮小が残っていれば止める( 残ると開いたウインドウを閉じてしまう )
		foreach( MyTween tween in GetComponents<MyTween>() ) tween.Stop();
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	private void setLabel( string _name, string _text ) {
		transform.Find( _name ).GetComponent<UILabel>().text = _text;
	}

	void onButton( GameObject _go ) {
		// Ignores presses while closed and after a choice is made, so one open yields one answer.
		if( closeFlag || 0 <= selectButton ) return;
		// Any button not named button_ok counts as cancel (1).
		selectButton = _go.name == "button_ok" ? 0 : 1;
		// selectButton is set at once, but closeFlag turns true only when the shrink finishes,
		// because close is the tween's OnFinish.
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( new Vector3( 1f, 0f, 1f ) ).OnFinish = close;
	}

	public void close() {
		closeFlag = true;
		gameObject.SetActive( false );
	}

	public bool checkClose() { return closeFlag; }
	public int getSelectButton() { return selectButton; }

	/// <summary>
	/// 説得の成否を引く
	/// </summary>
	public bool checkPersuasionSuccess() {
		return Util.RandamManagementLots( persuasionPercent, LOT_MAX, ref lotAmountHitPoint, ref lotAmount );
	}

	/// <summary>
	/// 説得の会話( 説得する側が呼びかけ、相手が成否で答える )をアドベンチャーのコマンドで作る
	/// </summary>
	public void createPersuasionAdvData( ref List<List<int>> _advData, ref List<string> _advString, int _battleBgId, bool _successFlag ) {
		// These four strings are indices 0 to 3 (actor name, actor line, target name, reply),
		// counted from the start of _advString. They match the commands below only when _advString
		// comes in empty.
		_advString.Add( actionUnit.getParamName() );
		_advString.Add( targetUnit.getParamName() + "、我々の仲間にならないか！" );
		_advString.Add( targetUnit.getParamName() );
		_advString.Add( _successFlag ? "……わかった、力を貸そう。" : "断る！" );
		_advData.Add( new List<int> { AdvDefine.START } );
		_advData.Add( new List<int> { AdvDefine.BG_SET, _battleBgId } );
		// The actor is placed in slot 0 at x -300 and the target in slot 1 at x 300.
		_advData.Add( new List<int> { AdvDefine.CHARA_SET, 0, actionUnit.getParamCharaId(), -300, 0, 0 } );
		_advData.Add( new List<int> { AdvDefine.CHARA_SET, 1, targetUnit.getParamCharaId(), 300, 0, 1 } );
		_advData.Add( new List<int> { AdvDefine.MESSAGE_WINDOW_OPEN } );
		for( int i = 0; i < 2; i++ ) {
			_advData.Add( new List<int> { AdvDefine.CHARA_ACTIVE, i } );
			_advData.Add( new List<int> { AdvDefine.TALK_SET_POS_NAME, i, i * 2 } );
			_advData.Add( new List<int> { AdvDefine.TALK_SET_LETTER, i * 2 + 1 } );
		}
		_advData.Add( new List<int> { AdvDefine.MESSAGE_WINDOW_CLOSE } );
		_advData.Add( new List<int> { AdvDefine.CHARA_DELETE_ALL, 30 } );
		_advData.Add( new List<int> { AdvDefine.END } );
	}
}
