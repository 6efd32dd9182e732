/*
 * Builds a panel that lists the legion's units as tappable icons, with an optional storage button,
 * and records what the player taps. CreateObject creates the prefab, adds one row per unit, and
 * wires each row and the storage button to private handlers on the same manager. The handlers only
 * store the choice, so the caller polls getSelectUnit or getSelectStorageFlag and then calls
 * close.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニット選択( 軍団のユニット一覧と倉庫ボタン )
/// </summary>
public class UnitSelectManager : MonoBehaviour {

	/// <summary>
	/// 一覧の1ユニット分のボタン
	/// </summary>
	public class UnitIcon : MonoBehaviour {
		/// <summary>
		/// Set once when the row is built, so a tap can be traced back to the unit it shows.
		/// </summary>
		private UnitData unitData;

		public UnitData getUnitData() {
			return unitData;
		}

		public void setUnitData( UnitData _unitData ) {
			unitData = _unitData;
		}
	}

	private const float ROW_HEIGHT = 80f;

	private UnitIcon selectUnit;
	private bool selectStorageFlag;

	/// <summary>
	/// 生成、_storageFlag なら倉庫ボタンを出す、_sortieOnlyFlag なら出撃中のユニットだけ並べる
	/// </summary>
	public static UnitSelectManager CreateObject( GameObject _parent, int _x, int _y, bool _storageFlag, bool _sortieOnlyFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/WeaponAddSkill/unit_select" ), _parent.transform );
		Util.set_xy( obj, _x, _y );
		UnitSelectManager manager = obj.GetComponent<UnitSelectManager>();

		Transform list = obj.transform.Find( "unit_list" );
		// Rows are counted only for units actually added, so skipped units leave no gaps: the
		// third shown row sits at y = -160.
		int row = 0;
		foreach( UnitData unit in UserLegionData.Get().getUnitList() ) {
			// With _sortieOnlyFlag set, units whose sortieFlag is false get no row.
			if( _sortieOnlyFlag && ! unit.sortieFlag ) continue;
			GameObject icon = new GameObject( "unit_" + unit.dataId );
			icon.transform.SetParent( list, false );
			Util.set_xy( icon, 0f, -ROW_HEIGHT * row++ );
			icon.AddComponent<UISprite>().spriteName = "unit_icon_" + unit.getUnitId();
			icon.AddComponent<UnitIcon>().setUnitData( unit );
			GameObject label = new GameObject( "label" );
			label.transform.SetParent( icon.transform, false );
			// The count is the number of entries in equipItem, not the sum of their use counts.
			label.AddComponent<UILabel>().text = UnitMasterData.Get( unit.getUnitId() ).name + " Lv" + unit.getLevel() + " 手持ち" + unit.equipItem.Count + "個";
			// Each row shares one handler, which reads the UnitIcon attached above to know which
			// unit was tapped.
			MyEventListener.Get( icon ).onUp = manager.OnButtonUnit;
		}

		GameObject storage = obj.transform.Find( "button_storage" ).gameObject;
		storage.transform.Find( "label" ).GetComponent<UILabel>().text = "倉庫";
		// The button is still built and wired when hidden, so _storageFlag only controls whether
		// it can be seen.
		storage.SetActive( _storageFlag );
		MyEventListener.Get( storage ).onUp = manager.OnButtonStorage;
		return manager;
	}

	/// <summary>
	/// 選ばれたユニット、まだなら null
	/// </summary>
	public UnitIcon getSelectUnit() {
		return selectUnit;
	}

	public bool getSelectStorageFlag() {
		return selectStorageFlag;
	}

	public void close() {
		Destroy( gameObject );
	}

	private void OnButtonUnit( GameObject _go ) {
		// Each tap replaces the earlier choice, so the last unit tapped wins.
		selectUnit = _go.GetComponent<UnitIcon>();
	}

	private void OnButtonStorage( GameObject _go ) {
		// Once set, the flag stays true for the life of this object.
		selectStorageFlag = true;
	}
}
