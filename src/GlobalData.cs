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

	// サーバー通信で送る端末情報
	public string uuid = System.Guid.NewGuid().ToString( "N" );
	public string app_version = Application.version;
	// 選択中のクエストとクリア状況
	public int selectQuestTypeId;
	public int selectStageId;
	public int selectStageClearFlag;
	public int chapter_clear_flag;
	public int section_clear_flag;
	public int quest_select_section_clear_flag;
	// ランクアップ( サーバーの応答 )
	public int levelUpFlag;
	public int levelUpBefor;
	public int levelUpAfter;
	public SoundManager soundManager;
	public StageData stageData;
	// ウィンドウを置く画面のパネル
	public UIPanel uiPanel;
	// 画面のフェード( シーンが置く )
	public FadeObject fade;
	// 選択中のステージ( ステージデータ・会話スクリプトの名前 )
	public string selectStageDataId;
}
