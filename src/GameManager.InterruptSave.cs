/*
 * Snapshots the current stage into one flat JSON object and stores it in PlayerPrefs under
 * StageInterruptData, next to three plain keys; when gameModeType is 1 nothing is saved. Global
 * selection data, user resources, map events, win and lose conditions, units, map objects,
 * triggers and temporary items are written in turn. Lists become a count key plus keys suffixed by
 * the element index, and a few are nested as child JSON objects. Links between objects (acting
 * unit, targets, icons, a unit's map object or reborn entry) are saved as indices into unitList,
 * rebornEnemyList or mapObjectList, so the order of those lists at save time defines what the
 * indices mean. Many fields are written only when they differ from a default such as 0, -1, false
 * or null, so a missing key stands for that default. _type adds persuasion links for persuasion
 * and battle interrupts and battle state for battle interrupts, and _saveFlag decides whether
 * PlayerPrefs is flushed to disk at the end.
 */
using System.Collections.Generic;

public partial class GameManager : UnityEngine.MonoBehaviour
{
    //中断時のデータを保存
    private void saveInterruptData(int _type, bool _saveFlag = false){
        //対人戦はスルー
        if( GlobalData.Get().gameModeType == 1 ){
            // Returning here leaves every PlayerPrefs key untouched, so any interrupt data saved
            // earlier stays in place when gameModeType is 1.
            return;
        }
		// These three plain PlayerPrefs keys are set before the JSON is built, so they sit beside
		// the JSON string rather than inside it; StageInterruptFlag holds the text "TRUE", not a
		// boolean.
		UnityEngine.PlayerPrefs.SetString("StageInterruptFlag", "TRUE");
        UnityEngine.PlayerPrefs.SetString("StageInterruptDataId", GlobalData.Get().selectStageDataId);
        UnityEngine.PlayerPrefs.SetInt("continueStageFlag", GlobalData.Get().continueStageFlag);
        
		// Every field below goes into this single object, which is printed and stored as one
		// string at the end; lists are flattened into a count key plus keys ending in the element
		// index, so a list of three becomes name_0, name_1 and name_2.
		JSONObject _JSONObject = new JSONObject();
        
        // The master data version state is nested as a child value from its own getInterruptData,
        // so its layout is decided by that class and not here.
        _JSONObject.AddField("dataVersionUpdateMasterData", DataVersionUpdateMasterData.Get.getInterruptData() );
        
		//グローバルデータ群
        _JSONObject.AddField("gameModeType", GlobalData.Get().gameModeType);
        _JSONObject.AddField("selectQuestTypeId", GlobalData.Get().selectQuestTypeId);
		_JSONObject.AddField("selectChapterId", GlobalData.Get().selectChapterId);
		_JSONObject.AddField("selectStageId", GlobalData.Get().selectStageId);
		_JSONObject.AddField("chapter_clear_flag", GlobalData.Get().chapter_clear_flag);
		_JSONObject.AddField("section_clear_flag", GlobalData.Get().section_clear_flag);
		_JSONObject.AddField("quest_select_chapter_clear_flag", GlobalData.Get().quest_select_chapter_clear_flag);
		_JSONObject.AddField("quest_select_section_clear_flag", GlobalData.Get().quest_select_section_clear_flag);
		_JSONObject.AddField("stageClearFlag", stageClearFlag);
		// The world map position is saved only when non-negative, so a negative coordinate is
		// encoded by leaving the key out; in the same way barQuestPage 0 and a negative
		// getCrystalBone below are never written.
		if (0f <= GlobalData.Get().saveWorldMapX){_JSONObject.AddField("saveWorldMapX", GlobalData.Get().saveWorldMapX);}
		if (0f <= GlobalData.Get().saveWorldMapY){_JSONObject.AddField("saveWorldMapY", GlobalData.Get().saveWorldMapY);}
		if (GlobalData.Get().barQuestPage != 0){_JSONObject.AddField("barQuestPage", GlobalData.Get().barQuestPage);}
		
		_JSONObject.AddField("snowEffectId", snowEffectId);
		if (0 <= GlobalData.Get().getCrystalBone){_JSONObject.AddField("getCrystalBone", GlobalData.Get().getCrystalBone);}
		// The four map movement bounds are always written, while the camera area values below are
		// written only when non-zero, so an absent camera key stands for 0.
		_JSONObject.AddField("mapMovePossible_x", GlobalData.Get().mapMovePossible_x);
		_JSONObject.AddField("mapMovePossible_y", GlobalData.Get().mapMovePossible_y);
		_JSONObject.AddField("mapMovePossible_w", GlobalData.Get().mapMovePossible_w);
		_JSONObject.AddField("mapMovePossible_h", GlobalData.Get().mapMovePossible_h);
		
		if(GlobalData.Get().cameraMoveArea_x != 0){_JSONObject.AddField("cameraMoveArea_x",GlobalData.Get().cameraMoveArea_x);}
		if(GlobalData.Get().cameraMoveArea_y != 0){_JSONObject.AddField("cameraMoveArea_y",GlobalData.Get().cameraMoveArea_y);}
		if(GlobalData.Get().cameraMoveArea_w != 0){_JSONObject.AddField("cameraMoveArea_w",GlobalData.Get().cameraMoveArea_w);}
		if(GlobalData.Get().cameraMoveArea_h != 0){_JSONObject.AddField("cameraMoveArea_h",GlobalData.Get().cameraMoveArea_h);}
		
		// The filter type is stored only when it differs from MapFilterObject.TYPE_NON, so an
		// absent key means no filter.
		if (mapFilterObject.getType() != MapFilterObject.TYPE_NON){_JSONObject.AddField("mapFilterObject", mapFilterObject.getType());}
		// The key battleHitParfectC differs from the field name battleHitParfectCounter; the key
		// string as written here is what identifies the value in the saved data.
		if (0 < GlobalData.Get().battleHitParfectCounter){_JSONObject.AddField("battleHitParfectC", GlobalData.Get().battleHitParfectCounter);}
		
		// From here values come from the sound manager and UserLegionData instead of GlobalData;
		// the two action fields are read through .Value and money through getMoneyHand().
		_JSONObject.AddField("bgmFieldId", GlobalData.Get().soundManager.getBgmFieldId());
		_JSONObject.AddField("stageTokenId", UserLegionData.Get().stageTokenId);
		_JSONObject.AddField("oneActionRecoveryTime", UserLegionData.Get().oneActionRecoveryTime.Value);
		_JSONObject.AddField("oneActionAct", UserLegionData.Get().oneActionAct.Value);
		_JSONObject.AddField("money", UserLegionData.Get().getMoneyHand());
		_JSONObject.AddField("unitDataIdIndex", UserLegionData.Get().unitDataIdIndex);
		_JSONObject.AddField("version_save_data", UserLegionData.Get().version_save_data);
		// The recovery item counter is written only when the field exists and its value is above
		// 0.
		if(apRecoveryItemCounter != null && 0 < apRecoveryItemCounter.Value){_JSONObject.AddField("apRecoveryItemCounter", apRecoveryItemCounter.Value);}
		
		//マップ説得連続数
		_JSONObject.AddField("persuasionLotAmountHitPoint", uiPersuasionWindow.lotAmountHitPoint);
		_JSONObject.AddField("persuasionLotAmount", uiPersuasionWindow.lotAmount);
		
		//カメラ座標
		_JSONObject.AddField("cameraX", panelMap.transform.localPosition.x);
		_JSONObject.AddField("cameraY", panelMap.transform.localPosition.y);
		
		//BGM、適時処理に必要なデータ群
		_JSONObject.AddField("state", state);
		_JSONObject.AddField("continueSC", continueStageCounter);
		_JSONObject.AddField("continueSFSId", continueStageFirstStageId);
		_JSONObject.AddField("battleBgmSF", battleBgmSkipFlag);
		_JSONObject.AddField("battleBgmSO", battleBgmSkipOrder);
		// system_sound_set 0 is not written, so its absence means 0.
		if (system_sound_set != 0){_JSONObject.AddField("system_sound_set", system_sound_set);}
		_JSONObject.AddField("turn", turn);
		_JSONObject.AddField("cTurn", clearTurn);
		_JSONObject.AddField("activeIndex", activeIndex);
		_JSONObject.AddField("searchAiD", searchAiDamage);
		_JSONObject.AddField("battleHealFlag", battleHealFlag);
		_JSONObject.AddField("itemResultType", itemResultType);
		_JSONObject.AddField("itemResultValue", itemResultValue);
		_JSONObject.AddField("mapETI", mapEventTokenIndex);
		// The count key is written before the elements; a finishAdvIdList holding two ids gives
		// finishAdvIdListCounter 2, finishAdvId_0 and finishAdvId_1.
		_JSONObject.AddField("finishAdvIdListCounter", finishAdvIdList.Count);
		// This one loop variable is reused by nearly every later loop in the method.
		int i;
		for (i = 0; i < finishAdvIdList.Count; i++){_JSONObject.AddField("finishAdvId_" + i, finishAdvIdList[i]);}
		_JSONObject.AddField("mapEWS", mapEventWaitState);
		// waitEnemyNumberLess is saved only when positive and mapEventWaitTurnNumber only when
		// non-zero.
		if (0 < waitEnemyNumberLess){_JSONObject.AddField("mapWenl", waitEnemyNumberLess);}
		if (mapEventWaitTurnNumber != 0){_JSONObject.AddField("mapEWTN", mapEventWaitTurnNumber);}
		_JSONObject.AddField("mapEWAId", mapEventWaitAdvId);
		_JSONObject.AddField("mapEWTEId", mapEventWaitTriggerEventId);
		_JSONObject.AddField("mapEFS", mapEventFinishState);
		_JSONObject.AddField("cameraSPX", cameraSavePositionX);
		_JSONObject.AddField("cameraSPY", cameraSavePositionY);
		_JSONObject.AddField("sortieNM", sortieNumberMax);
		_JSONObject.AddField("payActTemp", payActTemp);
		_JSONObject.AddField("payActPost", payActPost);
		// usedCoinCounter is left out when it is 0 or negative.
		if (0 < usedCoinCounter){_JSONObject.AddField("usedCoinCounter", usedCoinCounter);}
		_JSONObject.AddField("payActCC", payActConnectCounter);
		_JSONObject.AddField("itemDropAHP", itemDropAmountHitPoint);
		_JSONObject.AddField("itemDropA", itemDropAmount);
		// Each tutorial entry is split into three keys sharing one index suffix: id, state and the
		// other value.
		_JSONObject.AddField("tutorialListCounter", tutorialList.Count);
		for (i = 0; i < tutorialList.Count; i++)
		{
			_JSONObject.AddField("tutorialId_" + i, tutorialList[i].tutorialId);
			_JSONObject.AddField("tutorialSt_" + i, tutorialList[i].tutorialState);
			_JSONObject.AddField("tutorialOt_" + i, tutorialList[i].other);
		}
		_JSONObject.AddField("tutorialButtonState", tutorialButtonState);
		_JSONObject.AddField("tutorialButtonId", tutorialButtonId);
		
		//ユニットグルーピング
		if (unitGroupSetFlag != 0){_JSONObject.AddField("unitGroupSetFlag", unitGroupSetFlag);}
		
		//MapEvent汎用
		_JSONObject.AddField("unitDeadTriggerEventId", unitDeadTriggerEventId);
		_JSONObject.AddField("battleTriggerEventId", battleTriggerEventId);
		_JSONObject.AddField("unitHpParcentTriggerEventId", unitHpParcentTriggerEventId);
		_JSONObject.AddField("unitHpParcentTriggerEventUnitId", unitHpParcentTriggerEventUnitId);
		_JSONObject.AddField("unitHpParcentTriggerEventHpParcent", unitHpParcentTriggerEventHpParcent);
		
		// The count is stored under the list's own name rather than a Counter key, and only when
		// the list is non-null and non-empty, so null and empty both produce no keys at all; the
		// battle and open-chest lists below follow the same pattern.
		if (deadTriggerEventList != null && 0 != deadTriggerEventList.Count){
			_JSONObject.AddField("deadTriggerEventList", deadTriggerEventList.Count);
			for ( i = 0; i < deadTriggerEventList.Count; i++){
				_JSONObject.AddField("deadTriggerEventListSt_" + i, deadTriggerEventList[i].state);
				_JSONObject.AddField("deadTriggerEventListUId_" + i, deadTriggerEventList[i].unitId);
				_JSONObject.AddField("deadTriggerEventListEId_" + i, deadTriggerEventList[i].eventId);
				_JSONObject.AddField("deadTriggerEventListMId_" + i, deadTriggerEventList[i].mapId);
			}
		}
		if (battleTriggerEventList != null && 0 != battleTriggerEventList.Count){
			_JSONObject.AddField("battleTriggerEventList", battleTriggerEventList.Count);
			for ( i = 0; i < battleTriggerEventList.Count; i++){
				_JSONObject.AddField("battleTriggerEventListUId_" + i, battleTriggerEventList[i].unitId);
				_JSONObject.AddField("battleTriggerEventListEId_" + i, battleTriggerEventList[i].eventId);
				_JSONObject.AddField("battleTriggerEventListMId_" + i, battleTriggerEventList[i].mapId);
			}
		}
		if (openChestTriggerEventList != null && 0 != openChestTriggerEventList.Count){
			_JSONObject.AddField("openChestTriggerEventList", openChestTriggerEventList.Count);
			for ( i = 0; i < openChestTriggerEventList.Count; i++){
				_JSONObject.AddField("openChestTriggerEventListUId_" + i, openChestTriggerEventList[i].unitId);
				_JSONObject.AddField("openChestTriggerEventListEId_" + i, openChestTriggerEventList[i].eventId);
				_JSONObject.AddField("openChestTriggerEventListMId_" + i, openChestTriggerEventList[i].mapId);
			}
		}
        //共通：動的発生イベント 
        int triggerEventListCounter = 0;
        // Each dictionary value is compared with the entries of stageData.mapEventData by
        // reference (== on List<int> compares references), so the position of the shared list is
        // saved instead of its contents.
        foreach (int key in triggerEventList.Keys) {
            List<int> eventToken = triggerEventList[key];
            for (int mapEventIndex=0;mapEventIndex<stageData.mapEventData.Count;mapEventIndex++) {
                // The break keeps only the first matching index; a value that is not one of the
                // stage's event lists matches nothing and gets no keys.
                if (eventToken == stageData.mapEventData[mapEventIndex]) {
                    _JSONObject.AddField("triggerEventListId_" + triggerEventListCounter, key);
					_JSONObject.AddField("triggerEventListIndex_" + triggerEventListCounter, mapEventIndex);
                    
                    triggerEventListCounter++;
                    break;
                }
            }
        }
        // The counter is written after the loop and counts only matched entries; with three keys
        // of which one matches nothing it is 2, and the keys are triggerEventListId_0,
        // triggerEventListIndex_0, triggerEventListId_1 and triggerEventListIndex_1.
        _JSONObject.AddField("triggerEventListCounter", triggerEventListCounter);
        
		//タウロス戦専用：動的発生イベント 
		if (triggerEventDropItemList != null) {
			int counter = 0;
		    foreach (int key in triggerEventDropItemList.Keys) {
				_JSONObject.AddField("triggerEventDropItemListKey_" + counter, key);
				_JSONObject.AddField("triggerEventDropItemListId_"  + counter, triggerEventDropItemList[key]);
				counter++;
			}
			_JSONObject.AddField("triggerEventDropItemListCounter", counter);
		}
		
		
		//メイン処理、アドベンチャーイベントキーを保存
		if (advEventDataList != null){
			_JSONObject.AddField("advEventDataListCounter", advEventDataList.Count);
			for (i = 0; i < advEventDataList.Count; i++) {
				_JSONObject.AddField("advEventId_" + i, advEventDataList[i].advId);
				_JSONObject.AddField("advEventTy_" + i, advEventDataList[i].eventType);
				_JSONObject.AddField("advEventVa_" + i, advEventDataList[i].eventValue);
			}
		}
		
		
		//共通：リボーンエネミー
		_JSONObject.AddField("rebornEnemyListCounter", rebornEnemyList.Count);
		for (i = 0; i < rebornEnemyList.Count; i++){
			_JSONObject.AddField("rebornEnemyX_" + i, rebornEnemyList[i].x);
			_JSONObject.AddField("rebornEnemyY_" + i, rebornEnemyList[i].y);
			_JSONObject.AddField("rebornEnemyW_" + i, rebornEnemyList[i].w);
			_JSONObject.AddField("rebornEnemyH_" + i, rebornEnemyList[i].h);
			_JSONObject.AddField("rebornEnemyGr_" + i, rebornEnemyList[i].groupId);
			_JSONObject.AddField("rebornEnemyFi_" + i, rebornEnemyList[i].firstTurn);
			_JSONObject.AddField("rebornEnemyReT_" + i, rebornEnemyList[i].rebornTurn);
			_JSONObject.AddField("rebornEnemyLo_" + i, rebornEnemyList[i].loop);
			_JSONObject.AddField("rebornEnemyReC_" + i, rebornEnemyList[i].rebornCounter);
			_JSONObject.AddField("rebornEnemyNe_" + i, rebornEnemyList[i].nextReborn);
			_JSONObject.AddField("rebornEnemyId_" + i, rebornEnemyList[i].id);
		}
		
		//共通：特殊ダメージマップチップデータリスト
		_JSONObject.AddField("mapChipDamageDataListCounter", mapChipDamageDataList.Count);
		for (i = 0; i < mapChipDamageDataList.Count; i++) {
			_JSONObject.AddField("mCDDId_" + i, mapChipDamageDataList[i].mapChipId);
			_JSONObject.AddField("mCDDDT_" + i, mapChipDamageDataList[i].damageType);
			_JSONObject.AddField("mCDDDV_" + i, mapChipDamageDataList[i].damageValue);
		}
		
		//共通：マップワープ
		_JSONObject.AddField("mapWarpAreaListCounter", mapWarpAreaList.Count);
		for (i = 0; i < mapWarpAreaList.Count; i++) {
			_JSONObject.AddField("mapWarpAreaId_" + i, mapWarpAreaList[i].id);
			_JSONObject.AddField("mapWarpAreaAX_" + i, mapWarpAreaList[i].a_posX);
			_JSONObject.AddField("mapWarpAreaAY_" + i, mapWarpAreaList[i].a_posY);
			_JSONObject.AddField("mapWarpAreaBX_" + i, mapWarpAreaList[i].b_posX);
			_JSONObject.AddField("mapWarpAreaBY_" + i, mapWarpAreaList[i].b_posY);
			_JSONObject.AddField("mapWarpAreaWT_" + i, mapWarpAreaList[i].warpType);
		}
		_JSONObject.AddField("mapWarpCTDLCounter", mapWarpCounterTriggerDataList.Count);
		for (i = 0; i < mapWarpCounterTriggerDataList.Count; i++){
			_JSONObject.AddField("mapWarpCTDLId_" + i, mapWarpCounterTriggerDataList[i].id);
			_JSONObject.AddField("mapWarpCTDLCo_" + i, mapWarpCounterTriggerDataList[i].counter);
			_JSONObject.AddField("mapWarpCTDLTr_" + i, mapWarpCounterTriggerDataList[i].triggerId);
		}
		
		//共通：トリガーイベントフラグを変更したか
		if (triggerEventFlagList != null && 0 < triggerEventFlagList.Count){
			_JSONObject.AddField("triggerEFLCounter", triggerEventFlagList.Count);
			for (i = 0; i < triggerEventFlagList.Count; i++) {
				_JSONObject.AddField("triggerEFL_" + i, triggerEventFlagList[i]);
			}
		}
		
		//共通：MapChip追加履歴リスト
		if (mapChipAddHistoryDataList != null && 0 < mapChipAddHistoryDataList.Count){
			_JSONObject.AddField("mapChipAHDLCounter", mapChipAddHistoryDataList.Count);
			// Unlike most lists, the add history is nested: a child object whose keys are "0", "1"
			// and so on, each holding an object with X, Y and Id.
			JSONObject _JSONObject2 = new JSONObject();
			for (i = 0; i < mapChipAddHistoryDataList.Count; i++) {
				JSONObject _JSONObject3 = new JSONObject();
				_JSONObject3.AddField("X", mapChipAddHistoryDataList[i].x);
				_JSONObject3.AddField("Y", mapChipAddHistoryDataList[i].y);
				_JSONObject3.AddField("Id", mapChipAddHistoryDataList[i].mapChipId);
				_JSONObject2.AddField("" + i, _JSONObject3);
			}
			_JSONObject.AddField("mapChipAHDL", _JSONObject2);
		}
		
		//共通：AIの待機用の範囲指定
		if (aiWaitReleaseAreaData != null){
			_JSONObject.AddField("aiWaitReleaseAreaDataCounter", aiWaitReleaseAreaData.Count);
			for (i = 0; i < aiWaitReleaseAreaData.Count; i++){
					_JSONObject.AddField("aiWaitReleaseAreaId_" + i, aiWaitReleaseAreaData[i].id);
					_JSONObject.AddField("aiWaitReleaseAreaX_" + i, aiWaitReleaseAreaData[i].x);
					_JSONObject.AddField("aiWaitReleaseAreaY_" + i, aiWaitReleaseAreaData[i].y);
					_JSONObject.AddField("aiWaitReleaseAreaW_" + i, aiWaitReleaseAreaData[i].w);
					_JSONObject.AddField("aiWaitReleaseAreaH_" + i, aiWaitReleaseAreaData[i].h);
			}
		}
		
		//バックステート処理。戦闘画面から戻ってくる時使う。
		_JSONObject.AddField("backStateCounter", backState.Count);
		for (i = 0; i < backState.Count; i++) {
			_JSONObject.AddField("backState_" + i, backState[i]);
		}
		
		//共通：サブルーチン実行用キー登録リスト
		if (subRoutineExecBackIndexList != null){
			int subRoutineExecBackIndexListCounter = 0;
		    foreach (int key in subRoutineExecBackIndexList.Keys) {
				_JSONObject.AddField("subRoutineExecBackIndexListKey_" + subRoutineExecBackIndexListCounter, key);
				_JSONObject.AddField("subRoutineExecBackIndexListId_" + subRoutineExecBackIndexListCounter, subRoutineExecBackIndexList[key]);
				subRoutineExecBackIndexListCounter++;
			}
			_JSONObject.AddField("subRoutineExecBackIndexListCounter", subRoutineExecBackIndexListCounter);
		}
		// subRoutineFinishState is written even when the index dictionary is null.
		_JSONObject.AddField("subRoutineFinishState", subRoutineFinishState);
		
		//勝利条件：ターゲットユニット
		if (winConditionsTarget != null){
			// The target lists are guarded only against null, so an empty list still writes a
			// count of 0.
			_JSONObject.AddField("winConTC", winConditionsTarget.Count);
			for (i = 0; i < winConditionsTarget.Count; i++){
				_JSONObject.AddField("winConT_" + i, winConditionsTarget[i]);
			}
		}
		
		//敗北条件:ターゲットユニット
		if (loseConditionsTarget != null){
			_JSONObject.AddField("loseConTC", loseConditionsTarget.Count);
			for (i = 0; i < loseConditionsTarget.Count; i++){
				_JSONObject.AddField("loseConT_" + i, loseConditionsTarget[i]);
			}
		}
		//敗北条件:ターゲットユニット
		if (loseConditionsTargetUnitId != null){
			// The second lose target list uses its own keys loseConTC2 and loseConT2_, so it does
			// not collide with loseConditionsTarget.
			_JSONObject.AddField("loseConTC2", loseConditionsTargetUnitId.Count);
			for (i = 0; i < loseConditionsTargetUnitId.Count; i++){
				_JSONObject.AddField("loseConT2_" + i, loseConditionsTargetUnitId[i]);
			}
		}
		
		//勝利条件：指定座標
		if (winConditionsArrive != null){
			// Each arrive area is stored as an id plus an x, y, w and h rectangle under one index
			// suffix.
			_JSONObject.AddField("winConArriveC", winConditionsArrive.Count);
			for (i = 0; i < winConditionsArrive.Count; i++){
				_JSONObject.AddField("winConArriveId_" + i, winConditionsArrive[i].id);
				_JSONObject.AddField("winConArriveX_" + i, winConditionsArrive[i].x);
				_JSONObject.AddField("winConArriveY_" + i, winConditionsArrive[i].y);
				_JSONObject.AddField("winConArriveW_" + i, winConditionsArrive[i].w);
				_JSONObject.AddField("winConArriveH_" + i, winConditionsArrive[i].h);
			}
		}
		
		//敗北条件：指定座標
		if (loseConditionsArrive != null){
			_JSONObject.AddField("loseConArriveC", loseConditionsArrive.Count);
			for (i = 0; i < loseConditionsArrive.Count; i++){
				_JSONObject.AddField("loseConArriveId_" + i, loseConditionsArrive[i].id);
				_JSONObject.AddField("loseConArriveX_" + i, loseConditionsArrive[i].x);
				_JSONObject.AddField("loseConArriveY_" + i, loseConditionsArrive[i].y);
				_JSONObject.AddField("loseConArriveW_" + i, loseConditionsArrive[i].w);
				_JSONObject.AddField("loseConArriveH_" + i, loseConditionsArrive[i].h);
			}
		}
		
		// The step state of the win condition is written unconditionally.
		_JSONObject.AddField("winConditionStep", winConditionStep);
		_JSONObject.AddField("winStepFlag", winStepFlag);
		_JSONObject.AddField("winStepType", winStepType);
		_JSONObject.AddField("winStepTUMId", winStepTargetUnitMapId);
		
		//勝利条件：制限ターン、敗北条件：制限ターン、敗北条件：制限エリア
		if (0 <= winConditionsTurn){_JSONObject.AddField("winConditionsTurn", winConditionsTurn);}
		if (0 <= loseConditionsTurn){_JSONObject.AddField("loseConditionsTurn", loseConditionsTurn);}
		if (0 <= loseConditionsCourseTurn){_JSONObject.AddField("loseConditionsCourseTurn", loseConditionsCourseTurn);}
		
		//共通：表示タイトル用メッセージ
		if (0 <= uniqueTitleMessageSetId){_JSONObject.AddField("uniqueTitleMessageSetId", uniqueTitleMessageSetId);}
		
		//共通：勝利敗北条件文に使いたいキャラクター指定群
 		if (uniqueLoseCharaSetId != -1){_JSONObject.AddField("uniqueLoseCharaSetId", uniqueLoseCharaSetId);}
		// These set ids, like uniqueLoseCharaSetId above, skip only -1; any other negative value
		// would still be written.
		if (uniqueLoseNameSetId != -1){_JSONObject.AddField("uniqueLoseNameSetId", uniqueLoseNameSetId);}
		if (uniqueLoseMessageSetId != -1){_JSONObject.AddField("uniqueLoseMessageSetId", uniqueLoseMessageSetId);}
		
		//共通：勝利条件テキスト・敗北条件テキスト
		if( winConditionText != null ){
			// A null text list leaves out both the count and the entries; an empty one writes a
			// count of 0.
			_JSONObject.AddField("winConditionTextC", winConditionText.Count);
			for( i = 0 ; i < winConditionText.Count ; i++ ){
				_JSONObject.AddField("winConditionText_" + i, winConditionText[i]);
			}
		}
		if( loseConditionText != null ){
			_JSONObject.AddField("loseConditionTextC", loseConditionText.Count);
			for( i = 0 ; i < loseConditionText.Count ; i++ ){
				_JSONObject.AddField("loseConditionText_" + i, loseConditionText[i]);
			}
		}
		
		//共通：勝利条件：勝利チェック用アイテム
		if (winConditionItemId != null && 0 < winConditionItemId.Count){
			_JSONObject.AddField("winConditionItemCount", winConditionItemId.Count);
			for (i = 0; i < winConditionItemId.Count; i++) {
				_JSONObject.AddField("winConditionItemId_" + i, winConditionItemId[i]);
				_JSONObject.AddField("winConditionItemCounter_" + i, winConditionItemCounter[i]);
				_JSONObject.AddField("winConditionItemMax_" + i, winConditionItemMax[i]);
			}
		}
		
		//共通：話しかける対象にするユニット指定
		_JSONObject.AddField("winConditionTalkTargetMapUnitId", winConditionTalkTargetMapUnitId);
		
		//共通：話しかけ対象のユニットを事前指定する処理(FE)
		_JSONObject.AddField("winConditionTalkUnitId", winConditionTalkUnitId);
		// These booleans are written only when true, so a missing key means false.
		if (winConditionTalkFlag){_JSONObject.AddField("winConditionTalkFlag", winConditionTalkFlag);}
		if (winConditionEnemyAllDeadFlag){_JSONObject.AddField("winConditionEnemyAllDeadFlag", winConditionEnemyAllDeadFlag);}
		if (winConditionTrigger){_JSONObject.AddField("winConditionTrigger", winConditionTrigger);}
		if (loseConditionOneDeadFlag){_JSONObject.AddField("loseConditionOneDeadFlag", loseConditionOneDeadFlag);}
		
		if (systemResurrectionFlag){_JSONObject.AddField("systemResurrectionFlag", systemResurrectionFlag);}
		
		//テストステート用検証終了フラグ
		_JSONObject.AddField("testStateFlag", testStateFlag);
		
		//UnitObject系の静的データ
		_JSONObject.AddField("createIndexCounter", UnitObject.createIndexCounter);
		
		//ユニット群など何かとからむので、情報はまとめて保存します
		int actionUnitIndex = -1;
		// These indices start at -1 for no match and are filled while scanning unitList, since
		// references can only be saved as positions in that list.
		int attackTargetUnitIndex = -1;
		int itemResultTargetUnitIndex = -1;
		int persuasionUnitIndex = -1;
		int persuasionDataIndex = -1;
		int deadUnitIndex = -1;
		//ユニット登録
		_JSONObject.AddField("unitCounter", unitList.Count);
		// Each unit's own state is nested from its getInterruptData, and the index i used here is
		// the number every unit reference below is saved as.
		for (i = 0; i < unitList.Count; i++){
			_JSONObject.AddField("unit_" + i, unitList[i].getInterruptData() );
			
			//ユニットに紐づいているアイコンも保存
			if (unitList[i].getUiActiveBattleIcon() != null){
				// The battle icon is saved under the same index as its unit, and only when the
				// unit has one.
				_JSONObject.AddField("unitIcon_" + i, unitList[i].getUiActiveBattleIcon().getInterruptData());
			}
			
			//ユニットに権リボーンエネミーが保存されているかも
			if (unitList[i].reborn != null && rebornEnemyList != null){
				// The reborn entry is found by reference in rebornEnemyList and saved as its
				// position; if it is not in that list, no unitReborn_ key is written for this
				// unit.
				int rebornIndex;
				for (rebornIndex = 0; rebornIndex < rebornEnemyList.Count; rebornIndex++) {
					if (unitList[i].reborn == rebornEnemyList[rebornIndex]) {
						_JSONObject.AddField("unitReborn_" + i, rebornIndex);
					}
				}
			}
			
			//以下の4種類は、参照している番号(ユニットなので)IDを別途保存
			if (actionUnit == unitList[i]){actionUnitIndex = i;}
			if (attackTargetUnit == unitList[i]){attackTargetUnitIndex = i;}
			if (itemResultTargetUnit == unitList[i]){itemResultTargetUnitIndex = i;}
			// Persuasion links are tracked only for persuasion and battle interrupts; for any
			// other _type persuasionUnitIndex stays -1 and the persuasion keys below are not
			// written.
			if (_type == INTERRUPT_TYPE_PERSUASION || _type == INTERRUPT_TYPE_BATTLE) {
				if (persuasionUnit == unitList[i]) {
					persuasionUnitIndex = i;
					// persuasionData is saved as the index getPersuasionEventIndex returns for it
					// within the persuasion unit's events.
					persuasionDataIndex = persuasionUnit.getPersuasionEventIndex(persuasionData);
				}
			}
			
		}
		
		int deadUnitCounter = 0;
		// deadUnitCounter stays 0 for a null list, so neither the count nor any dUnit_ entry is
		// written; dead units are saved apart from unitList and are not counted in unitCounter.
		if (deadUnitList != null){
			deadUnitCounter = deadUnitList.Count;
			_JSONObject.AddField("deadUnitCounter", deadUnitCounter);
		}
		for (i=0;i<deadUnitCounter;i++) {
			_JSONObject.AddField("dUnit_" + i, deadUnitList[i].getInterruptData() );
		}
		
		//参照のキー保存（ユニットの参照があれば記述する必要あり）
		_JSONObject.AddField("actionUnitIndex", actionUnitIndex);
		if (0 <= attackTargetUnitIndex){_JSONObject.AddField("attackTargetUnitIndex", attackTargetUnitIndex);}
		if (0 <= itemResultTargetUnitIndex){_JSONObject.AddField("itemResultTargetUnitIndex", itemResultTargetUnitIndex);}
		if (0 <= persuasionUnitIndex){
			_JSONObject.AddField("persuasionUnitIndex", persuasionUnitIndex);
			_JSONObject.AddField("persuasionDataIndex", persuasionDataIndex);
			// persuasionSuccessFlag is saved only together with a found persuasion unit.
			_JSONObject.AddField("persuasionSuccessFlag", persuasionSuccessFlag);
		}
		if (0 <= deadUnitIndex){_JSONObject.AddField("deadUnitIndex", deadUnitIndex);}
		
		//UiActiveBattleWindow登録
		_JSONObject.AddField("uiActiveBwILC", uiActiveBattleWindow.iconList.Count);
		int j;
		for (i = 0; i < uiActiveBattleWindow.iconList.Count; i++){
			//アイコンを元にユニット割り出して、ユニットのインデックスを登録
			for (j = 0; j < unitList.Count; j++){
				// Null units are skipped, and an icon that belongs to no unit gets no
				// uiActiveBwIL_ key at its position, though the count still includes it.
				if(unitList[j] != null &&
				   unitList[j].getUiActiveBattleIcon() == uiActiveBattleWindow.iconList[i]){
					_JSONObject.AddField("uiActiveBwIL_" + i, j );
				}
			}
		}
		// The next icon list is encoded the same way under uiActiveBwILN_ keys.
		_JSONObject.AddField("uiActiveBwILNC", uiActiveBattleWindow.iconListNext.Count);
		for (i = 0; i < uiActiveBattleWindow.iconListNext.Count; i++){
		for (j = 0; j < unitList.Count; j++){
				if(unitList[j] != null &&
				   unitList[j].getUiActiveBattleIcon() == uiActiveBattleWindow.iconListNext[i]){
					_JSONObject.AddField("uiActiveBwILN_" + i, j );
				}
			}
		}
		
		//マップオブジェクトの保存
		_JSONObject.AddField("mapObjectListC", mapObjectList.Count);//重要
		if (0 < mapObjectList.Count){
			JSONObject _JSONObject2 = new JSONObject();
			for (i = 0; i < mapObjectList.Count; i++){
				JSONObject _JSONObject3 = new JSONObject();
				// Each entry is a child object keyed by its list index; the position is read from
				// the object's map chip.
				_JSONObject3.AddField("TId", mapObjectList[i].typeId);//共通
				_JSONObject3.AddField("LNu", mapObjectList[i].layerNumber);//共通
				_JSONObject3.AddField("MId", mapObjectList[i].mapObjectId);//共通
				_JSONObject3.AddField("LId", mapObjectList[i].layerId);//共通
				_JSONObject3.AddField("X", mapObjectList[i].getMapChipObject().posX);//共通
				_JSONObject3.AddField("Y", mapObjectList[i].getMapChipObject().posY);//共通
				
				// Only objects whose typeId is not 42 (a placeholder) get the treasure, chest,
				// door and ranking fields.
				if (mapObjectList[i].typeId != 42){
				// When the typeId check above skips an object, TrId, CTy, DFl and the ranking keys
				// are all absent from its entry.
				_JSONObject3.AddField("TrId", mapObjectList[i].treasureId);//宝箱用
				_JSONObject3.AddField("CTy", mapObjectList[i].chestType);//宝箱用
				_JSONObject3.AddField("DFl", mapObjectList[i].openDoorFlag);//扉用
				// Ranking data is nested inside the object's own entry as Rc plus Rsi_, Rlv_ and
				// Rav_ keys for each ranking index.
				if (mapObjectList[i].rankingNextStageData != null){
					_JSONObject3.AddField("Rc", mapObjectList[i].rankingNextStageData.Count);
					for (int rankingIndex = 0; rankingIndex < mapObjectList[i].rankingNextStageData.Count; rankingIndex++) {
						_JSONObject3.AddField("Rsi_" + rankingIndex, mapObjectList[i].rankingNextStageData[rankingIndex].stageId);
						_JSONObject3.AddField("Rlv_" + rankingIndex, mapObjectList[i].rankingNextStageData[rankingIndex].lotValue);
						_JSONObject3.AddField("Rav_" + rankingIndex, mapObjectList[i].rankingNextStageData[rankingIndex].addLevel);
					}
				}
				}
				
				// Alpha is saved only when non-zero, so an absent alp means 0.
				if (mapObjectList[i].getAlpha() != 0f){_JSONObject3.AddField("alp", mapObjectList[i].getAlpha());}
				
				_JSONObject2.AddField("" + i, _JSONObject3);
			}
			_JSONObject.AddField("mapObjectList", _JSONObject2);
		}
		//ユニットが使っているマップオブジェクトを探す
		int mapObjectHomeCounter = 0;
		// Each unit's map object is saved as a pair of indices under a shared counter; unit 4
		// using map object 1 as the first pair gives mapObjectHome_1_0 = 4 and mapObjectHome_2_0 =
		// 1.
		for (i = 0; i < unitList.Count; i++){
			if (unitList[i].mapObject != null){
				for (j = 0; j < mapObjectList.Count; j++){
					// A unit whose mapObject is not in mapObjectList writes no pair; the break
					// keeps the first match.
					if (unitList[i].mapObject == mapObjectList[j]){
						_JSONObject.AddField("mapObjectHome_1_" + mapObjectHomeCounter, i);
						_JSONObject.AddField("mapObjectHome_2_" + mapObjectHomeCounter, j);
						mapObjectHomeCounter++;
						break;
					}
				}
			}
		}
		// The pair count is written only when at least one pair exists.
		if (0 < mapObjectHomeCounter){_JSONObject.AddField("mapObjectHomeCount", mapObjectHomeCounter);}
		
		//フィールド雲エフェクトの保存
		if (mapCloudManager.gameObject.activeSelf){
			_JSONObject.AddField("mapCloud", 1);
			_JSONObject.AddField("cloudSpeed", cloudSpeed);
			_JSONObject.AddField("cloudKakudo", cloudKakudo);
			_JSONObject.AddField("cloudNumber", cloudNumber);
			_JSONObject.AddField("cloudSize", cloudSize);
		}
		
		//トラップオブジェクト
		if ( trapObjectList != null && 0 < trapObjectList.Count) {
			_JSONObject.AddField("trapObjectCount", trapObjectList.Count);
			for (i = 0; i < trapObjectList.Count; i++){
				_JSONObject.AddField("trapObject_" + i, trapObjectList[i].getInterruptData());
			}
		}
		
		
		//マップチップイベント
		if (eventMapChipDataList.Count > 0){
			// Entries here are flat keys with an index suffix inside one child object,
			// eventMapChipListD, while the count sits on the outer object.
			_JSONObject.AddField("eventMapChipListC", eventMapChipDataList.Count);
			JSONObject _JSONObject2 = new JSONObject();
			for (i = 0; i < eventMapChipDataList.Count; i++){
				_JSONObject2.AddField("X_" + i, eventMapChipDataList[i].x);
				_JSONObject2.AddField("Y_" + i, eventMapChipDataList[i].y);
				_JSONObject2.AddField("W_" + i, eventMapChipDataList[i].w);
				_JSONObject2.AddField("H_" + i, eventMapChipDataList[i].h);
				_JSONObject2.AddField("AEId_" + i, eventMapChipDataList[i].mapChipAdvEventId);
				_JSONObject2.AddField("AUId_" + i, eventMapChipDataList[i].mapChipAdvUnitId);
				_JSONObject2.AddField("CAEId_" + i, eventMapChipDataList[i].mapChipCallAdvEventId);
				_JSONObject2.AddField("TEId1_" + i, eventMapChipDataList[i].mapChipTriggerEventId_1);
				_JSONObject2.AddField("TEUId1_" + i, eventMapChipDataList[i].mapChipTriggerEventUnitId_1);
				_JSONObject2.AddField("TEId2_" + i, eventMapChipDataList[i].mapChipTriggerEventId_2);
				_JSONObject2.AddField("TEUId2_" + i, eventMapChipDataList[i].mapChipTriggerEventUnitId_2);
			}
			_JSONObject.AddField("eventMapChipListD", _JSONObject2);
		}
		
		
		
		//MapChipTrigger
		if (triggerEventWaitTurnList != null) {
			
			// A null wait list leaves out the count; an empty one writes 0; each entry stores its
			// waiTurn and trigger event id.
			_JSONObject.AddField("triggerEWTDLCounter", triggerEventWaitTurnList.Count);
			for (i = 0; i < triggerEventWaitTurnList.Count; i++) {
				_JSONObject.AddField("triggerEWTDTurn_" + i, triggerEventWaitTurnList[i].waiTurn);
				_JSONObject.AddField("triggerEWTDId_" + i, triggerEventWaitTurnList[i].triggerEventId);
			}
			
		}
		
		//UIFinderイベント
		if (triggerEventExamineDataList != null) {
			
			_JSONObject.AddField("triggerEEDCounter", triggerEventExamineDataList.Count);
			for (i = 0; i < triggerEventExamineDataList.Count; i++) {
				
				_JSONObject.AddField("triggerEEDId_" + i, triggerEventExamineDataList[i].id);
				_JSONObject.AddField("triggerEEDTEId_" + i, triggerEventExamineDataList[i].triggerEventId);
				_JSONObject.AddField("triggerEEDEC_" + i, triggerEventExamineDataList[i].examineCounter);
				// With a target, triggerEEDFlag_ is 1 and the target's current map chip position
				// is saved instead of the area; without one, no flag key is written and the x, y,
				// w and h area is saved.
				if (triggerEventExamineDataList[i].target != null) {
					_JSONObject.AddField("triggerEEDFlag_" + i, 1);//目標ユニットパターン
					_JSONObject.AddField("triggerEEDTAX_" + i, triggerEventExamineDataList[i].target.getMapChipObject().posX);
					_JSONObject.AddField("triggerEEDTAY_" + i, triggerEventExamineDataList[i].target.getMapChipObject().posY);
				} else {
					_JSONObject.AddField("triggerEEDX_" + i, triggerEventExamineDataList[i].x);
					_JSONObject.AddField("triggerEEDY_" + i, triggerEventExamineDataList[i].y);
					_JSONObject.AddField("triggerEEDW_" + i, triggerEventExamineDataList[i].w);
					_JSONObject.AddField("triggerEEDH_" + i, triggerEventExamineDataList[i].h);
				}
				
			}
			
		}
		
		//TapCallイベント
		if (triggerEventCallDataList != null) {
			
			_JSONObject.AddField("triggerECDCounter", triggerEventCallDataList.Count);
			for (i = 0; i < triggerEventCallDataList.Count; i++) {
				
				_JSONObject.AddField("triggerECDId_" + i, triggerEventCallDataList[i].id);
				_JSONObject.AddField("triggerECDTEId_" + i, triggerEventCallDataList[i].triggerEventId);
				_JSONObject.AddField("triggerECDEC_" + i, triggerEventCallDataList[i].examineCounter);
				// Tap call data makes the same target or area choice as the examine data above,
				// under triggerECD keys.
				if (triggerEventCallDataList[i].target != null) {
					_JSONObject.AddField("triggerECDFlag_" + i, 1);//目標ユニットパターン
					_JSONObject.AddField("triggerECDTAX_" + i, triggerEventCallDataList[i].target.getMapChipObject().posX);
					_JSONObject.AddField("triggerECDTAY_" + i, triggerEventCallDataList[i].target.getMapChipObject().posY);
				} else {
					_JSONObject.AddField("triggerECDX_" + i, triggerEventCallDataList[i].x);
					_JSONObject.AddField("triggerECDY_" + i, triggerEventCallDataList[i].y);
					_JSONObject.AddField("triggerECDW_" + i, triggerEventCallDataList[i].w);
					_JSONObject.AddField("triggerECDH_" + i, triggerEventCallDataList[i].h);
				}
				
			}
			
		}
		
		//テンポラリアイテムデータの保存
		List<ItemData> tempItemList = UserLegionData.Get().getTempItemList();
		_JSONObject.AddField("tempItemListC", tempItemList.Count);
		int skillIndex;
		for (i = 0; i < tempItemList.Count; i++){
			_JSONObject.AddField("tempItemListType_" + i, tempItemList[i].type);
			_JSONObject.AddField("tempItemListId_" + i, tempItemList[i].id);
			_JSONObject.AddField("tempItemListNumber_" + i, tempItemList[i].number);
			
			// A null skill list counts as 0 skills, so the No key is always written for each item.
			int skillCount = 0;
			if (tempItemList[i].addSkillList != null) {
				skillCount = tempItemList[i].addSkillList.Count;
			}
			
			// Skill keys embed the item index before the skill index, so item 2, skill 0 uses
			// tempItemListSk2_Id0 and tempItemListSk2_no0.
			_JSONObject.AddField("tempItemListSk" + i + "No", skillCount);
			if (0 < skillCount){
				for (skillIndex = 0; skillIndex < skillCount; skillIndex++) {
					_JSONObject.AddField("tempItemListSk" + i + "_Id" + skillIndex, tempItemList[i].addSkillList[skillIndex].id);
					_JSONObject.AddField("tempItemListSk" + i + "_no" + skillIndex, tempItemList[i].addSkillList[skillIndex].param.Count);
					for (int paramIndex = 0; paramIndex < tempItemList[i].addSkillList[skillIndex].param.Count; paramIndex++) {
						// Zero parameters are not written: item 2, skill 0 with params 5, 0, 3
						// writes tempItemListSk2_no0 = 3, tempItemListSk2_p0_0 = 5 and
						// tempItemListSk2_p0_2 = 3, and the missing p0_1 stands for 0.
						if (tempItemList[i].addSkillList[skillIndex].param[paramIndex] != 0){
							_JSONObject.AddField("tempItemListSk" + i + "_p" + skillIndex + "_" + paramIndex, tempItemList[i].addSkillList[skillIndex].param[paramIndex]);
						}
					}
				}
			}
		}
		
		//テンポラリアイテムログフィールドデータの保存
		_JSONObject.AddField("getItem", UserLegionData.Get().logSaveGetItemJson());
		_JSONObject.AddField("delItem", UserLegionData.Get().logSaveDeleteItemJson());
		
		//ランキングステージ解放カウンター
		if (rankingStageGroupUnitId != null && 0 < rankingStageGroupUnitId.Count){
			_JSONObject.AddField("rankingSGUIC", rankingStageGroupUnitId.Count);
			int itr = 0;
			foreach (int key in rankingStageGroupUnitId.Keys) {
				_JSONObject.AddField("rankingSGUIK_" + itr, key);
				_JSONObject.AddField("rankingSGUIV_" + itr, rankingStageGroupUnitId[key]);
				itr++;
			}
		}
		
		//AB登録情報の保存
		if (unLoadAssetBundleClassId != null) {
			// unLoadAssetBundleCharaId is read with the same index as unLoadAssetBundleClassId, so
			// it must hold at least as many entries.
			_JSONObject.AddField("unLoadABC", unLoadAssetBundleClassId.Count);
			for (i = 0; i < unLoadAssetBundleClassId.Count; i++) {
				_JSONObject.AddField("unLoadAB1_" + i, unLoadAssetBundleClassId[i]);
				_JSONObject.AddField("unLoadAB2_" + i, unLoadAssetBundleCharaId[i]);
			}
		}
		
		
		//戦闘画面に入る前のみの保存
		_JSONObject.AddField("interruptTypeFlag", _type);
		if (_type == INTERRUPT_TYPE_BATTLE) {
			
			//状態に応じてキー保存
			if (firstAttackFlag){_JSONObject.AddField("firstAttackFlag", firstAttackFlag);}
			_JSONObject.AddField("damageAttackAll", damageAttackAll);
			_JSONObject.AddField("damageDefenseAll", damageDefenseAll);
			_JSONObject.AddField("drainA", drainAttack);
			_JSONObject.AddField("drainD", drainDefense);
			_JSONObject.AddField("shortDrawAttack", shortDrawAttack);
			_JSONObject.AddField("shortDrawDefense", shortDrawDefense);
        
			//戦闘関連は感覚的過ぎて、もう書くメソッドを書いて殴る
			_JSONObject.AddField("battleData", battleManager.getInterruptData());
			
		}
		
		// The whole object is printed to one string and replaces any earlier StageInterruptData
		// value.
		UnityEngine.PlayerPrefs.SetString("StageInterruptData", _JSONObject.print());
        // PlayerPrefs.Save writes to disk now; without _saveFlag the values stay in memory until
        // Unity writes PlayerPrefs itself, such as on a normal quit.
        if (_saveFlag){
		    UnityEngine.PlayerPrefs.Save();
        }
	}
}
