/*
 * Keeps settings stored on the device as one lazily created shared object, reading the
 * battle-animation skip setting from PlayerPrefs with 0 when it is absent, and removes the three
 * interrupted-stage keys, writing the change to disk at once.
 */
using UnityEngine;

/// <summary>
/// 端末側の設定データ
/// </summary>
public class UserSystemData {

	private static UserSystemData instance;

	// 戦闘アニメのスキップ 0 : 見る
	public int battleAnimeSkipFlag;

	public static UserSystemData Get() {
		if( instance == null ) {
			instance = new UserSystemData();
			instance.battleAnimeSkipFlag = PlayerPrefs.GetInt( "battleAnimeSkipFlag", 0 );
		}
		return instance;
	}

	/// <summary>
	/// ステージ中断データの削除
	/// </summary>
	public void deleteInterruptStageData() {
		PlayerPrefs.DeleteKey( "StageInterruptFlag" );
		PlayerPrefs.DeleteKey( "StageInterruptDataId" );
		PlayerPrefs.DeleteKey( "StageInterruptData" );
		PlayerPrefs.Save();
	}
}
