/*
 * Lists the legion's units that are not on the map as vertical buttons and tracks which unit ids
 * are chosen. Set setMapUnitIdList and setSortieNumberMax before Init, because Init reads the map
 * list and button presses check the cap. Init rebuilds the buttons and preselects forced units.
 * Each press toggles a unit within the forced, banned and maximum rules and refreshes its check
 * mark.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 出撃ユニットの選択:軍団のユニットを一人一つのボタンで選ぶ
/// A forced unit stays chosen, a banned one can't be chosen, and no more than the sortie maximum
/// can be chosen.
/// </summary>
public class UiSortieUnitSelect : MonoBehaviour {
	/// <summary>
	/// Stays 1 until setSortieNumberMax is called.
	/// </summary>
	private int sortieNumberMax = 1;
	private List<int> forceUnitIdList;
	private List<int> banUnitIdList;
	private List<int> selectUnitIdList = new List<int>();
	private List<int> mapUnitIdList = new List<int>();

	public void setSortieNumberMax( int _number ) {
		sortieNumberMax = _number;
	}

	/// <summary>
	/// マップに出ているユニット( 一覧に出さない )
	/// </summary>
	public void setMapUnitIdList( List<int> _unitIdList ) {
		mapUnitIdList = _unitIdList;
	}

	/// <summary>
	/// 一覧を作り直す、強制ユニットは最初から選ばれている
	/// </summary>
	public void Init( List<int> _forceUnitIdList, List<int> _banUnitIdList ) {
		forceUnitIdList = _forceUnitIdList;
		banUnitIdList = _banUnitIdList;
		selectUnitIdList.Clear();
		foreach( Transform child in transform ) Destroy( child.gameObject );
		Object prefab = Resources.Load( "Prefabs/MapUI/sortie_unit_button" );
		// Units already on the map get no button.
		List<UnitData> unitList = UserLegionData.Get().getUnitList().FindAll( u => ! mapUnitIdList.Contains( u.getUnitId() ) );
		for( int i = 0; i < unitList.Count; i++ ) {
			int unitId = unitList[i].getUnitId();
			GameObject button = (GameObject)Instantiate( prefab, transform );
			button.name = "unit_" + unitId;
			// Rows are 80 units apart and run downward from y 0.
			Util.set_xy( button, 0f, -80f * i );
			button.transform.Find( "label" ).GetComponent<UILabel>().text = UnitMasterData.Get( unitId ).name + " Lv" + unitList[i].getLevel() + ( banUnitIdList.Contains( unitId ) ? " 出撃不可" : "" );
			MyEventListener.Get( button ).onUp = onButton;
			MyEventListener.SetHoverScale( button );
			// Forced units are selected here without checking sortieNumberMax, but a unit that is
			// both forced and banned is not.
			if( forceUnitIdList.Contains( unitId ) && ! banUnitIdList.Contains( unitId ) ) selectUnitIdList.Add( unitId );
			setCheck( button, unitId );
		}
	}

	void onButton( GameObject _go ) {
		// The unit id comes back out of the button name: "unit_15" gives 15.
		int unitId = int.Parse( _go.name.Substring( "unit_".Length ) );
		if( selectUnitIdList.Contains( unitId ) ) {
			// A forced unit stays selected when pressed again.
			if( ! forceUnitIdList.Contains( unitId ) ) selectUnitIdList.Remove( unitId );
		} else if( ! banUnitIdList.Contains( unitId ) && selectUnitIdList.Count < sortieNumberMax ) {
			selectUnitIdList.Add( unitId );
		}
		setCheck( _go, unitId );
	}

	private void setCheck( GameObject _button, int _unitId ) {
		_button.transform.Find( "check" ).gameObject.SetActive( selectUnitIdList.Contains( _unitId ) );
	}

	public List<int> getSelectUnitIdList() { return selectUnitIdList; }
}
