using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス: 開始とステージの読み込み
/// </summary>
public partial class GameManager : MonoBehaviour
{
	// The entry and exit branches of setState name these phases by number (setState( 3 ) in the
	// event script opens the sortie preparation), so each name stands for the phase of that
	// number in the table.
	const int STATE_MAP_VIEW_START = STATE_INIT;
	const int STATE_NEXT_SCENE_INIT = STATE_LOAD_STAGE_DATA;
	const int STATE_SORTIE_PREPARE_START = STATE_SORTIE_UNIT_SELECT;
	const int STATE_TURN_START_REBORN = STATE_REBORN_ENEMY;
	const int STATE_WIN_CONDITION_CLEAR_CHECK = STATE_TURN_END_2;
	const int STATE_TRIGGER_EVENT_END = STATE_TURN_END_3;
	const int STATE_MAP_VIEW_END = 173;

	// マップオブジェクトの家
	const int MAP_OBJECT_TYPE_HOUSE = 2;

	/// <summary>
	/// Links the scene's objects to GlobalData, makes the lists that every setState reads, and
	/// starts loading the stage that GlobalData names.
	/// </summary>
	private void Start()
	{
		GlobalData.Get().fade = fade;
		if(uiPanel != null)
		{
			GlobalData.Get().uiPanel = uiPanel;
		}
		if(soundManager == null)
		{
			soundManager = GlobalData.Get().soundManager;
		}
		gameModeType = GlobalData.Get().gameModeType;
		tutorialList = new List<TutorialReservData>();
		backState = new List<int>();
		apRecoveryItemCounter = new EntangledInt();
		continueStageCounter = 1;
		// The option and turn end buttons are the caller's to take; the command buttons tell their
		// window first, then GameManager.
		MyEventListener.Get(uiActWindow.transform.Find("button_option").gameObject).onUp = onButtonOption;
		MyEventListener.Get(uiActiveBattleWindow.transform.Find("button_wait").gameObject).onUp = onButtonTurnEnd;
		MyEventListener.Get(uiOptionWindow.transform.Find("button_interrupt").gameObject).onUp += onButtonInterrupt;
		foreach(MyEventListener tmpListener in uiUnitCommandWindow.GetComponentsInChildren<MyEventListener>(true))
		{
			tmpListener.onUp += onUnitCommand;
		}
		setTurnListener();
		MyEventListener.Get(uiWeaponChangeWindow.transform.Find("button_ok").gameObject).onUp += onCounterSelect;
		MyEventListener.Get(uiWeaponChangeWindow.transform.Find("button_cancel").gameObject).onUp += onCounterSelect;
		foreach(MyEventListener tmpListener in uiPersuasionWindow.GetComponentsInChildren<MyEventListener>(true))
		{
			tmpListener.onUp += onPersuasionButton;
		}
		setState(STATE_NEXT_SCENE_INIT);
	}

	/// <summary>
	/// Empties what the previous stage left: units, map, events, conditions and counters.
	/// </summary>
	private void nextStageInit()
	{
		// A linked stage keeps the living sortie units, off the map until its sortie places them
		// again; the rest of the old stage goes.
		List<UnitObject> tmpKeepList = new List<UnitObject>();
		if(unitList != null)
		{
			for(int i = 0;i < unitList.Count;i++)
			{
				if(unitList[i].growFlag == true && unitList[i].checkDead() == false)
				{
					mapEventSkipDeadUnit(unitList[i]);
					unitList[i].setNowMapChip(null);
					unitList[i].gameObject.SetActive(false);
					tmpKeepList.Add(unitList[i]);
				}
				else
				{
					mapEventSkipDeadUnit(unitList[i]);
					unitList[i].destroyAll();
				}
			}
			for(int i = 0;i < mapObjectList.Count;i++)
			{
				mapObjectList[i].delete();
			}
			for(int i = mapLayerPanel[MAP_LAYER_1].transform.childCount - 1;0 <= i;i--)
			{
				Destroy(mapLayerPanel[MAP_LAYER_1].transform.GetChild(i).gameObject);
			}
			for(int i = mapLayerPanel[MAP_LAYER_TOUCH].transform.childCount - 1;0 <= i;i--)
			{
				Destroy(mapLayerPanel[MAP_LAYER_TOUCH].transform.GetChild(i).gameObject);
			}
		}
		unitList = tmpKeepList;
		deadUnitList = new List<UnitObject>();
		loadUnitList = new Dictionary<string, UnitObject>();
		mapObjectList = new List<MapObject>();
		trapObjectList = new List<TrapObject>();
		eventMapChipList = new List<MapChipObject>();
		eventMapChipDataList = new List<EventMapChipData>();
		changeItemTargetList = new List<UnitObject>();
		advEventDataList = new List<AdvEventData>();
		finishAdvIdList = new List<int>();
		subRoutineExecBackIndexList = new Dictionary<int, int>();
		triggerEventWaitTurnList = new List<TriggerEventWaitTurn>();
		triggerEventExamineDataList = new List<TriggerEventExamineData>();
		triggerEventCallDataList = new List<TriggerEventExamineData>();
		allyUnitInitPosList = new List<AllyUnitInitPos>();
		rebornEnemyList = new List<RebornEnemyData>();
		actionBeforEffectList = new List<ActionBeforEffect>();
		aiWaitReleaseAreaData = new List<AiWaitReleaseAreaData>();
		mapChipDamageDataList = new List<mapChipDamageData>();
		mapWarpAreaList = new List<mapWarpArea>();
		mapChipAddHistoryDataList = new List<MapChipAddHistoryData>();
		triggerEventList = new Dictionary<int, List<int>>();
		triggerEventDropItemList = new Dictionary<int, int>();
		mapWarpCounterTriggerDataList = new List<mapWarpCounterTriggerData>();
		triggerEventFlagList = new List<int>();
		rankingStageGroupUnitId = new Dictionary<int, int>();
		backState.Clear();
		uniqueTitleMessageSetId = -1;
		uniqueLoseCharaSetId = -1;
		uniqueLoseNameSetId = -1;
		uniqueLoseMessageSetId = -1;
		gameOverSayId = -1;
		mapEventTokenIndex = 0;
		mapEventWaitState = -1;
		mapEventFinishState = -1;
		subRoutineFinishState = -1;
		mapEventSkipFlag = false;
		sortieOverFlag = false;
		stageClearFlag = 0 < GlobalData.Get().quest_select_section_clear_flag;
		turn = 0;
		clearTurn = 0;
		activeIndex = 0;
		actionUnit = null;
	}

