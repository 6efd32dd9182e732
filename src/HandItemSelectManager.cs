/*
 * Shows a paged list of items of one type, taken either from a unit's equipItem or from storage,
 * and records the source position of the item tapped. CreateObject instantiates the prefab and
 * wires the page buttons. SetOpen then chooses the source and type, collects the matching
 * positions and draws a page. A tap on a row stores its position and closes the window. Callers
 * poll isFinish and then read getSelectIndexList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム選択( ユニットの手持ちか倉庫のページ )、選んだアイテムの元の並びの番号を返す
/// </summary>
public class HandItemSelectManager : MonoBehaviour {

	public const int SELECT_TYPE_WEAPON = 0;
	public const int SELECT_TYPE_MATERIAL = 1;
	/// <summary>
	/// Indexed by SELECT_TYPE_*, so selectType must be 0 or 1.
	/// </summary>
	private static readonly int[] ITEM_TYPE = { 1, 8 };	// 武器、素材
	private const int PAGE_ITEM_NUMBER = 6;
	private const float ROW_HEIGHT = 60f;

	private UnitData unitData;
	private int selectType;
	private int pageNumber;
	/// <summary>
	/// These are positions in the source list, not in the filtered list, so the returned index
	/// addresses equipItem or storage directly.
	/// </summary>
	private List<int> itemIndexList = new List<int>();	// 並べるアイテムの番号
	private List<int> selectIndexList = new List<int>();
	private bool finishFlag;

	public static HandItemSelectManager CreateObject( GameObject _parent ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/WeaponAddSkill/hand_item_select" ), _parent.transform );
		HandItemSelectManager manager = obj.GetComponent<HandItemSelectManager>();
		obj.transform.Find( "page_prev/label" ).GetComponent<UILabel>().text = "前へ";
		obj.transform.Find( "page_next/label" ).GetComponent<UILabel>().text = "次へ";
		// Page changes go through setPage's clamp, so stepping past either end is harmless.
		MyEventListener.Get( obj.transform.Find( "page_prev" ).gameObject ).onUp = _go => manager.setPage( manager.pageNumber - 1 );
		MyEventListener.Get( obj.transform.Find( "page_next" ).gameObject ).onUp = _go => manager.setPage( manager.pageNumber + 1 );
		return manager;
	}

	/// <summary>
	/// 開く、_unit が null なら倉庫
	/// </summary>
	public void SetOpen( UnitData _unit, int _selectType = SELECT_TYPE_WEAPON, int _page = 0 ) {
		unitData = _unit;
		selectType = _selectType;
		List<ItemData> itemList = getItemList();
		for( int i = 0; i < itemList.Count; i++ ) {
			// For source types [1, 8, 1] with the weapon type, itemIndexList becomes [0, 2].
			if( itemList[i].type == ITEM_TYPE[selectType] ) itemIndexList.Add( i );
		}
		setPage( _page );
	}

	public void SetClose() {
		finishFlag = true;
		Destroy( gameObject );
	}

	public bool isFinish() {
		return finishFlag;
	}

	/// <summary>
	/// 選んだアイテムの番号( 手持ちか倉庫の並び )、選ばずに閉じたら空
	/// </summary>
	public List<int> getSelectIndexList() {
		return selectIndexList;
	}

	public int getPageNumber() {
		return pageNumber;
	}

	private List<ItemData> getItemList() {
		return unitData != null ? unitData.equipItem : UserLegionData.Get().getStorageItemList();
	}

	private int getPageMax() {
		// This is ceiling division: 13 items give (13+5)/6 = 3 pages. With no items it still gives
		// 1 page, so the clamp range in setPage is never empty.
		return System.Math.Max( 1, ( itemIndexList.Count + PAGE_ITEM_NUMBER - 1 ) / PAGE_ITEM_NUMBER );
	}

	/// <summary>
	/// ページの表示
	/// </summary>
	private void setPage( int _page ) {
		// A _page of -1 from the previous button becomes 0.
		pageNumber = Mathf.Clamp( _page, 0, getPageMax() - 1 );
		string title = unitData != null ? "手持ち" : "倉庫";
		transform.Find( "label_title" ).GetComponent<UILabel>().text = title + " " + ( pageNumber + 1 ) + "/" + getPageMax();
		transform.Find( "page_prev" ).gameObject.SetActive( 0 < pageNumber );
		transform.Find( "page_next" ).gameObject.SetActive( pageNumber < getPageMax() - 1 );

		Transform list = transform.Find( "item_list" );
		foreach( Transform row in list ) {
			// Unity's Destroy runs at the end of the frame, so rows are hidden at once and the old
			// page never shows beside the new one. The delay also lets this loop over the children
			// finish.
			row.gameObject.SetActive( false );
			Destroy( row.gameObject );
		}
		List<ItemData> itemList = getItemList();
		// With 13 items, page index 1 shows positions 6 to 11, and page index 2 shows only
		// position 12.
		for( int i = 0; i < PAGE_ITEM_NUMBER && pageNumber * PAGE_ITEM_NUMBER + i < itemIndexList.Count; i++ ) {
			int index = itemIndexList[pageNumber * PAGE_ITEM_NUMBER + i];
			GameObject obj = new GameObject( "item_" + ( i + 1 ) );
			obj.transform.SetParent( list, false );
			Util.set_xy( obj, 0f, -ROW_HEIGHT * i );
			obj.AddComponent<UILabel>().text = getItemText( itemList[index] );
			// index is a new local on each pass, so each row's closure keeps its own value.
			MyEventListener.Get( obj ).onUp = _go => select( index );
		}
	}

	private static string getItemText( ItemData _item ) {
		// Materials show their name, cost and success rate from the material master. Every other
		// item is shown as a weapon with its remaining durability over getItemNumberMax, plus its
		// added skills.
		if( _item.type == ITEM_TYPE[SELECT_TYPE_MATERIAL] ) {
			WeaponStrengthMaterialMasterData.Data material = WeaponStrengthMaterialMasterData.Get( _item.id );
			return material.name + " 銀貨" + material.addCost + " 成功率" + material.addSuccess + "%";
		}
		string text = WeaponMasterData.Get( _item.id ).name + " 耐久" + _item.number + "/" + ItemData.getItemNumberMax( _item );
		if( _item.addSkillList != null ) {
			foreach( ItemData.AddSkillData skill in _item.addSkillList ) text += " +" + SkillMasterData.Get( skill.id ).name;
		}
		return text;
	}

	private void select( int _index ) {
		selectIndexList.Add( _index );
		SetClose();
	}
}
