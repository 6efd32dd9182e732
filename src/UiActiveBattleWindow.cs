/*
 * Runs the action-order bar. UnitObjects get icons through createIcon, and the icons then move
 * between iconList (to act) and iconListNext (acted) as units finish, turns end and turns start.
 * Every change to the lists or to the active unit ends in setIconState. That method prunes fallen
 * units' icons and lays the rest out left to right, dims the acted ones and raises the acting one.
 * openFlag records whether the window is logically open, apart from whether its GameObject is
 * shown right now.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 行動順の窓:ターン数、これから行動するユニットのアイコン( iconList )、行動を終えたユニットのアイコン( iconListNext )、待機ボタン
/// Icons stand in a row, those still to act first, then, dimmed, those that have acted. A unit that
/// acts moves to the back; at the turn start every icon is to act again.
/// </summary>
public class UiActiveBattleWindow : MonoBehaviour {
	private const float ICON_WIDTH = 60f;
	private const float ICON_ACTIVE_Y = 16f;
	private const float ALPHA_ACTED = 0.5f;

	public List<UiActiveBattleIcon> iconList = new List<UiActiveBattleIcon>();
	public List<UiActiveBattleIcon> iconListNext = new List<UiActiveBattleIcon>();
	private Transform iconParent;
	private UILabel labelTurn;
	private GameObject buttonWait;
	private UiActiveBattleIcon activeIcon;
	private bool openFlag;

	void Awake() {
		iconParent = transform.Find( "icon_list" );
		labelTurn = transform.Find( "label_turn" ).GetComponent<UILabel>();
		buttonWait = transform.Find( "button_wait" ).gameObject;
		buttonWait.transform.Find( "label" ).GetComponent<UILabel>().text = "ターン終了";
		MyEventListener.SetHoverScale( buttonWait );
	}

	public void open() {
		openFlag = true;
		gameObject.SetActive( true );
		// The window starts flattened to zero height and the tween grows it back to full size, so
		// it opens vertically.
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.2f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	public void close() {
		openFlag = false;
		gameObject.SetActive( false );
	}

	public bool checkOpen() { return openFlag; }

	/// <summary>
	/// 開いたまま一時的に隠す
	/// </summary>
	public void setActive( bool _flag ) {
		// Showing only works while the window is open: setActive(true) after close() keeps it
		// hidden.
		gameObject.SetActive( _flag && openFlag );
	}

	public void setTurnNumber( int _turn ) {
		labelTurn.text = "TURN " + _turn;
	}

	/// <summary>
	/// 待機( ターン終了 )ボタン、押した時の処理は呼び出し側が MyEventListener で受ける
	/// </summary>
	public void setActiveWaitButton( bool _flag ) {
		buttonWait.SetActive( _flag );
	}

	/// <summary>
	/// _state 0 : これから行動する 2 : 途中で現れた( 次のターンから行動する )
	/// </summary>
	public UiActiveBattleIcon createIcon( UnitObject _unitObject, int _state ) {
		UiActiveBattleIcon icon = UiActiveBattleIcon.CreateObject( iconParent.gameObject, _unitObject, _state );
		// State 2 icons start among the acted ones and join the to-act list at the next turnStart.
		if( _state == 2 ) {
			iconListNext.Add( icon );
		} else {
			iconList.Add( icon );
		}
		return icon;
	}

	public void deleteIcon( UiActiveBattleIcon _icon ) {
		iconList.Remove( _icon );
		iconListNext.Remove( _icon );
		// The icon leaves both lists before it is destroyed, so setIconState never touches it. A
		// null icon just relays the row.
		if( _icon != null ) Destroy( _icon.gameObject );
		setIconState();
	}

	public void unitActionFinish( UiActiveBattleIcon _icon ) {
		// Only an icon still in iconList moves to the back. An icon already acted stays where it
		// is, and the raised icon drops either way because activeIcon is cleared.
		if( iconList.Remove( _icon ) ) iconListNext.Add( _icon );
		activeIcon = null;
		setIconState();
	}

	public void turnStart() {
		// Acted icons keep their order and follow any that are still in iconList.
		iconList.AddRange( iconListNext );
		iconListNext.Clear();
	}

	/// <summary>
	/// 行動しなかったユニットも行動済みに
	/// </summary>
	public void turnEnd() {
		// Inserting at the front puts units that never acted ahead of those that acted earlier,
		// within the dimmed group.
		iconListNext.InsertRange( 0, iconList );
		iconList.Clear();
		setIconState();
	}

	/// <summary>
	/// 並びと見た目を今のリストに合わせる（倒れたユニットのアイコンは外す）
	/// </summary>
	public void setIconState() {
		// Fallen icons are removed before the layout, so the positions count only icons that are
		// still shown.
		iconList.RemoveAll( deleteFallenIcon );
		iconListNext.RemoveAll( deleteFallenIcon );
		// One index runs over both lists. With 2 to act and 1 acted: i=0 and 1 are full alpha at
		// x=0 and 60, and i=2 takes iconListNext[0], dimmed to 0.5 at x=120. The active icon sits
		// 16 higher.
		for( int i = 0; i < iconList.Count + iconListNext.Count; i++ ) {
			bool acted = iconList.Count <= i;
			UiActiveBattleIcon icon = acted ? iconListNext[i - iconList.Count] : iconList[i];
			icon.rsetIconSprite();
			icon.transform.Find( "icon" ).GetComponent<UISprite>().alpha = acted ? ALPHA_ACTED : 1f;
			Util.set_xy( icon.gameObject, ICON_WIDTH * i, icon == activeIcon ? ICON_ACTIVE_Y : 0f );
		}
	}

	/// <summary>
	/// 倒れたユニットのアイコンを消す（復活すると作り直される）
	/// </summary>
	private bool deleteFallenIcon( UiActiveBattleIcon _icon ) {
		// 起き上がる所（HPゲージがまた出た）なら、作り直したアイコンは残す
		if( _icon.unitObject.checkDeadResurrection() && _icon.unitObject.checkDrawHpBar() ) return false;
		// An icon is kept when its unit is neither dead nor in the resurrection state.
		if( ! _icon.unitObject.checkDead() && ! _icon.unitObject.checkDeadResurrection() ) return false;
		// The unit drops its link to the icon before the icon leaves the list, so a later revival
		// builds a fresh one.
		_icon.unitObject.deleteUiActiveBattleIcon();
		return true;
	}

	/// <summary>
	/// 行動中のユニットのアイコンを持ち上げる
	/// </summary>
	public void setActiveIconPosition( UnitObject _unitObject ) {
		activeIcon = _unitObject.getUiActiveBattleIcon();
		setIconState();
	}

	/// <summary>
	/// activeIcon is left as it is, so the acting unit's icon stays raised until unitActionFinish
	/// or initIconPos clears it.
	/// </summary>
	public void backActiveIconPosition() {
		setIconState();
	}

	public void initIconPos() {
		activeIcon = null;
		setIconState();
	}
}
