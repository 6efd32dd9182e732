/*
 * Loads every treasure row and every weighted lot table once, in the constructor, from the master
 * data rows. After that it serves lookups by treasure id and weighted draws that turn a lot id
 * into a treasure id. A lot table is a list of { treasureId, weight } pairs in file order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝の抽選
/// treasureData.txt: id,itemType,itemId,number / treasureLotData.txt: lotId,treasureId,weight
/// </summary>
public class TreasureManager {

	/// <summary>
	/// Keyed by treasure id; getTreasureData indexes it directly, so an unknown id throws
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<int, TreasureData> treasureDic = new Dictionary<int, TreasureData>();
	private Dictionary<int, List<int[]>> lotDic = new Dictionary<int, List<int[]>>();

	public TreasureManager() {
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "treasureData.txt" ) ) {
			TreasureData data = new TreasureData();
			data.id = int.Parse( values[0] );
			data.itemType = int.Parse( values[1] );
			data.itemId = int.Parse( values[2] );
			data.number = int.Parse( values[3] );
			// Dictionary.Add throws on a repeated id, so each treasure id may appear once in
			// treasureData.txt.
			treasureDic.Add( data.id, data );
		}
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "treasureLotData.txt" ) ) {
			int lotId = int.Parse( values[0] );
			// Rows with the same lotId gather into one list, so a list exists only once it has at
			// least one pair.
			if( ! lotDic.ContainsKey( lotId ) ) lotDic.Add( lotId, new List<int[]>() );
			lotDic[lotId].Add( new int[] { int.Parse( values[1] ), int.Parse( values[2] ) } );
		}
	}

	public TreasureData getTreasureData( int _id ) {
		return treasureDic[_id];
	}

	/// <summary>
	/// 抽選表から重みで宝IDを引く（表が無ければ -1）
	/// </summary>
	public int lotItem( int _lotId ) {
		if( ! lotDic.ContainsKey( _lotId ) ) return -1;
		int total = 0;
		foreach( int[] lot in lotDic[_lotId] ) total += lot[1];
		// Random.Range with ints excludes the upper bound, so hit runs from 0 to total-1. Take
		// weights 3 and 1: total is 4. A hit of 0, 1 or 2 passes the first pair's test. A hit of 3
		// has 3 taken off, leaves 0, and returns the second pair's id.
		int hit = Random.Range( 0, total );
		foreach( int[] lot in lotDic[_lotId] ) {
			if( hit < lot[1] ) return lot[0];
			hit -= lot[1];
		}
		return -1;
	}
}
