using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス: トリガーイベントの実行、イベントと調べるコマンド、説得
/// </summary>
public partial class GameManager : MonoBehaviour
{
	//======================================================================
	//	トリガーイベント実行
	//======================================================================
	/// <summary>
	/// Carries out the token that the script registered for a trigger event; true when it takes
	/// frames. A unit pop (the trigger form of the unit token: x, y, stage unit, map unit id,
	/// effect) puts the unit on the map and shows it. A trigger that runs script tokens
	/// (STATE_TRIGGER_EVENT, STATE_BACK_STATE: the event row its tokens start at, the id of the
	/// back token that ends them) runs them as a sub-routine through the script's own token code:
	/// the back token returns to the script's place, then the state the token names goes back to
	/// where the trigger fired. Tokens that only register data have nothing to run.
	/// </summary>
	private bool runTriggerEvent(List<int> _at)
	{
		if(_at[0] == STATE_EVENT_UNIT_POP_MOVE)
		{
			popUnitObject = loadStageDataUnitObject(_at[3], _at[1], _at[2]);
			popUnitObject.setAppearWaitFlag(true);
			mapEventNewUnit = true;
			popUnitObject.setState(_at[5] == 2 ? UnitObject.STATE_SET_EFFECT_2 : UnitObject.STATE_SET_EFFECT);
			popUnitObject.setMapUnitId(_at[4]);
			unitList.Add(popUnitObject);
			updataUnitSkillParam(false);
			setState(STATE_EVENT_UNIT_POP_MOVE);
			return true;
		}
		if(_at[0] == STATE_TRIGGER_EVENT || _at[0] == STATE_BACK_STATE)
		{
			subRoutineExecBackIndexList[_at[2]] = mapEventTokenIndex;
			mapEventTokenIndex = _at[1];
			subRoutineFinishState = _at[0];
			setState(STATE_EVENT_MAP);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The command window's event: a talk scene called at this place plays once, as a chip's talk
	/// scene does, then the unit's action ends; without one, the place's call trigger runs.
	/// </summary>
	private void runCommandEvent()
	{
		int tmpAdvId = actionUnit.getNowMapChip().mapChipCallAdvEventId;
		if(tmpAdvId < 0)
		{
			runCommandTrigger(callTriggerEventId);
			return;
		}
		foreach(MapChipObject tmpChip in eventMapChipList)
		{
			if(tmpChip.mapChipCallAdvEventId == tmpAdvId)
			{
				tmpChip.setMapChipCallAdvEventId(-1);
			}
		}
		eventMapChipDataList.RemoveAll(tmpData => tmpData.mapChipCallAdvEventId == tmpAdvId);
		advId = tmpAdvId;
		mapEventFinishState = STATE_UNIT_END;
		setBackState(STATE_UNIT_END);
		setState(STATE_EVENT_ADV_LOAD);
	}

	/// <summary>
	/// The command window's event (call) or examine: the trigger event of the place runs once, as a
	/// chip's trigger does, then the unit's action ends.
	/// </summary>
	private void runCommandTrigger(int _triggerEventId)
	{
		triggerEventExamineDataList.RemoveAll(tmpData => tmpData.triggerEventId == _triggerEventId);
		triggerEventCallDataList.RemoveAll(tmpData => tmpData.triggerEventId == _triggerEventId);
		triggerEventId = _triggerEventId;
		setBackState(STATE_UNIT_END);
		setState(STATE_TRIGGER_EVENT);
	}

	/// <summary>
	/// A touch while the persuader picks one of several persuadable neighbours: a lit one is the
	/// one persuaded, and the persuasion window opens for it.
	/// </summary>
	private void touchPersuasionTarget(UnitObject _unit)
	{
		if(state == STATE_EVENT_PERSUASION_SELECT_TARGET && persuasionUnitList.Contains(_unit))
		{
			persuasionUnit = _unit;
			persuasionData = _unit.getPersuasionEvent(actionUnit.getParamUnitId());
			setState(STATE_EVENT_PERSUASION_WINDOW);
		}
	}

	//======================================================================
	//	説得
	//======================================================================
	/// <summary>
	/// The persuasion window's choice (after its own handler has taken it): persuade pays the
	/// amount through the server first when the persuasion costs one, then the persuasion
	/// starts; stop goes back to the command window.
	/// </summary>
	private void onPersuasionButton(GameObject _go)
	{
		if(state != STATE_EVENT_PERSUASION_WINDOW)
		{
			return;
		}
		if(uiPersuasionWindow.getSelectButton() != 0)
		{
			setState(STATE_COMMAND_ATTACK);
		}
		else if(0 < uiPersuasionWindow.persuationMoney)
		{
			setState(STATE_CONNECT_PERSUATION_GOLD_USE);
		}
		else
		{
			setState(STATE_EVENT_PERSUASION_START);
		}
	}
}
