/*
 * Keeps the weapon strengthening material table, keyed by id, in one instance that is built lazily
 * and answers lookups by id. The first Get goes through Instance, which creates the object and
 * runs Load to read every row of weaponStrengthMaterialData.txt through AssetBundleManager. Later
 * calls reuse the same dictionary. An id that is not in the table is logged and gives null, so
 * callers must check the result.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器強化素材( 武器にスキルを付与する )
/// </summary>
public class WeaponStrengthMaterialMasterData {

	private static WeaponStrengthMaterialMasterData instance;
	private Dictionary<int, Data> dic;

	private static WeaponStrengthMaterialMasterData Instance {
		get {
			if( instance == null ) {
				instance = new WeaponStrengthMaterialMasterData();
				instance.Load();
			}
			return instance;
		}
	}

	public class Data {
		public int id;
		public string name;
		public int addSkillId;		// 付与するスキル
		public int addSuccess;		// 成功率( % )
		public int addCost;			// 銀貨
		// 抽選するスキルのパラメータ( 1～4番目、0 : なし )と範囲
		public int param_1;
		public int param_min_1;
		public int param_max_1;
		public int param_2;
		public int param_min_2;
		public int param_max_2;
	}

	/// <summary>
	/// 読み込み( id,名前,スキル,成功率,銀貨,パラメータ1,最小,最大,パラメータ2,最小,最大 )
	/// </summary>
	private void Load() {
		dic = new Dictionary<int, Data>();
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "weaponStrengthMaterialData.txt" ) ) {
			int i = 0;
			Data data = new Data();
			// Fields are read strictly in that column order, so a row needs at least eleven
			// columns. A non-numeric field makes int.Parse throw, and a repeated id makes
			// Dictionary.Add throw.
			data.id = int.Parse( values[i++] );
			data.name = values[i++];
			data.addSkillId = int.Parse( values[i++] );
			data.addSuccess = int.Parse( values[i++] );
			data.addCost = int.Parse( values[i++] );
			data.param_1 = int.Parse( values[i++] );
			data.param_min_1 = int.Parse( values[i++] );
			data.param_max_1 = int.Parse( values[i++] );
			data.param_2 = int.Parse( values[i++] );
			data.param_min_2 = int.Parse( values[i++] );
			data.param_max_2 = int.Parse( values[i++] );
			dic.Add( data.id, data );
		}
	}

	/// <summary>
	/// データの取得、無ければnull
	/// </summary>
	public static Data Get( int id ) {
		Data data;
		if( Instance.dic.TryGetValue( id, out data ) ) return data;
		Debug.Log( "WeaponStrengthMaterialMasterData Error:id=" + id + "がみつかりませんでした" );
		return null;
	}
}
