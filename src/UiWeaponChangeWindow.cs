/*
 * Lists a unit's hand weapons that suit a distance, and a tap on one sets that unit's
 * equipItemIndex at once, so the change stands even if the player then presses back. OK or back
 * records 0 or 1, shrinks the window and closes it when the tween ends; callers poll checkClose
 * and getSelectButton. The attack and counter variant calls bestWeapon first, so the list opens
 * with the strongest reachable weapon checked.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 攻撃・反撃に使う武器の選択( と装備の変更 ):手持ちの武器を並べ、触れた武器を装備する。決定( 0 )か戻る( 1 )で閉じる
/// </summary>
public class UiWeaponChangeWindow : MonoBehaviour {
	private UnitObject unitObject;
	/// <summary>
	/// Passed to checkWeapon as its heal switch; both public open methods pass false, so they list
	/// only non-heal weapons.
	/// </summary>
	private bool caneFlag;
	private int distance;
	private int selectButton = -1;
	private bool closeFlag = true;
	private UILabel labelAuto;

	void Awake() {
		labelAuto = transform.Find( "label_auto" ).GetComponent<UILabel>();
		setButton( "button_ok", "決定" );
		setButton( "button_cancel", "戻る" );
	}

	private void setButton( string _name, string _text ) {
		MyEventListener.SetButton( transform, _name, _text, onButton );
	}

	/// <summary>
	/// オート( 自動で武器を選ぶユニット )の表示
	/// </summary>
	public void setAutoFlag( bool _flag ) {
		labelAuto.text = _flag ? "AUTO" : string.Empty;
	}

	/// <summary>
	/// _counterFlag : 反撃の武器。その距離に届く武器を並べ、一番良いものを装備する
	/// </summary>
	public void open( UnitObject _unitObject, UnitObject _targetUnitObject, int _distance, bool _counterFlag ) {
		_unitObject.bestWeapon( _distance );
		// The title joins the target's name, an attack or counter phrase and the distance.
		open( _unitObject, _targetUnitObject.getParamName() + ( _counterFlag ? "へ反撃" : "を攻撃" ) + "( 距離" + _distance + " )", _distance, false );
	}

	/// <summary>
	/// 装備の変更( 距離を問わず手持ちの武器を並べる )
	/// </summary>
	public void open( UnitObject _unitObject ) {
		// Distance -1 makes checkWeapon skip the range test, so every usable non-heal weapon is
		// listed.
		open( _unitObject, "装備", -1, false );
	}

	protected void open( UnitObject _unitObject, string _title, int _distance, bool _caneFlag ) {
		unitObject = _unitObject;
		caneFlag = _caneFlag;
		distance = _distance;
		transform.Find( "label_title" ).GetComponent<UILabel>().text = _title;
		selectButton = -1;
		closeFlag = false;
		// 前に閉じた時の縮小が残っていれば止める( 残ると開いたウインドウを閉じてしまう )
		foreach( MyTween tween in GetComponents<MyTween>() ) tween.Stop();
		drawList();
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	private void drawList() {
		Transform parent = transform.Find( "list" );
		foreach( Transform child in parent ) Destroy( child.gameObject );
		Object prefab = Resources.Load( "Prefabs/MapUI/hand_item_button" );
		UnitData unitData = unitObject.getUnitData();
		int counter = 0;
		for( int i = 0; i < unitData.equipItem.Count; i++ ) {
			ItemData item = unitData.equipItem[i];
			// Skipped slots still advance i, so a button name keeps the real hand slot while
			// counter packs positions: weapons in slots 0 and 2 become weapon_0 at y 0 and
			// weapon_2 at y -60.
			if( ! unitObject.checkWeapon( i, distance, distance, caneFlag ) ) continue;
			WeaponMasterData.Data weapon = WeaponMasterData.Get( item.id );
			GameObject button = (GameObject)Instantiate( prefab, parent );
			button.name = "weapon_" + i;
			Util.set_xy( button, 0f, -60f * counter++ );
			button.transform.Find( "label" ).GetComponent<UILabel>().text = weapon.name + " " + item.number + "/" + ItemData.getItemNumberMax( item );
			button.transform.Find( "check" ).gameObject.SetActive( i == unitData.equipItemIndex );
			MyEventListener.Get( button ).onUp = onWeapon;
			MyEventListener.SetHoverScale( button );
		}
	}

	void onWeapon( GameObject _go ) {
		if( closeFlag ) return;
		// The slot number is parsed back from the button name, so equipping needs no separate
		// lookup table.
		unitObject.getUnitData().equipItemIndex = int.Parse( _go.name.Substring( "weapon_".Length ) );
		drawList();
	}

	void onButton( GameObject _go ) {
		// Only the first OK or back press counts; later presses during the shrink tween are
		// ignored.
		if( closeFlag || 0 <= selectButton ) return;
		// Any button not named button_ok is recorded as back (1).
		selectButton = _go.name == "button_ok" ? 0 : 1;
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( new Vector3( 1f, 0f, 1f ) ).OnFinish = close;
	}

	public void close() {
		closeFlag = true;
		gameObject.SetActive( false );
	}

	public bool checkClose() { return closeFlag; }
	public int getSelectButton() { return selectButton; }
}