	/// <summary>
	/// Builds the map of the loaded stage: a chip a cell on the touch layer (its pictures on the
	/// first layer), the stage's map objects, the scroll limits, and the treasure tables.
	/// </summary>
	private void stageDataInit()
	{
		MapData mapData = MapData.Get();
		GlobalData.Get().mapChipNumber_w = mapData.mapChipNumber_w;
		GlobalData.Get().mapChipNumber_h = mapData.mapChipNumber_h;
		GlobalData.Get().mapMovePossible_x = 0;
		GlobalData.Get().mapMovePossible_y = 0;
		GlobalData.Get().mapMovePossible_w = mapData.mapChipNumber_w;
		GlobalData.Get().mapMovePossible_h = mapData.mapChipNumber_h;
		GlobalData.Get().cameraMoveArea_x = 0;
		GlobalData.Get().cameraMoveArea_y = 0;
		GlobalData.Get().cameraMoveArea_w = 0;
		GlobalData.Get().cameraMoveArea_h = 0;

		map = new List<List<MapChipObject>>();
		for(int x = 0;x < mapData.mapChipNumber_w;x++)
		{
			map.Add(new List<MapChipObject>());
			for(int y = 0;y < mapData.mapChipNumber_h;y++)
			{
				MapChipObject tmpMapChip = MapChipObject.CreateObject(mapLayerPanel[MAP_LAYER_TOUCH], mapLayerPanel[MAP_LAYER_1], x, y, mapData.mapChipId[x][y]);
				// Every touch on the map arrives on a chip: units and map objects open their own
				// chip's collider.
				MyEventListener.Get(tmpMapChip.gameObject).onUp = onTouchMapChip;
				map[x].Add(tmpMapChip);
			}
		}

		// Each chip knows its neighbours for the route search.
		for(int x = 0;x < map.Count;x++)
		{
			for(int y = 0;y < map[x].Count;y++)
			{
				map[x][y].createRouteObject(map);
			}
		}

		treasureManager = new TreasureManager();
		for(int i = 0;i < stageData.mapObjectData.Count;i++)
		{
			StageData.MapObjectSetData tmpData = stageData.mapObjectData[i];
			MapChipObject tmpMapChip = map[tmpData.x][tmpData.y];
			MapObject tmpMapObject = MapObject.CreateObject(mapLayerPanel[MAP_LAYER_UNIT], tmpData.typeId, tmpMapChip.x, tmpMapChip.y, map);
			tmpMapObject.setMapChipObject(tmpMapChip);
			tmpMapObject.setMapObject();
			tmpMapObject.setMapObjectId(tmpData.mapObjectId);
			// A chest holds the treasure lotted from its table as it is set.
			tmpMapObject.treasureId = treasureManager.lotItem(tmpData.treasureLotId);
			tmpMapObject.chestType = tmpData.chestType;
			tmpMapChip.setTreasureId(tmpMapObject.treasureId);
			tmpMapChip.setChestType(tmpData.chestType);
			mapObjectList.Add(tmpMapObject);
		}

		setMapChipAreaOutSprite();
		setMapXY(0, 0);
		if(soundManager != null)
		{
			soundManager.playBgmField(stageData.bgmId, true);
		}
	}

