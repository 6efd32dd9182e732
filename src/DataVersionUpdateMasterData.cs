/*
 * Keeps one counter per ID_PATTERN value in PlayerPrefs, stored under "DataVersion_" plus the enum
 * name. The counters are read through one lazily created instance. Each counter starts at 0,
 * SetVersionUp adds one, and getInterruptData writes them all as a JSON object keyed by enum name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスターデータ・アセットバンドル・セーブデータの版数
/// </summary>
public class DataVersionUpdateMasterData {

	private const string SAVE_KEY = "DataVersion_";
	private static DataVersionUpdateMasterData instance;

	public enum ID_PATTERN {
		MASTER_DATA_ID,
		ASSETBUNDLE_DATA_ID,
		SAVE_DATA_ID,
	}

	public static DataVersionUpdateMasterData Get {
		get {
			if( instance == null ) instance = new DataVersionUpdateMasterData();
			return instance;
		}
	}

	public int GetVersion( ID_PATTERN _id ) {
		return PlayerPrefs.GetInt( SAVE_KEY + _id, 0 );
	}

	/// <summary>
	/// 版数を上げて、次回のタイトルで取り直させる
	/// </summary>
	public void SetVersionUp( ID_PATTERN _id ) {
		// For example, "DataVersion_MASTER_DATA_ID" goes from 0 to 1.
		PlayerPrefs.SetInt( SAVE_KEY + _id, GetVersion( _id ) + 1 );
	}

	/// <summary>
	/// 中断データに残す版数
	/// </summary>
	public string getInterruptData() {
		Dictionary<string, int> versions = new Dictionary<string, int>();
		foreach( ID_PATTERN id in System.Enum.GetValues( typeof( ID_PATTERN ) ) ) {
			versions.Add( id.ToString(), GetVersion( id ) );
		}
		return System.Text.Json.JsonSerializer.Serialize( versions );
	}
}
