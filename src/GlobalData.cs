/*
 * Holds one lazily created instance whose fields carry the selected quest and stage, the screen,
 * map and camera sizes, shared managers and panels, and server replies between scenes. Scenes read
 * and write the fields directly; GameManager, for example, reads selectStageDataId, soundManager
 * and uiPanel and sets selectStageClearFlag. The instance is kept in a static field, so it lives
 * as long as the process does, not just one scene.
 */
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
	/// <summary>
	/// gameOver sets this to 3 before the clear request is made.
	/// </summary>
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
	// ステージ画面( GameManager )
	public int gameModeType;
	public int selectChapterId;
	public int quest_select_chapter_clear_flag;
	public int continueStageFlag;
	public int rankingStageType;
	public float gameSpeed = 1f;
	public bool fieldFlag;
	public bool iPadFlag;
	/// <summary>
	/// These defaults hold until something assigns the real screen size.
	/// </summary>
	public float screenWidth = 640f;
	public float screenHeight = 1136f;
	public int mapChipNumber_w;
	public int mapChipNumber_h;
	public int mapMovePossible_x;
	public int mapMovePossible_y;
	public int mapMovePossible_w;
	public int mapMovePossible_h;
	public int cameraMoveArea_x;
	public int cameraMoveArea_y;
	public int cameraMoveArea_w;
	public int cameraMoveArea_h;
	public int activeUnitAttackRangeMin;
	public int activeUnitAttackRangeMax;
	public int activeUnitHealRangeMin;
	public int activeUnitHealRangeMax;
	public int apRecoveryGold = 1;
	public int battleHitParfectCounter;
	/// <summary>
	/// These start at -1 rather than 0.
	/// </summary>
	public int getCrystalBone = -1;
	public int barQuestPage;
	public float saveWorldMapX = -1f;
	public float saveWorldMapY = -1f;
	// 画面の揺れ
	public float kakudo_now;
	public float kakudo_second;
	public float kakudo_end;
	public float screenShakeHeight;
	public float screenShakeeTimeNow;
	public float screenShakeeTimeEnd;

	/// <summary>
	/// _min 以上 _max 未満の乱数
	/// </summary>
	public int getRandom( int _min, int _max ) {
		// Unity's integer Random.Range excludes the upper bound, so getRandom(0, 3) gives 0, 1 or
		// 2.
		return Random.Range( _min, _max );
	}
}
