using UnityEngine;

/// <summary>
/// シーンをまたいで保持するデータ
/// </summary>
public class GlobalData {
	private static GlobalData instance;

	public enum MstDataDevelopTypeDef {
		USE_RESOURCES_DATA,
		USE_STORAGE_DATA,
	}

	public static GlobalData Get() {
		if( instance == null ) {
			instance = new GlobalData();
		}
		return instance;
	}

	public MstDataDevelopTypeDef developMstDataLoadState = MstDataDevelopTypeDef.USE_RESOURCES_DATA;
	// 選択中のステージ( ステージデータ・会話スクリプトの名前 )
	public string selectStageDataId;
}
