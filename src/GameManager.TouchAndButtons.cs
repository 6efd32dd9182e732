using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス: タッチとボタン、チュートリアル、ステージの終わり
/// </summary>
public partial class GameManager : MonoBehaviour
{
	//======================================================================
	//	タッチ
	//======================================================================
	/// <summary>
	/// A touch on a map chip. Units and map objects are touched through the chip they stand on,
	/// whose collider they open (setUnitMapChipCollider). What it does depends on the state:
	/// placing the sortie units, or the acting unit's move (to an enemy lit in its attack range: the
	/// attack) and the other units' information.
	/// </summary>
	private void onTouchMapChip(GameObject _go)
	{
		MapChipObject tmpMapChip = _go.GetComponent<MapChipObject>();
		UnitObject tmpUnit = tmpMapChip.getUnitObject();
		if(state == STATE_SORTIE_MAP_SET)
		{
			touchSortieMapSet(tmpMapChip, tmpUnit);
		}
		else if(state == STATE_INPUT_UNIT)
		{
			if(tmpUnit == actionUnit)
			{
				setState(STATE_COMMAND_ATTACK);
			}
			else if(tmpUnit != null && RouteObject.checkEnemy(tmpUnit.attribute, actionUnit.attribute) && tmpMapChip.attackRangeObject.chechAttackRange())
			{
				touchMoveAttack(tmpUnit);
			}
			else if(tmpUnit != null)
			{
				if(unitTouchProtectTime == null)
				{
					selectUnit = tmpUnit;
					setBackState(STATE_INPUT_UNIT);
					setState(STATE_UNIT_INFO);
				}
			}
			else if(tmpMapChip.getRouteObject(0).chechActive() == true)
			{
				if(mapChipMove(actionUnit, tmpMapChip.posX, tmpMapChip.posY) == true)
				{
					setState(STATE_MOVE_UNIT);
				}
			}
		}
		else if(state == STATE_UNIT_INFO)
		{
			// Another touch leaves the information.
			unitTouchProtectTime = WaitTimeObject.startTime(0.3f);
			setState(STATE_UNIT_INFO_BACK);
		}
		else
		{
			touchPersuasionTarget(tmpUnit);
			touchTurn(tmpUnit);
		}
	}

	/// <summary>
	/// A touch on the information of a touched unit opens its details.
	/// </summary>
	private void onTouchUnitInfo(GameObject _go)
	{
		if(state == STATE_UNIT_INFO)
		{
			setState(STATE_UNIT_INFO_DETAIL);
		}
	}

	/// <summary>
	/// Placement: a sortie unit, then a lit chip of the start areas it goes to (an ally there
	/// changes places with it). Another unit shows its information.
	/// </summary>
	private void touchSortieMapSet(MapChipObject _mapChip, UnitObject _unit)
	{
		if(selectMapObject == null)
		{
			if(_unit != null && _unit.growFlag == true)
			{
				selectMapObject = _mapChip;
				_mapChip.setActiveFlash(1, 0f);
			}
			else if(_unit != null)
			{
				selectUnit = _unit;
				setBackState(STATE_SORTIE_MAP_SET);
				setState(STATE_UNIT_INFO);
			}
			return;
		}
		MapChipObject tmpFrom = selectMapObject;
		selectMapObject = null;
		tmpFrom.setActiveFlash(0, 0f);
		if(_mapChip == tmpFrom || _mapChip.getActiveFlashType() < 0 || (_unit != null && _unit.growFlag == false))
		{
			return;
		}
		UnitObject tmpMoveUnit = tmpFrom.getUnitObject();
		tmpMoveUnit.deleteUnitObject();
		if(_unit != null)
		{
			_unit.deleteUnitObject();
			_unit.initMapChip(map, tmpFrom);
		}
		tmpMoveUnit.initMapChip(map, _mapChip);
		setUnitMapChipCollider();
	}

