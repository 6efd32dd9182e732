/*
 * Reads the weapon table once, on first access, from the asset bundle's weaponData.txt into a
 * dictionary keyed by id, and serves lookups from it. Get goes through the lazy Instance property,
 * so the first lookup pays for the load; a missing id is logged and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器
/// </summary>
public class WeaponMasterData {

	private static WeaponMasterData instance;
	private Dictionary<int, Data> dic;

	private static WeaponMasterData Instance {
		get {
			if( instance == null ) {
				instance = new WeaponMasterData();
				instance.Load();
			}
			return instance;
		}
	}

	public class Data {
		public int id;
		public string name;
		public int weaponType;		// 1 : 剣 2 : 短剣 3 : 杖 5 : 弓 7 : 治療の杖
		public int effectId;		// 属性( DefineData.WEAPON_EFFECT_TYPE_ )
		public int imageId;
		public int maxUseCounter;	// 耐久力
		public int skillId_1;
		public int skillId_2;
		public int skillId_3;
		public int skillId_4;
		public int rangeMin;		// 届く距離（マス）
		public int rangeMax;
	}

	/// <summary>
	/// 読み込み( id,名前,タイプ,属性,画像,耐久力,スキル1～4,最小射程,最大射程 )
	/// </summary>
	private void Load() {
		dic = new Dictionary<int, Data>();
		// Each row must hold the twelve columns in the order read below.
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "weaponData.txt" ) ) {
			int i = 0;
			Data data = new Data();
			// int.Parse throws on an empty or non-numeric cell.
			data.id = int.Parse( values[i++] );
			data.name = values[i++];
			data.weaponType = int.Parse( values[i++] );
			data.effectId = int.Parse( values[i++] );
			data.imageId = int.Parse( values[i++] );
			data.maxUseCounter = int.Parse( values[i++] );
			data.skillId_1 = int.Parse( values[i++] );
			data.skillId_2 = int.Parse( values[i++] );
			data.skillId_3 = int.Parse( values[i++] );
			data.skillId_4 = int.Parse( values[i++] );
			data.rangeMin = int.Parse( values[i++] );
			data.rangeMax = int.Parse( values[i++] );
			// Dictionary.Add throws if two rows share an id.
			dic.Add( data.id, data );
		}
	}

	/// <summary>
	/// データの取得、無ければnull
	/// </summary>
	public static Data Get( int id ) {
		Data data;
		if( Instance.dic.TryGetValue( id, out data ) ) return data;
		Debug.Log( "WeaponMasterData Error:id=" + id + "がみつかりませんでした" );
		return null;
	}
}