	/// <summary>
	/// The stage's pictures load through Resources by name, so the load is done on the next
	/// frame.
	/// </summary>
	private IEnumerator LoadAssetBundleBattleField()
	{
		yield return null;
		assetbundleLoadFlg = true;
	}

	private IEnumerator LoadAssetBundleMapAllyUnit()
	{
		yield return null;
		assetbundleLoadFlg = true;
	}

	private IEnumerator LoadAssetBundleBattleAllyUnit()
	{
		yield return null;
		assetbundleLoadFlg = true;
	}

	private IEnumerator LoadAssetBundleRewardItem()
	{
		yield return null;
		// STATE_STAGE_CLEAR_REWARD_LOAD waits on this flag.
		searchUnitRouteFlg = true;
	}

	/// <summary>
	/// Makes ahead, hidden, the units that the script's unit tokens (token 20) will
	/// put on the map, keyed "M" and the token's index as the token looks them up.
	/// </summary>
	private void LoadMapUnitObject()
	{
		for(int i = 0;i < stageData.mapEventData.Count;i++)
		{
			List<int> tmpToken = stageData.mapEventData[i];
			if(tmpToken[0] == 20)
			{
				UnitData tmpUnitData = new UnitData();
				tmpUnitData.createUnitData(tmpToken[3]);
				UnitObject tmpUnit = UnitObject.CreateObject(mapLayerPanel[MAP_LAYER_UNIT], tmpUnitData, UnitObject.ATTRIBUTE_ENEMY, map[tmpToken[1]][tmpToken[2]], map, 1);
				tmpUnit.deleteUnitObject();
				tmpUnit.gameObject.SetActive(false);
				loadUnitList.Add("M" + i, tmpUnit);
			}
		}
	}

	/// <summary>
	/// Puts the stage's unit _stageUnitId (its "unit" row: unit, level, AI, drop, hand items) on
	/// the map at (_x, _y).
	/// </summary>
	private UnitObject createStageDataUnitObject(int _stageUnitId, int _x, int _y)
	{
		StageData.UnitSetData tmpSet = stageData.unitData[_stageUnitId];
		UnitData tmpUnitData = new UnitData();
		tmpUnitData.createUnitData(tmpSet.unitId);
		tmpUnitData.level = tmpSet.level;
		tmpUnitData.enemyAiId = tmpSet.aiId;
		tmpUnitData.dropItemParcent = tmpSet.dropItemParcent;
		tmpUnitData.dropItemTreasureId = tmpSet.dropItemTreasureId;
		tmpUnitData.setSortieType(2);
		for(int i = 0;i < tmpSet.items.Count;i++)
		{
			tmpUnitData.equipItem.Add(ItemData.CreateData(tmpSet.items[i][0], tmpSet.items[i][1], tmpSet.items[i][2], null));
		}
		UnitObject tmpUnit = UnitObject.CreateObject(mapLayerPanel[MAP_LAYER_UNIT], tmpUnitData, UnitObject.ATTRIBUTE_ENEMY, map[_x][_y], map, 1);
		tmpUnit.autoFlag = true;
		// What defeating it is worth: one action's experience at its level.
		tmpUnit.payExp = ExpTableMasterData.Instance.getHealExpTable(tmpSet.level);
		tmpUnit.readStageDataAi(tmpSet.aiId);
		tmpUnit.updateAttackRange();
		tmpUnit.setUiActiveBattleIcon(uiActiveBattleWindow.createIcon(tmpUnit, 0));
		setHouseObject(tmpUnit);
		return tmpUnit;
	}

	/// <summary>
	/// The unit token's form of createStageDataUnitObject: the same unit, still hidden until its
	/// set effect plays.
	/// </summary>
	private UnitObject loadStageDataUnitObject(int _stageUnitId, int _x, int _y)
	{
		UnitObject tmpUnit = createStageDataUnitObject(_stageUnitId, _x, _y);
		if(mapEventSkipFlag == true)
		{
			tmpUnit.gameObject.SetActive(true);
		}
		return tmpUnit;
	}