	//======================================================================
	//	ボタン
	//======================================================================
	/// <summary>
	/// The cancel button: placement ends (the sortie preparation comes back), a choice of target
	/// goes back to the command window.
	/// </summary>
	private void onCancelButton(GameObject _go)
	{
		if(GlobalData.Get().soundManager != null)
		{
			GlobalData.Get().soundManager.playSe(SoundManager.SE_CANCEL, 0f, 0f, 1f, 0f, 0);
		}
		if(state == STATE_SORTIE_MAP_SET)
		{
			setState(STATE_SORTIE_PREPARE_START);
		}
		else if(state == STATE_ITEM_CHANGE_SELECT_UNIT || state == STATE_UNIT_ATTACK_SELECT ||
			state == STATE_UNIT_HEAL_SELECT || state == STATE_EVENT_PERSUASION_SELECT_TARGET)
		{
			setState(STATE_COMMAND_ATTACK);
		}
	}

	/// <summary>
	/// A command of the unit's command window (UiUnitCommandWindow, after its own handler has
	/// taken the choice): attack, wait, items, equip, talk, persuasion, heal, treatment, exchange, the chest, the
	/// action order (act, change, back) and the stairs or NEXT lead to their states.
	/// </summary>
	private void onUnitCommand(GameObject _go)
	{
		if(state != STATE_COMMAND_ATTACK && state != STATE_COMMAND_ACTION_ORDER)
		{
			return;
		}
		switch(uiUnitCommandWindow.getSelectButton())
		{
		case 0:
			setState(STATE_UNIT_ATTACK_SELECT);
			break;
		case 1:
			setState(STATE_UNIT_END);
			break;
		case 2:
			setBackState(STATE_COMMAND_ATTACK);
			setState(STATE_ITEM_LIST);
			break;
		case 3:
			setState(STATE_UNIT_EQUIP_WEAPON_INFO);
			break;
		case 5:
			startTalk();
			break;
		case 6:
			setState(1 < persuasionUnitList.Count ? STATE_EVENT_PERSUASION_SELECT_TARGET : STATE_EVENT_PERSUASION_WINDOW);
			break;
		case 7:
			runCommandEvent();
			break;
		case 15:
			runCommandTrigger(examineTriggerEventId);
			break;
		case 8:
		case 9:
			itemResultType = (uiUnitCommandWindow.getSelectButton() == 8) ? DefineData.ITEM_RESULT_USE_HEAL_1 : DefineData.ITEM_RESULT_USE_HEAL_2;
			setState(STATE_UNIT_HEAL_SELECT);
			break;
		case 10:
			setState(STATE_ITEM_CHANGE_SELECT_UNIT);
			break;
		case 11:
			openChestCommand();
			break;
		case 12:
			setState(STATE_COMMAND_ACTION_ORDER);
			break;
		case 13:
		case 14:
			setBackState(STATE_COMMAND_ATTACK);
			setState(STATE_EVENT_DIALOG_STAGE_CONTINUE_1);
			break;
		case 17:
			changeActionOrder();
			setState(STATE_COMMAND_ORDER_CHANGE);
			break;
		case 16:
		case 18:
			setState(STATE_COMMAND_ATTACK);
			break;
		}
	}

	/// <summary>
	/// The turn end button (UiActiveBattleWindow): asks whether the player's side ends its turn.
	/// </summary>
	private void onButtonTurnEnd(GameObject _go)
	{
		if(state == STATE_INPUT_UNIT)
		{
			setState(STATE_DIALOG_TURN_END);
		}
	}

	/// <summary>
	/// The option button (UiActWindow): the stage pauses while the player's unit waits for input
	/// (its move or its command) and comes back there.
	/// </summary>
	private void onButtonOption(GameObject _go)
	{
		if(state == STATE_INPUT_UNIT || state == STATE_COMMAND_ATTACK)
		{
			setBackState(state);
			setState(STATE_OPTION);
		}
	}

	/// <summary>
	/// Interrupt: the stage is saved (saveInterruptData) and, once the player has read that, the
	/// game goes back to the title.
	/// </summary>
	public void onButtonOptionInterrupt()
	{
		if(state != STATE_MESSAGE_INTERRUPT)
		{
			saveInterruptData(INTERRUPT_TYPE_NORMAL, true);
			setState(STATE_MESSAGE_INTERRUPT);
		}
		else
		{
			nextSceneName = "SceneTitle";
			setState(STATE_WAIT_SCENE_OUT);
		}
	}

