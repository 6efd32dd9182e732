/*
 * Item master table loaded from the rows of itemData.txt on first use. The private Instance
 * property creates and fills it once, and the static Get is the only way in; it returns null after
 * a log line when the id is missing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道具
/// </summary>
public class ItemMasterData {

	private static ItemMasterData instance;
	private Dictionary<int, Data> dic;

	private static ItemMasterData Instance {
		get {
			if( instance == null ) {
				instance = new ItemMasterData();
				instance.Load();
			}
			return instance;
		}
	}

	public class Data {
		public int id;
		public string name;
		public int resultType;		// 効果( DefineData.ITEM_RESULT_ )
		public int resultValue;
		public int maxUseCounter;
	}

	/// <summary>
	/// 読み込み( id,名前,効果,効果量,使用回数 )
	/// </summary>
	private void Load() {
		dic = new Dictionary<int, Data>();
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( "itemData.txt" ) ) {
			Data data = new Data();
			data.id = int.Parse( values[0] );
			data.name = values[1];
			data.resultType = int.Parse( values[2] );
			data.resultValue = int.Parse( values[3] );
			data.maxUseCounter = int.Parse( values[4] );
			// A repeated id makes Dictionary.Add throw, and a non-numeric column makes int.Parse
			// throw, which ends the load.
			dic.Add( data.id, data );
		}
	}

	/// <summary>
	/// データの取得、無ければnull
	/// </summary>
	public static Data Get( int id ) {
		Data data;
		if( Instance.dic.TryGetValue( id, out data ) ) return data;
		Debug.Log( "ItemMasterData Error:id=" + id + "がみつかりませんでした" );
		return null;
	}
}
