using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス: 勝敗条件、イベントの登録と実行、AIの解除、ユニットとマップの検索
/// </summary>
public partial class GameManager : MonoBehaviour
{
	//======================================================================
	//	勝敗条件
	//======================================================================
	/// <summary>
	/// Forgets the stage's win and lose conditions before the script sets them again.
	/// </summary>
	private void clearWinLoseCondition()
	{
		winConditionsTarget = null;
		winConditionsArrive = null;
		loseConditionsTarget = null;
		loseConditionsTargetUnitId = null;
		loseConditionsArrive = null;
		winConditionText = null;
		loseConditionText = null;
		winConditionItemId = new List<int>();
		winConditionItemCounter = new List<int>();
		winConditionItemMax = new List<int>();
		winConditionsTurn = -1;
		loseConditionsTurn = -1;
		loseConditionsCourseTurn = -1;
		winConditionStep = false;
		winStepFlag = false;
		winStepTargetUnitMapId = -1;
		winConditionTalkTargetMapUnitId = -1;
		winConditionTalkUnitId = -1;
		winConditionTalkFlag = false;
		winConditionEnemyAllDeadFlag = false;
		winConditionTrigger = false;
		loseConditionOneDeadFlag = false;
	}

	/// <summary>
	/// No enemy is left standing (objects and units without an HP gauge don't count).
	/// </summary>
	private bool checkEnemyAnnihilation()
	{
		for(int i = 0;i < unitList.Count;i++)
		{
			if(unitList[i].checkDead() == false &&
				unitList[i].attribute == UnitObject.ATTRIBUTE_ENEMY &&
				unitList[i].checkObject() == false &&
				unitList[i].checkDrawHpBar() == true)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// One of the stage's win conditions is met: every target down, a unit on a win area, the
	/// talk held, every item gathered, the step reached, or (with no other condition, or the
	/// all-dead one) every enemy down. Turn limits are counted at the turn end.
	/// </summary>
	private bool checkWinCondition()
	{
		bool tmpConditionFlag = false;
		if(winConditionsTarget != null && 0 < winConditionsTarget.Count)
		{
			tmpConditionFlag = true;
			bool tmpAllDeadFlag = true;
			for(int i = 0;i < winConditionsTarget.Count;i++)
			{
				if(getUnitObjectTargetMapUnitId(winConditionsTarget[i]) != null)
				{
					tmpAllDeadFlag = false;
				}
			}
			if(tmpAllDeadFlag == true)
			{
				return true;
			}
		}
		if(winConditionsArrive != null && 0 < winConditionsArrive.Count)
		{
			tmpConditionFlag = true;
			if(checkArriveArea(winConditionsArrive, 999, UnitObject.ATTRIBUTE_ALLY) == true)
			{
				return true;
			}
		}
		if(0 <= winConditionTalkTargetMapUnitId)
		{
			tmpConditionFlag = true;
			if(winConditionTalkFlag == true)
			{
				return true;
			}
		}
		if(0 < winConditionItemId.Count)
		{
			tmpConditionFlag = true;
			bool tmpAllItemFlag = true;
			for(int i = 0;i < winConditionItemId.Count;i++)
			{
				if(winConditionItemCounter[i] < winConditionItemMax[i])
				{
					tmpAllItemFlag = false;
				}
			}
			if(tmpAllItemFlag == true)
			{
				return true;
			}
		}
		if(winConditionStep == true)
		{
			tmpConditionFlag = true;
			if(winStepFlag == true)
			{
				return true;
			}
		}
		if(winConditionTrigger == true || 0 <= winConditionsTurn)
		{
			tmpConditionFlag = true;
		}
		if(tmpConditionFlag == false || winConditionEnemyAllDeadFlag == true)
		{
			return checkEnemyAnnihilation();
		}
		return false;
	}

	/// <summary>
	/// One of the stage's lose conditions is met: a unit that must live is down (no HP left, even
	/// while it waits to be revived), an enemy on a lose area, one ally down (when the stage says
	/// so), or no ally left standing.
	/// </summary>
	private bool checkLoseCondition()
	{
		if(loseConditionsTarget != null)
		{
			for(int i = 0;i < loseConditionsTarget.Count;i++)
			{
				UnitObject tmpUnit = getMapUnitIdObject(loseConditionsTarget[i]);
				if(tmpUnit != null && tmpUnit.getParamHpNow() <= 0)
				{
					return true;
				}
			}
		}
		if(loseConditionsTargetUnitId != null)
		{
			for(int i = 0;i < unitList.Count;i++)
			{
				for(int j = 0;j < loseConditionsTargetUnitId.Count;j++)
				{
					if(unitList[i].getParamHpNow() <= 0 && unitList[i].checkUnitId(loseConditionsTargetUnitId[j]) == true)
					{
						return true;
					}
				}
			}
		}
		if(loseConditionsArrive != null && checkArriveArea(loseConditionsArrive, 1000, UnitObject.ATTRIBUTE_ENEMY) == true)
		{
			return true;
		}
		int tmpAliveNumber = 0;
		for(int i = 0;i < unitList.Count;i++)
		{
			if(unitList[i].growFlag == true)
			{
				if(unitList[i].checkDead() == false && 0 < unitList[i].getParamHpNow() && unitList[i].checkDrawHpBar() == true)
				{
					tmpAliveNumber++;
				}
				else if(loseConditionOneDeadFlag == true)
				{
					return true;
				}
			}
		}
		return sortieOverFlag == true && tmpAliveNumber <= 0;
	}

	/// <summary>
	/// A unit stands in one of the areas: the one its map unit id names, or, for a negative id or
	/// _anyId, any living unit of _attribute.
	/// </summary>
	private bool checkArriveArea(List<ConditionsArriveData> _areaList, int _anyId, int _attribute)
	{
		for(int i = 0;i < _areaList.Count;i++)
		{
			ConditionsArriveData tmpArea = _areaList[i];
			for(int j = 0;j < unitList.Count;j++)
			{
				UnitObject tmpUnit = unitList[j];
				if(tmpUnit.checkDead() == true || tmpUnit.getNowMapChip() == null)
				{
					continue;
				}
				bool tmpTargetFlag = (tmpArea.id < 0 || tmpArea.id == _anyId) ? tmpUnit.attribute == _attribute : tmpUnit.getMapUnitId() == tmpArea.id;
				MapChipObject tmpMapChip = tmpUnit.getNowMapChip();
				if(tmpTargetFlag == true && checkArea(tmpMapChip.posX, tmpMapChip.posY, tmpArea.x, tmpArea.y, tmpArea.w, tmpArea.h) == true)
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool checkArea(int _posX, int _posY, int _x, int _y, int _w, int _h)
	{
		return _x <= _posX && _posX < _x + _w && _y <= _posY && _posY < _y + _h;
	}

	/// <summary>
	/// The item is one the stage asks to gather.
	/// </summary>
	private bool checkWinConditionItem(int _itemType, int _itemId)
	{
		return _itemType == 2 && winConditionItemId.Contains(_itemId);
	}

	//======================================================================
	//	アドベンチャー後のイベント
	//======================================================================
	/// <summary>
	/// After talk scene _advId: 0 a unit joins, 1 a unit leaves, 2 an item, otherwise a trigger
	/// event; _value names the unit, treasure or event.
	/// </summary>
	private void addAdvEventData(int _advId, int _eventType, int _value)
	{
		AdvEventData tmpData = new AdvEventData();
		tmpData.advId = _advId;
		tmpData.eventType = _eventType;
		tmpData.eventValue = _value;
		advEventDataList.Add(tmpData);
	}

	/// <summary>
	/// Takes the next event of talk scene _advId off the list; null when none is left.
	/// </summary>
	private AdvEventData getAdvEventData(int _advId)
	{
		for(int i = 0;i < advEventDataList.Count;i++)
		{
			if(advEventDataList[i].advId == _advId)
			{
				AdvEventData tmpData = advEventDataList[i];
				advEventDataList.RemoveAt(i);
				return tmpData;
			}
		}
		return null;
	}

	/// <summary>
	/// A skipped talk scene counts as seen, and its joins and leaves take effect at once.
	/// </summary>
	private void mapEventSkipAdvAfter(int _advId)
	{
		finishAdvIdList.Add(_advId);
		AdvEventData tmpData = getAdvEventData(_advId);
		while(tmpData != null)
		{
			UnitObject tmpUnit = getUnitObjectTargetMapUnitId(tmpData.eventValue);
			if(tmpData.eventType == 0 && tmpUnit != null)
			{
				tmpUnit.getFellow();
				tmpUnit.getUnitData().setSortieType(1);
			}
			else if(tmpData.eventType == 1 && tmpUnit != null)
			{
				unitList.Remove(tmpUnit);
				mapEventSkipDeadUnit(tmpUnit);
				tmpUnit.gameObject.SetActive(false);
			}
			tmpData = getAdvEventData(_advId);
		}
	}

	/// <summary>
	/// A unit that leaves during a skip comes off the map and the action order at once.
	/// </summary>
	private void mapEventSkipDeadUnit(UnitObject _unit)
	{
		_unit.deleteUnitObject();
		if(_unit.getUiActiveBattleIcon() != null)
		{
			uiActiveBattleWindow.deleteIcon(_unit.getUiActiveBattleIcon());
			_unit.setUiActiveBattleIcon(null);
		}
	}

	//======================================================================
	//	トリガーイベント
	//======================================================================
	private void addTriggerEventWaitTurn(int _turn, int _triggerEventId)
	{
		TriggerEventWaitTurn tmpData = new TriggerEventWaitTurn();
		tmpData.waiTurn = _turn;
		tmpData.triggerEventId = _triggerEventId;
		triggerEventWaitTurnList.Add(tmpData);
	}

	/// <summary>
	/// Takes off the list an event due by turn _turn; null when none is.
	/// </summary>
	private TriggerEventWaitTurn getTriggerEventWaitTurn(int _turn)
	{
		for(int i = 0;i < triggerEventWaitTurnList.Count;i++)
		{
			if(triggerEventWaitTurnList[i].waiTurn <= _turn)
			{
				TriggerEventWaitTurn tmpData = triggerEventWaitTurnList[i];
				triggerEventWaitTurnList.RemoveAt(i);
				return tmpData;
			}
		}
		return null;
	}

	/// <summary>
	/// An area where an ally may examine (調べる) to fire _triggerEventId once; _id names it and
	/// _counter is kept for the interrupt save.
	/// </summary>
	private void addTriggerEventExamine(int _x, int _y, int _w, int _h, int _id, int _counter, int _triggerEventId)
	{
		triggerEventExamineDataList.Add(createTriggerEventArea(null, _x, _y, _w, _h, _id, _counter, _triggerEventId));
	}

	/// <summary>
	/// The same next to a map object (the target form).
	/// </summary>
	private void addTriggerEventExamine(MapObject _mapObject, int _id, int _counter, int _triggerEventId)
	{
		triggerEventExamineDataList.Add(createTriggerEventArea(_mapObject, 0, 0, 0, 0, _id, _counter, _triggerEventId));
	}

	/// <summary>
	/// The call (呼び出し) form of the same.
	/// </summary>
	private void addTriggerEventCall(int _x, int _y, int _w, int _h, int _id, int _counter, int _triggerEventId)
	{
		triggerEventCallDataList.Add(createTriggerEventArea(null, _x, _y, _w, _h, _id, _counter, _triggerEventId));
	}

	private void addTriggerEventCall(MapObject _mapObject, int _id, int _counter, int _triggerEventId)
	{
		triggerEventCallDataList.Add(createTriggerEventArea(_mapObject, 0, 0, 0, 0, _id, _counter, _triggerEventId));
	}

	private TriggerEventExamineData createTriggerEventArea(MapObject _target, int _x, int _y, int _w, int _h, int _id, int _counter, int _triggerEventId)
	{
		TriggerEventExamineData tmpData = new TriggerEventExamineData();
		tmpData.id = _id;
		tmpData.target = _target;
		tmpData.x = _x;
		tmpData.y = _y;
		tmpData.w = _w;
		tmpData.h = _h;
		tmpData.examineCounter = _counter;
		tmpData.triggerEventId = _triggerEventId;
		return tmpData;
	}

	/// <summary>
	/// The event that the acting unit may examine from (_x, _y); -1 when none.
	/// </summary>
	private int getTriggerEventExamine(int _x, int _y)
	{
		return getTriggerEventArea(triggerEventExamineDataList, _x, _y);
	}

	private int getTriggerEventCall(int _x, int _y)
	{
		return getTriggerEventArea(triggerEventCallDataList, _x, _y);
	}

	/// <summary>
	/// The area holds (_x, _y), or the target map object stands next to it.
	/// </summary>
	private int getTriggerEventArea(List<TriggerEventExamineData> _list, int _x, int _y)
	{
		for(int i = 0;i < _list.Count;i++)
		{
			TriggerEventExamineData tmpData = _list[i];
			bool tmpHitFlag = (tmpData.target != null) ?
				Mathf.Abs(tmpData.target.getMapChipObject().posX - _x) + Mathf.Abs(tmpData.target.getMapChipObject().posY - _y) <= 1 :
				checkArea(_x, _y, tmpData.x, tmpData.y, tmpData.w, tmpData.h);
			if(tmpHitFlag == true)
			{
				return tmpData.triggerEventId;
			}
		}
		return -1;
	}

	/// <summary>
	/// Trigger event _triggerEventId, as the stage registered it (triggerEventList), is marked as
	/// fired and its registered token is carried out (runTriggerEvent). Returns true when it needs
	/// frames to finish, and triggerEventId then holds what follows in the chain (none: -1).
	/// </summary>
	private bool exeTriggerEvent(int _triggerEventId)
	{
		List<int> tmpToken;
		triggerEventId = -1;
		if(triggerEventList.TryGetValue(_triggerEventId, out tmpToken) == false)
		{
			return false;
		}
		triggerEventFlagList.Add(_triggerEventId);
		return runTriggerEvent(tmpToken);
	}

	//======================================================================
	//	AI
	//======================================================================
	/// <summary>
	/// Enemies of link _id wait until an ally steps into this area.
	/// </summary>
	private void setAiWaitReleaseArea(int _id, int _x, int _y, int _w, int _h)
	{
		AiWaitReleaseAreaData tmpData = new AiWaitReleaseAreaData();
		tmpData.id = _id;
		tmpData.x = _x;
		tmpData.y = _y;
		tmpData.w = _w;
		tmpData.h = _h;
		aiWaitReleaseAreaData.Add(tmpData);
	}

	/// <summary>
	/// An ally ended its action on (_x, _y): the areas holding it release their enemies.
	/// </summary>
	private void checkAiWaitReleaseArea(int _x, int _y)
	{
		for(int i = aiWaitReleaseAreaData.Count - 1;0 <= i;i--)
		{
			AiWaitReleaseAreaData tmpData = aiWaitReleaseAreaData[i];
			if(checkArea(_x, _y, tmpData.x, tmpData.y, tmpData.w, tmpData.h) == true)
			{
				aiWaitRelease(tmpData.id);
			}
		}
	}

	/// <summary>
	/// The units of link _id stop waiting, and their release areas go.
	/// </summary>
	private void aiWaitRelease(int _id)
	{
		aiLink(_id);
		for(int i = aiWaitReleaseAreaData.Count - 1;0 <= i;i--)
		{
			if(aiWaitReleaseAreaData[i].id == _id)
			{
				aiWaitReleaseAreaData.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Every unit linked by _linkId starts moving (a negative id links nobody).
	/// </summary>
	private void aiLink(int _linkId)
	{
		if(_linkId < 0)
		{
			return;
		}
		for(int i = 0;i < unitList.Count;i++)
		{
			if(unitList[i].aiLinkId == _linkId)
			{
				unitList[i].setAiMoveState(1);
			}
		}
	}

	//======================================================================
	//	検索
	//======================================================================
	/// <summary>
	/// The unit with the map unit id, living or not.
	/// </summary>
	private UnitObject getMapUnitIdObject(int _mapUnitId)
	{
		for(int i = 0;i < unitList.Count;i++)
		{
			if(unitList[i].getMapUnitId() == _mapUnitId)
			{
				return unitList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The living unit with the map unit id.
	/// </summary>
	private UnitObject getUnitObjectTargetMapUnitId(int _mapUnitId)
	{
		for(int i = 0;i < unitList.Count;i++)
		{
			if(unitList[i].getMapUnitId() == _mapUnitId && unitList[i].checkDead() == false)
			{
				return unitList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The living unit of the unit id.
	/// </summary>
	private UnitObject getUnitObjectTargetUnitId(int _unitId)
	{
		for(int i = 0;i < unitList.Count;i++)
		{
			if(unitList[i].checkUnitId(_unitId) == true && unitList[i].checkDead() == false)
			{
				return unitList[i];
			}
		}
		return null;
	}

	private UnitObject getUnitIdObject(int _unitId)
	{
		return getUnitObjectTargetUnitId(_unitId);
	}

	private MapObject getMapObjectMapId(int _mapObjectId)
	{
		for(int i = 0;i < mapObjectList.Count;i++)
		{
			if(mapObjectList[i].mapObjectId == _mapObjectId)
			{
				return mapObjectList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// One stage unit of group _groupId, drawn at random; -1 when the group has none.
	/// </summary>
	private int getStageGroupUnitId(int _groupId)
	{
		List<int> tmpGroup;
		if(stageData.groupData.TryGetValue(_groupId, out tmpGroup) == false || tmpGroup.Count == 0)
		{
			return -1;
		}
		return tmpGroup[GlobalData.Get().getRandom(0, tmpGroup.Count)];
	}

	/// <summary>
	/// A free chip of the area, drawn at random, where a unit may stand; the nearest free chip
	/// when the area is full.
	/// </summary>
	private Vector2 getUnitRandomPosition(int _x, int _y, int _w, int _h)
	{
		List<MapChipObject> tmpList = new List<MapChipObject>();
		for(int x = _x;x < _x + _w;x++)
		{
			for(int y = _y;y < _y + _h;y++)
			{
				if(map[x][y].getUnitObject() == null && map[x][y].checkMoveCost(DefineData.MOVE_TYPE_NORMAL) == true &&
					(map[x][y].getMapObject() == null || map[x][y].getMapObject().checkBlock() == false))
				{
					tmpList.Add(map[x][y]);
				}
			}
		}
		MapChipObject tmpMapChip = (0 < tmpList.Count) ? tmpList[GlobalData.Get().getRandom(0, tmpList.Count)] : serchSpaceMapChip(_x, _y);
		return new Vector2(tmpMapChip.posX, tmpMapChip.posY);
	}

	/// <summary>
	/// A chip of the area drawn at random that holds no trap, unit or map object.
	/// </summary>
	private Vector2 getTrapRandomPosition(int _x, int _y, int _w, int _h)
	{
		List<MapChipObject> tmpList = new List<MapChipObject>();
		for(int x = _x;x < _x + _w;x++)
		{
			for(int y = _y;y < _y + _h;y++)
			{
				if(map[x][y].checkTrap() == false && map[x][y].getUnitObject() == null && map[x][y].getMapObject() == null &&
					map[x][y].checkMoveCost(DefineData.MOVE_TYPE_NORMAL) == true)
				{
					tmpList.Add(map[x][y]);
				}
			}
		}
		if(tmpList.Count == 0)
		{
			return new Vector2(_x, _y);
		}
		MapChipObject tmpMapChip = tmpList[GlobalData.Get().getRandom(0, tmpList.Count)];
		return new Vector2(tmpMapChip.posX, tmpMapChip.posY);
	}

	/// <summary>
	/// The free chip next to _target for the unit: with _routeFlag one its searched route reaches
	/// (the most move left), otherwise the one nearest to it.
	/// </summary>
	private MapChipObject getNearPosition(UnitObject _actionUnit, MapChipObject _target, bool _routeFlag)
	{
		MapChipObject tmpNear = null;
		MapChipObject tmpNow = _actionUnit.getNowMapChip();
		int[] tmpDx = { 1, -1, 0, 0 };
		int[] tmpDy = { 0, 0, 1, -1 };
		for(int i = 0;i < 4;i++)
		{
			int x = _target.posX + tmpDx[i];
			int y = _target.posY + tmpDy[i];
			if(x < GlobalData.Get().mapMovePossible_x || GlobalData.Get().mapMovePossible_w <= x ||
				y < GlobalData.Get().mapMovePossible_y || GlobalData.Get().mapMovePossible_h <= y)
			{
				continue;
			}
			MapChipObject tmpMapChip = map[x][y];
			if(tmpMapChip.getUnitObject() == _actionUnit)
			{
				return tmpMapChip;
			}
			if(tmpMapChip.getUnitObject() != null || tmpMapChip.checkMoveCost(_actionUnit.getParamMoveType()) == false)
			{
				continue;
			}
			if(_routeFlag == true)
			{
				if(tmpMapChip.getRouteObject(0).befor == null)
				{
					continue;
				}
				if(tmpNear == null || tmpNear.getRouteObject(0).movePower < tmpMapChip.getRouteObject(0).movePower)
				{
					tmpNear = tmpMapChip;
				}
			}
			else if(tmpNear == null ||
				Mathf.Abs(tmpMapChip.posX - tmpNow.posX) + Mathf.Abs(tmpMapChip.posY - tmpNow.posY) <
				Mathf.Abs(tmpNear.posX - tmpNow.posX) + Mathf.Abs(tmpNear.posY - tmpNow.posY))
			{
				tmpNear = tmpMapChip;
			}
		}
		return tmpNear;
	}

	/// <summary>
	/// The living units of the other side that the unit's weapons reach from where it stands.
	/// </summary>
	private List<UnitObject> getWeaponRangeUnitList(UnitObject _unit)
	{
		List<UnitObject> tmpList = new List<UnitObject>();
		for(int i = 0;i < unitList.Count;i++)
		{
			UnitObject tmpTarget = unitList[i];
			bool tmpOtherSideFlag = (_unit.attribute == UnitObject.ATTRIBUTE_ENEMY) ?
				(tmpTarget.attribute == UnitObject.ATTRIBUTE_ALLY || tmpTarget.attribute == UnitObject.ATTRIBUTE_FRIEND) :
				tmpTarget.attribute == UnitObject.ATTRIBUTE_ENEMY;
			if(tmpOtherSideFlag == false || tmpTarget.checkDead() == true || tmpTarget.getNowMapChip() == null)
			{
				continue;
			}
			int tmpDistance = MapUtil.getMapChipDistance(_unit, tmpTarget);
			if(_unit.getAttackRangeMin() <= tmpDistance && tmpDistance <= _unit.getAttackRangeMax())
			{
				tmpList.Add(tmpTarget);
			}
		}
		return tmpList;
	}

	/// <summary>
	/// The partner that learns beside the fighters: the living sortie ally of the lowest level.
	/// </summary>
	private UnitObject getExpLearningUnit()
	{
		UnitObject tmpUnit = null;
		for(int i = 0;i < unitList.Count;i++)
		{
			if(unitList[i].growFlag == true && unitList[i].checkDead() == false &&
				(tmpUnit == null || unitList[i].getParamLevel() < tmpUnit.getParamLevel()))
			{
				tmpUnit = unitList[i];
			}
		}
		return tmpUnit;
	}

	/// <summary>
	/// The allies next to the unit that it may exchange items with.
	/// </summary>
	private void changeItemList(UnitObject _unit)
	{
		changeItemTargetList = new List<UnitObject>();
		List<UnitObject> tmpList = _unit.getAdjacentUnitList(UnitObject.ATTRIBUTE_ALLY);
		for(int i = 0;i < tmpList.Count;i++)
		{
			if(tmpList[i].growFlag == true && tmpList[i].checkDead() == false)
			{
				changeItemTargetList.Add(tmpList[i]);
			}
		}
	}

	/// <summary>
	/// The order button shows when another unit may act before this one.
	/// </summary>
	private bool checkorderButoon()
	{
		return orderUnitNext != null;
	}

	/// <summary>
	/// Takes the map object off the map (a trap that snow covers).
	/// </summary>
	private void deleteMapObject(MapObject _mapObject)
	{
		mapObjectList.Remove(_mapObject);
		_mapObject.delete();
	}

	//======================================================================
	//	コンティニュー
	//======================================================================
	/// <summary>
	/// Whether a continue was under way, kept across an interrupt so that it isn't lost.
	/// </summary>
	private void saveResurrectionFlag(bool _flag)
	{
		PlayerPrefs.SetInt("ResurrectionFlag", _flag ? 1 : 0);
		PlayerPrefs.Save();
	}

	private bool loadResurrectionFlag()
	{
		return PlayerPrefs.GetInt("ResurrectionFlag", 0) == 1;
	}
}