	/// <summary>
	/// Places the user's sortie units that aren't on the map yet on the free chips of the ally
	/// start areas, in order. A user who chose none sends the first units up to the sortie limit.
	/// </summary>
	private void unitMapAutoSet()
	{
		List<UnitData> tmpSortieList = new List<UnitData>();
		List<UnitData> tmpUserUnitList = UserLegionData.Get().getUnitList();
		for(int i = 0;i < tmpUserUnitList.Count;i++)
		{
			if(tmpUserUnitList[i].sortieFlag == true)
			{
				tmpSortieList.Add(tmpUserUnitList[i]);
			}
		}
		for(int i = 0;tmpSortieList.Count == 0 && i < tmpUserUnitList.Count && i < sortieNumberMax;i++)
		{
			tmpUserUnitList[i].sortieFlag = true;
			tmpSortieList.Add(tmpUserUnitList[i]);
		}

		// The user's units that left the sortie come off the map (the script's own units, with a
		// map unit id, stay).
		for(int i = unitList.Count - 1;0 <= i;i--)
		{
			if(unitList[i].growFlag == true && unitList[i].getMapUnitId() < 0 && tmpSortieList.Contains(unitList[i].getUnitData()) == false)
			{
				unitList[i].destroyAll();
				unitList.RemoveAt(i);
			}
		}

		for(int i = 0;i < tmpSortieList.Count;i++)
		{
			bool tmpOnMapFlag = false;
			for(int j = 0;j < unitList.Count;j++)
			{
				if(unitList[j].getUnitData() == tmpSortieList[i])
				{
					tmpOnMapFlag = true;
				}
			}
			if(tmpOnMapFlag == true)
			{
				continue;
			}
			MapChipObject tmpMapChip = getAllyInitSpace();
			if(tmpMapChip == null)
			{
				break;
			}
			tmpSortieList[i].setSortieType(1);
			UnitObject tmpUnit = UnitObject.CreateObject(mapLayerPanel[MAP_LAYER_UNIT], tmpSortieList[i], UnitObject.ATTRIBUTE_ALLY, tmpMapChip, map, 1);
			tmpUnit.growFlag = true;
			tmpUnit.fellowFlag = true;
			tmpUnit.autoFlag = false;
			tmpUnit.updateAttackRange();
			unitList.Add(tmpUnit);
		}
	}

	/// <summary>
	/// The first chip of the ally start areas that a unit may stand on and nobody holds.
	/// </summary>
	private MapChipObject getAllyInitSpace()
	{
		for(int i = 0;i < allyUnitInitPosList.Count;i++)
		{
			AllyUnitInitPos tmpPos = allyUnitInitPosList[i];
			for(int y = tmpPos.y;y < tmpPos.y + tmpPos.h;y++)
			{
				for(int x = tmpPos.x;x < tmpPos.x + tmpPos.w;x++)
				{
					if(map[x][y].getUnitObject() == null && map[x][y].checkMoveCost(DefineData.MOVE_TYPE_NORMAL))
					{
						return map[x][y];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Lights the ally start areas: the chips where placement may move a unit.
	/// </summary>
	private void setMapUnitArea()
	{
		for(int i = 0;i < allyUnitInitPosList.Count;i++)
		{
			AllyUnitInitPos tmpPos = allyUnitInitPosList[i];
			for(int y = tmpPos.y;y < tmpPos.y + tmpPos.h;y++)
			{
				for(int x = tmpPos.x;x < tmpPos.x + tmpPos.w;x++)
				{
					if(map[x][y].checkMoveCost(DefineData.MOVE_TYPE_NORMAL))
					{
						map[x][y].setActiveFlash(0, 0f);
						map[x][y].setActiveCollider(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// The placed sortie units join the battle: they show, get their HP gauge and their icon in
	/// the action order.
	/// </summary>
	private void unitAllyInit()
	{
		for(int i = 0;i < unitList.Count;i++)
		{
			if(unitList[i].growFlag == true && unitList[i].getUiActiveBattleIcon() == null)
			{
				unitList[i].gameObject.SetActive(true);
				unitList[i].setHpGaugeDraw(true);
				unitList[i].setDirectionDefault();
				unitList[i].setUiActiveBattleIcon(uiActiveBattleWindow.createIcon(unitList[i], 0));
			}
		}
		updataUnitSkillParam(true);
		uiActiveBattleWindow.setIconState();
	}

	/// <summary>
	/// Drops the pictures of a class and character: the ones that Resources holds and nothing
	/// uses any more are let go.
	/// </summary>
	private void unloadAssetBundleUnit(int _classId, int _charaId)
	{
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// A unit standing in a house belongs to it (家チェック).
	/// </summary>
	private void setHouseObject(UnitObject _unit)
	{
		MapObject tmpMapObject = _unit.getNowMapChip().getMapObject();
		if(tmpMapObject != null && tmpMapObject.getTypeId() == MAP_OBJECT_TYPE_HOUSE)
		{
			_unit.mapObject = tmpMapObject;
		}
	}

	private void setHouseObject(MapObject _mapObject)
	{
		UnitObject tmpUnit = _mapObject.getMapChipObject().getUnitObject();
		if(tmpUnit != null && _mapObject.getTypeId() == MAP_OBJECT_TYPE_HOUSE)
		{
			tmpUnit.mapObject = _mapObject;
		}
	}
}
