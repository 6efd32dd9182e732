/*
 * Shows two item lists side by side: the left is always a unit's hand, the right is another unit's
 * hand, the send-item list, or empty. Each public open picks a mode and the lists, and the private
 * open keeps the caller's List objects themselves, so every transfer the window makes edits them
 * in place. drawList rebuilds all buttons after each tap, writing the list number and index into
 * each button name, which onItem reads back. Callers poll checkFinish, then read
 * getSelectItemIndex or getChangeFlag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 手持ちアイテム
/// open(unit): a touched item is chosen, and 使う reports it (getSelectItemIndex) when it can be used.
/// open(unit, target): a touched item goes over to the other unit when its hand has room.
/// openHandOver(unit): the items of sendItemWindow are to go to the storage; a touched hand item
/// changes places with the first of them, and 決定 sends what is left to the storage.
/// </summary>
public class UiUnitHandItemWindow : MonoBehaviour {
	private const int MODE_LIST = 0;
	private const int MODE_CHANGE = 1;
	private const int MODE_HAND_OVER = 2;

	public UiSendItemWindow sendItemWindow;
	private int mode;
	/// <summary>
	/// These hold references to the callers' lists; moving or swapping items here changes the
	/// units' and the send window's data directly.
	/// </summary>
	private List<ItemData>[] itemList = new List<ItemData>[2];
	private int selectItemIndex = -1;
	/// <summary>
	/// Set by any transfer in MODE_CHANGE; open does not clear it, so callers reset it through
	/// setChangeFlag.
	/// </summary>
	private bool changeFlag;
	private bool finishFlag = true;
	private GameObject buttonUse;

	void Awake() {
		sendItemWindow = GetComponentInChildren<UiSendItemWindow>();
		buttonUse = setButton( "button_use", "使う" );
		setButton( "button_close", "閉じる" );
	}

	private GameObject setButton( string _name, string _text ) {
		return MyEventListener.SetButton( transform, _name, _text, onButton );
	}

	/// <summary>
	/// Types 1, 2 and 8 look names up in their master tables and type 3 has a fixed text; any other
	/// type, or an id missing from its table, gives the fallback text plus the id, e.g. type 2 with
	/// an unknown id 99 gives "アイテム99".
	/// </summary>
	public static string getItemName( int _type, int _id ) {
		if( _type == 1 && WeaponMasterData.Get( _id ) != null ) return WeaponMasterData.Get( _id ).name;
		if( _type == 2 && ItemMasterData.Get( _id ) != null ) return ItemMasterData.Get( _id ).name;
		if( _type == 8 && WeaponStrengthMaterialMasterData.Get( _id ) != null ) return WeaponStrengthMaterialMasterData.Get( _id ).name;
		if( _type == 3 ) return "銀貨";
		return "アイテム" + _id;
	}

	public void open( UnitObject _unitObject ) {
		open( MODE_LIST, _unitObject.getUnitData().equipItem, null, "使う", _unitObject.getParamName(), "" );
	}

	public void open( UnitObject _unitObject, UnitObject _targetUnitObject ) {
		open( MODE_CHANGE, _unitObject.getUnitData().equipItem, _targetUnitObject.getUnitData().equipItem, null, _unitObject.getParamName(), _targetUnitObject.getParamName() );
	}

	public void openHandOver( UnitObject _unitObject ) {
		open( MODE_HAND_OVER, _unitObject.getUnitData().equipItem, sendItemWindow.itemList, "決定", _unitObject.getParamName(), "倉庫" );
	}

	// _name, _name2 : それぞれの一覧が誰の持ち物か
	private void open( int _mode, List<ItemData> _list, List<ItemData> _list2, string _useText, string _name, string _name2 ) {
		mode = _mode;
		itemList[0] = _list;
		itemList[1] = _list2;
		transform.Find( "label_0" ).GetComponent<UILabel>().text = _name;
		transform.Find( "label_1" ).GetComponent<UILabel>().text = _name2;
		selectItemIndex = -1;
		finishFlag = false;
		// With a null _useText (MODE_CHANGE) the use button is hidden, so only item taps and close
		// act in that mode.
		buttonUse.SetActive( _useText != null );
		if( _useText != null ) buttonUse.transform.Find( "label" ).GetComponent<UILabel>().text = _useText;
		drawList();
		gameObject.SetActive( true );
		// Starting at y scale 0 makes the window unfold vertically to full size over 0.15 seconds.
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	private void drawList() {
		Object prefab = Resources.Load( "Prefabs/MapUI/hand_item_button" );
		for( int l = 0; l < 2; l++ ) {
			Transform parent = transform.Find( "list_" + l );
			foreach( Transform child in parent ) Destroy( child.gameObject );
			for( int i = 0; itemList[l] != null && i < itemList[l].Count; i++ ) {
				GameObject button = (GameObject)Instantiate( prefab, parent );
				// The name "item_<list>_<index>" is the only link back to the data: onItem reads
				// the character at position 5 as the list and the text from position 7 as the
				// index, e.g. "item_1_3" gives list 1, index 3.
				button.name = "item_" + l + "_" + i;
				Util.set_xy( button, 0f, -60f * i );
				button.transform.Find( "label" ).GetComponent<UILabel>().text = getItemName( itemList[l][i].type, itemList[l][i].id ) + " ×" + itemList[l][i].number;
				// Only the left list can show a check mark, on the item chosen in MODE_LIST.
				button.transform.Find( "check" ).gameObject.SetActive( l == 0 && i == selectItemIndex );
				MyEventListener.Get( button ).onUp = onItem;
				MyEventListener.SetHoverScale( button );
			}
		}
	}

	void onItem( GameObject _go ) {
		if( finishFlag ) return;
		int l = _go.name[5] - '0';
		int index = int.Parse( _go.name.Substring( 7 ) );
		if( mode == MODE_LIST ) {
			selectItemIndex = index;
		} else if( mode == MODE_CHANGE ) {
			List<ItemData> to = itemList[1 - l];
			// When the receiving list already holds EQUIP_ITEM_MAX items the tap is dropped
			// without a redraw.
			if( UnitData.EQUIP_ITEM_MAX <= to.Count ) return;
			to.Add( itemList[l][index] );
			itemList[l].RemoveAt( index );
			changeFlag = true;
		} else if( l == 0 && 0 < itemList[1].Count ) {
			ItemData item = itemList[0][index];
			itemList[0][index] = itemList[1][0];
			itemList[1].RemoveAt( 0 );
			itemList[1].Add( item );
		}
		drawList();
	}

	void onButton( GameObject _go ) {
		if( finishFlag ) return;
		if( _go == buttonUse ) {
			// In MODE_LIST the use button only closes the window when checkUse accepts the chosen
			// item; otherwise it stays open.
			if( mode == MODE_LIST && ! checkUse() ) return;
			if( mode == MODE_HAND_OVER ) {
				// Everything left on the right side is appended to the legion's temporary item
				// list, then the send list is emptied.
				UserLegionData.Get().getTempItemList().AddRange( itemList[1] );
				itemList[1].Clear();
			}
		} else {
			// Closing without using clears the choice, so getSelectItemIndex reports -1.
			selectItemIndex = -1;
		}
		close();
	}

	// 使えるのは回復・修理の道具
	private bool checkUse() {
		// Nothing chosen or a non-type-2 item fails at once; otherwise the item's resultType from
		// ItemMasterData must be one of the two heal types or repair.
		if( selectItemIndex < 0 || itemList[0][selectItemIndex].type != 2 ) return false;
		int resultType = ItemMasterData.Get( itemList[0][selectItemIndex].id ).resultType;
		return resultType == DefineData.ITEM_RESULT_USE_HEAL_1 || resultType == DefineData.ITEM_RESULT_USE_HEAL_2 || resultType == DefineData.ITEM_RESULT_USE_REPAIR;
	}

	public void close() {
		finishFlag = true;
		gameObject.SetActive( false );
	}

	public bool checkFinish() { return finishFlag; }
	public bool getChangeFlag() { return changeFlag; }
	public void setChangeFlag( bool _flag ) { changeFlag = _flag; }

	/// <summary>
	/// 使うと決めた手持ちの番号、使わなければ -1
	/// </summary>
	public int getSelectItemIndex() { return selectItemIndex; }
}
