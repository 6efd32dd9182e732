/*
 * Holds ItemData built from a type, id, number and added-skill string. initItemList empties the
 * list before a new batch is added.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 倉庫へ送るアイテムの一覧( 手持ちに入りきらないアイテム )
/// </summary>
public class UiSendItemWindow : MonoBehaviour {
	public List<ItemData> itemList = new List<ItemData>();

	public void initItemList() {
		itemList.Clear();
	}

	public void addItem( int _type, int _id, int _number, string _addSkill ) {
		itemList.Add( ItemData.CreateData( _type, _id, _number, _addSkill ) );
	}
}
