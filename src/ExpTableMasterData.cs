/*
 * Loads the experience table once, on the first read of Instance, from the rows of
 * expTableData.txt. Each level maps to a pair: the experience to the next level and the experience
 * for one heal. levelMax is the highest level read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 経験値テーブル
/// expTableData.txt: レベル,次のレベルまでの経験値,回復１回の経験値。最後の行が最大レベル
/// </summary>
public class ExpTableMasterData {

	private static ExpTableMasterData instance;
	private Dictionary<int, int[]> dic;
	private int levelMax;

	public static ExpTableMasterData Instance {
		get {
			if( instance == null ) {
				instance = new ExpTableMasterData();
				instance.Load();
			}
			return instance;
		}
	}

	private void Load() {
		dic = new Dictionary<int, int[]>();
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "expTableData.txt" ) ) {
			int level = int.Parse( values[0] );
			// A level listed twice makes Add throw, and a non-numeric field makes int.Parse throw.
			dic.Add( level, new int[] { int.Parse( values[1] ), int.Parse( values[2] ) } );
			levelMax = Mathf.Max( levelMax, level );
		}
	}

	public int getLevelMax() {
		return levelMax;
	}

	/// <summary>
	/// 次のレベルまでに要る経験値
	/// </summary>
	public int getNextExp( int _level ) {
		// A level that is not in the table throws KeyNotFoundException; the same holds for
		// getHealExpTable.
		return dic[_level][0];
	}

	/// <summary>
	/// 回復した時の経験値
	/// </summary>
	public int getHealExpTable( int _level ) {
		return dic[_level][1];
	}
}
