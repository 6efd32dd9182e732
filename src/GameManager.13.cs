using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス: トリガーイベントの実行
/// </summary>
public partial class GameManager : MonoBehaviour
{
	//======================================================================
	//	トリガーイベント実行
	//======================================================================
	/// <summary>
	/// Carries out the token that the script registered for a trigger event. A unit pop (the
	/// trigger form of the unit token: x, y, stage unit, map unit id, effect) puts the unit on the
	/// map and shows it, which takes frames (true). Tokens that only register data (conditions
	/// and the like) have nothing to run.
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
