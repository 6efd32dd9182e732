/*
 * Loads unitData.txt once, on the first Get, through the lazily built Instance, into a dictionary
 * keyed by id. Each row is read by position with a running index: the fixed fields, nine base
 * stats, nine growth values, then an optional slash-separated skill list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニット（兵種）
/// unitData.txt: id,名前,キャラ画像,兵種,移動タイプ,移動力,魔物,回復役,HP,力,魔力,技,速さ,運,魅力,守備,魔防,
/// 同じ順の成長（1レベルごとの10倍値）,スキルID（"/"区切り）
/// </summary>
public class UnitMasterData {

	public const int PARAM_NUMBER = 9;

	private static UnitMasterData instance;
	private Dictionary<int, Data> dic;

	public class Data {
		public int id;
		public string name;
		public int charaId;
		public int classId;
		public int moveType;
		public int move;
		public bool monster;
		public bool healClass;
		public int[] param = new int[PARAM_NUMBER];		// HP,力,魔力,技,速さ,運,魅力,守備,魔防
		public int[] growth = new int[PARAM_NUMBER];
		public List<int> skillIdList = new List<int>();

		/// <summary>
		/// レベルでの値
		/// </summary>
		public int getParam( int _index, int _level ) {
			// growth is multiplied before the integer division, so fractions build up over levels:
			// base 20, growth 15 at level 5 gives 20 + 15 * 4 / 10 = 26.
			return param[_index] + growth[_index] * ( _level - 1 ) / 10;
		}
	}

	private static UnitMasterData Instance {
		get {
			if( instance == null ) {
				instance = new UnitMasterData();
				instance.Load();
			}
			return instance;
		}
	}

	private void Load() {
		dic = new Dictionary<int, Data>();
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "unitData.txt" ) ) {
			int i = 0;
			Data data = new Data();
			data.id = int.Parse( values[i++] );
			data.name = values[i++];
			data.charaId = int.Parse( values[i++] );
			data.classId = int.Parse( values[i++] );
			data.moveType = int.Parse( values[i++] );
			data.move = int.Parse( values[i++] );
			// Only the exact text "1" sets these flags; any other value is false.
			data.monster = values[i++] == "1";
			data.healClass = values[i++] == "1";
			for( int j = 0; j < PARAM_NUMBER; j++ ) data.param[j] = int.Parse( values[i++] );
			for( int j = 0; j < PARAM_NUMBER; j++ ) data.growth[j] = int.Parse( values[i++] );
			// The skill column may be absent or empty, and then the list stays empty.
			if( i < values.Length && values[i].Length != 0 ) {
				foreach( string id in values[i].Split( '/' ) ) data.skillIdList.Add( int.Parse( id ) );
			}
			// Dictionary.Add throws if two rows share an id.
			dic.Add( data.id, data );
		}
	}

	public static Data Get( int _id ) {
		// The dictionary indexer throws KeyNotFoundException for an id not in the file.
		return Instance.dic[_id];
	}
}
