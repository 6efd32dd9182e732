/*
 * Shows a column of command buttons for the acting unit and reports which one was pressed. Callers
 * open it with setActive or setActiveActionOrder, and both go through open, which shows only the
 * flagged buttons, stacks them upward and grows the window from zero width with a tween. A press
 * records the button's index once, shrinks the window and hides it when that tween ends. Callers
 * poll checkClose and then read getSelectButton, which stays -1 if CloseNonAnime closed the window
 * before any press.
 */
using UnityEngine;

/// <summary>
/// ユニットのコマンド( 攻撃・待機・アイテム… )、出すボタンを下から 80 ずつ積む
/// getSelectButton gives the index of the command chosen, in the order of setActive's flags, or
/// for the action order buttons 16 : act 17 : change the order 18 : back.
/// </summary>
public class UiUnitCommandWindow : MonoBehaviour {
	/// <summary>
	/// BUTTON_NAME and BUTTON_TEXT are parallel arrays: index i gives both the child object and its
	/// label text, and that same index is what getSelectButton returns, so the two must keep the
	/// same order and length.
	/// </summary>
	private static readonly string[] BUTTON_NAME = {
		"button_attack", "button_wait", "button_item", "button_equip", "button_reserve", "button_talk", "button_persuasion", "button_event",
		"button_heal", "button_medical", "button_change", "button_chest", "button_order", "button_step", "button_next", "button_examine",
		"button_order_act", "button_order_change", "button_order_back" };
	private static readonly string[] BUTTON_TEXT = {
		"攻撃", "待機", "アイテム", "装備", "控え", "会話", "説得", "イベント",
		"回復", "治療", "交換", "宝箱", "順番", "階段", "NEXT", "調べる",
		"行動する", "順番を入れ替える", "戻る" };
	private const float BUTTON_HEIGHT = 80f;
	private GameObject[] buttonList;
	private int selectButton = -1;
	private bool closeFlag = true;
	private MyTween tween;

	void Awake() {
		buttonList = new GameObject[BUTTON_NAME.Length];
		for( int i = 0; i < BUTTON_NAME.Length; i++ ) {
			buttonList[i] = transform.Find( BUTTON_NAME[i] ).gameObject;
			buttonList[i].transform.Find( "label" ).GetComponent<UILabel>().text = BUTTON_TEXT[i];
			MyEventListener.Get( buttonList[i] ).onUp = onButton;
			MyEventListener.SetHoverScale( buttonList[i] );
		}
	}

	public void setActive( bool _attack, bool _wait, bool _item, bool _equip, bool _reserve, bool _talk, bool _persuasion, bool _event,
		bool _heal, bool _medical, bool _change, bool _chest, bool _order, bool _step, bool _next, bool _examine ) {
		// The three trailing false entries keep the action-order buttons (indexes 16 to 18) hidden
		// in the normal command menu.
		open( new bool[] { _attack, _wait, _item, _equip, _reserve, _talk, _persuasion, _event,
			_heal, _medical, _change, _chest, _order, _step, _next, _examine, false, false, false } );
	}

	/// <summary>
	/// 行動順の確認( 行動する・順番を入れ替える・戻る )
	/// </summary>
	public void setActiveActionOrder( bool _act, bool _change, bool _back ) {
		bool[] flags = new bool[BUTTON_NAME.Length];
		flags[16] = _act;
		flags[17] = _change;
		flags[18] = _back;
		open( flags );
	}

	private void open( bool[] _flags ) {
		int counter = 0;
		for( int i = 0; i < buttonList.Length; i++ ) {
			buttonList[i].SetActive( _flags[i] );
			// counter advances only for shown buttons, so hidden ones leave no gap: with just wait
			// and item flagged, wait sits at y 0 and item at y 80.
			if( _flags[i] ) Util.set_y( buttonList[i], BUTTON_HEIGHT * counter++ );
		}
		selectButton = -1;
		closeFlag = false;
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 0f, 1f );
		stopTween();
		tween = MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	void onButton( GameObject _go ) {
		// Once a choice is taken, or while closed, further presses are ignored, so a second tap
		// during the shrink tween cannot overwrite the first choice.
		if( 0 <= selectButton || closeFlag ) return;
		selectButton = System.Array.IndexOf( buttonList, _go );
		stopTween();
		tween = MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( new Vector3( 0f, 1f, 1f ) );
		// When the shrink finishes, CloseNonAnime sets closeFlag, and only then do callers polling
		// checkClose see the result.
		tween.OnFinish = CloseNonAnime;
	}

	public void CloseNonAnime() {
		stopTween();
		closeFlag = true;
		gameObject.SetActive( false );
	}

	private void stopTween() {
		if( tween != null ) tween.Stop();
		tween = null;
	}

	public bool checkClose() { return closeFlag; }
	public int getSelectButton() { return selectButton; }
}