	//======================================================================
	//	チュートリアル
	//======================================================================
	/// <summary>
	/// Tutorial _tutorialId opens at state _tutorialState, or now when that is 0 or the present
	/// state. True when it opened now.
	/// </summary>
	private bool setTutorial(int _tutorialId, int _tutorialState)
	{
		if(_tutorialState <= 0 || _tutorialState == state)
		{
			openTutorial(GlobalData.Get().selectStageDataId + "-" + _tutorialId);
			return true;
		}
		TutorialReservData tmpData = new TutorialReservData();
		tmpData.tutorialId = _tutorialId;
		tmpData.tutorialState = _tutorialState;
		tutorialList.Add(tmpData);
		return false;
	}

	/// <summary>
	/// Opens the tutorial; Update waits until it is closed.
	/// </summary>
	private void openTutorial(string _key)
	{
		tutorialWindow = TutorialWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, _key);
	}

	//======================================================================
	//	ステージの終わり
	//======================================================================
	/// <summary>
	/// The stage's end: a linked stage goes on to the next one; a cleared stage sends the clear
	/// and gives its rewards; otherwise the scene ends.
	/// </summary>
	private void stageFinish(int _clearState)
	{
		if(continueStageNextStageId != null)
		{
			GlobalData.Get().selectStageDataId = continueStageNextStageId;
			continueStageNextStageId = null;
			continueStageCounter++;
			rankingClearStageCounter++;
			setState(STATE_NEXT_SCENE_INIT);
		}
		else if(_clearState == 1)
		{
			setState(STATE_CONNECT_STAGE_CLEAR);
		}
		else
		{
			endScene();
		}
	}

	/// <summary>
	/// Leaves for the quest select the stage was chosen from; the interrupt save is no longer
	/// needed.
	/// </summary>
	private void endScene()
	{
		UserSystemData.Get().deleteInterruptStageData();
		if(GlobalData.Get().selectQuestTypeId != 1)
		{
			nextSceneName = "SceneQuestSelect";
		}
		else
		{
			nextSceneName = "SceneSubQuestSelect";
		}
		setState(STATE_WAIT_SCENE_OUT);
	}

	/// <summary>
	/// After the game over: the failure is sent as the stage's result (failed, left), then the
	/// scene ends through the clear states.
	/// </summary>
	private void gameOver()
	{
		GlobalData.Get().selectStageClearFlag = 3;
		setState(STATE_CONNECT_STAGE_CLEAR);
	}

	/// <summary>
	/// The names and levels of the two fighters on the battle window.
	/// </summary>
	private void createBattleWindowText()
	{
		UnitObject tmpAlly = (attackUnit.attribute == UnitObject.ATTRIBUTE_ENEMY) ? defenseUnit : attackUnit;
		UnitObject tmpEnemy = (tmpAlly == attackUnit) ? defenseUnit : attackUnit;
		float tmpY = BATTLE_WINDOW_OPEN_HEIGHT / 2f - 30f;
		battleAllyUnitName = createBattleWindowLabel("battle_ally_name", tmpAlly.getParamName(), 160f, tmpY);
		battleAllyUnitLevel = createBattleWindowLabel("battle_ally_level", "Lv" + tmpAlly.getParamLevel(), 160f, tmpY - 30f);
		battleEnemyUnitName = createBattleWindowLabel("battle_enemy_name", tmpEnemy.getParamName(), -160f, tmpY);
		battleEnemyUnitLevel = createBattleWindowLabel("battle_enemy_level", "Lv" + tmpEnemy.getParamLevel(), -160f, tmpY - 30f);
	}

	private NGUILabel createBattleWindowLabel(string _name, string _text, float _x, float _y)
	{
		GameObject tmpObject = new GameObject(_name);
		tmpObject.transform.SetParent(battleWindow.transform, false);
		Util.set_xy(tmpObject, _x, _y);
		NGUILabel tmpLabel = tmpObject.AddComponent<NGUILabel>();
		tmpLabel.text = _text;
		return tmpLabel;
	}
}
