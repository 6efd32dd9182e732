/*
 * Map chip master table, loaded from mapChipData.txt on the first Instance access and kept as a
 * dictionary of value-type entries keyed by chip id. Lookups by id throw for an unknown id, except
 * checkSnowId, which reports false; checkSnowObject scans every entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マップチップ（地形、移動コスト、回避、戦闘背景、水、雪）
/// </summary>
public class MapChipData {

	private static MapChipData instance;
	private Dictionary<int, Data> dic;

	public static MapChipData Instance {
		get {
			if( instance == null ) {
				instance = new MapChipData();
				instance.Load();
			}
			return instance;
		}
	}

	public struct Data {
		public int id;
		public int imageId;		// マップチップ画像セット
		public string name;		// 地形名
		public int drawFlag;	// 6, 7: 霧
		public int[] moveCost;	// 移動タイプ別、0 は通行不可
		public int avoid;		// 地形回避
		public int defense;		// 地形防御
		public int repair;		// 1: 武器修理
		public int heal;		// 1: ターン開始に回復
		public int battleBgId;	// 戦闘背景
		public bool water;
		public bool snow;
	}

	/// <summary>
	/// 読み込み
	/// </summary>
	private void Load() {
		dic = new Dictionary<int, Data>();
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "mapChipData.txt" ) ) {
			int i = 0;
			Data data = new Data();
			data.id = int.Parse( values[i++] );
			data.imageId = int.Parse( values[i++] );
			data.name = values[i++];
			data.drawFlag = int.Parse( values[i++] );
			// The three columns in file order give the costs for move types 0, 1 and 2, so a move
			// type outside 0..2 is out of range.
			data.moveCost = new int[] { int.Parse( values[i++] ), int.Parse( values[i++] ), int.Parse( values[i++] ) };
			data.avoid = int.Parse( values[i++] );
			data.defense = int.Parse( values[i++] );
			data.repair = int.Parse( values[i++] );
			data.heal = int.Parse( values[i++] );
			data.battleBgId = int.Parse( values[i++] );
			// Only the exact text "1" counts as true; any other value gives false.
			data.water = values[i++] == "1";
			data.snow = values[i++] == "1";
			// A repeated id makes Dictionary.Add throw and stops the load.
			dic.Add( data.id, data );
		}
	}

	public Data Get( int _id ) {
		return dic[_id];
	}

	public int getMapChipDrawFlag( int _id ) {
		return dic[_id].drawFlag;
	}

	public bool checkSnowId( int _id ) {
		return dic.ContainsKey( _id ) && dic[_id].snow;
	}

	/// <summary>
	/// 雪チップを持つ画像セットか
	/// </summary>
	public bool checkSnowObject( int _imageId ) {
		foreach( Data data in dic.Values ) {
			if( data.imageId == _imageId && data.snow ) return true;
		}
		return false;
	}
}
