using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス: プレイヤーのターン（攻撃・回復の相手と武器、アイテム、宝箱と扉、移動の取り消し）
/// </summary>
public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// The weapon, cane and hand item windows tell their own handler first, then GameManager.
	/// </summary>
	private void setTurnListener()
	{
		foreach(Component tmpWindow in new Component[] { uiWeaponChangeWindow, uiCaneChangeWindow })
		{
			MyEventListener.Get(tmpWindow.transform.Find("button_ok").gameObject).onUp += onWeaponSelect;
			MyEventListener.Get(tmpWindow.transform.Find("button_cancel").gameObject).onUp += onWeaponSelect;
		}
		MyEventListener.Get(uiUnitHandItemWindow.transform.Find("button_use").gameObject).onUp += onItemUse;
	}

	/// <summary>
	/// A touch while the player's unit picks its target or has moved: an enemy lit in its attack
	/// range is attacked, an ally lit in its heal range healed, a lit neighbour exchanges items;
	/// the acting unit touched again after its move goes back to where it started.
	/// </summary>
	private void touchTurn(UnitObject _unit)
	{
		if(state == STATE_UNIT_ATTACK_SELECT && attackTargetList.Contains(_unit))
		{
			attackTargetUnit = _unit;
			setBackState(STATE_UNIT_ATTACK_SELECT);
			setState(STATE_UNIT_WEAPON_SELECT);
		}
		else if(state == STATE_UNIT_HEAL_SELECT &&
			((itemResultType == DefineData.ITEM_RESULT_USE_HEAL_1) ? healTargetList : medicalTargetList).Contains(_unit))
		{
			attackTargetUnit = _unit;
			setBackState(STATE_UNIT_HEAL_SELECT);
			setState(STATE_UNIT_CANE_SELECT);
		}
		else if(state == STATE_ITEM_CHANGE_SELECT_UNIT && changeItemTargetList.Contains(_unit))
		{
			changeItemTarget = _unit;
			setBackState(STATE_COMMAND_ATTACK);
			setState(STATE_ITEM_CHANGE);
		}
		else if(state == STATE_COMMAND_ATTACK && _unit == actionUnit && actionUnit.checkMove() == true)
		{
			putBackActionUnit();
			setState(STATE_INPUT_UNIT);
		}
	}

	/// <summary>
	/// The moved unit goes back to the chip it started from.
	/// </summary>
	private void putBackActionUnit()
	{
		MapChipObject tmpStart = actionUnit.getStartMapChip();
		actionUnit.deleteUnitObject();
		actionUnit.setNowMapChip(tmpStart);
		actionUnit.setUnitObject(true);
		actionUnit.setXY(tmpStart.x, tmpStart.y);
	}

	/// <summary>
	/// An enemy lit in the attack range touched before the move: the unit walks to the chip it
	/// attacks best from (getNearAttackPosition), then the weapon choice opens (STATE_MOVE_UNIT_ATTACK);
	/// from where it stands the choice opens at once.
	/// </summary>
	private void touchMoveAttack(UnitObject _unit)
	{
		MapChipObject tmpMapChip = getNearAttackPosition(actionUnit, _unit);
		if(tmpMapChip == actionUnit.getNowMapChip())
		{
			attackTargetUnit = _unit;
			setBackState(STATE_INPUT_UNIT);
			setState(STATE_UNIT_WEAPON_SELECT);
		}
		else if(tmpMapChip != null && mapChipMove(actionUnit, tmpMapChip.posX, tmpMapChip.posY) == true)
		{
			attackTargetUnit = _unit;
			setState(STATE_MOVE_UNIT_ATTACK);
		}
	}

	/// <summary>
	/// 決定 in the weapon (cane) window starts the battle (the heal) with the weapon equipped;
	/// 戻る goes back to the choice of target. In the equip change either goes back to the commands
	/// with the weapon touched equipped.
	/// </summary>
	private void onWeaponSelect(GameObject _go)
	{
		if(state == STATE_UNIT_EQUIP_WEAPON_INFO)
		{
			setState(STATE_COMMAND_ATTACK);
			return;
		}
		if(state != STATE_UNIT_WEAPON_SELECT && state != STATE_UNIT_CANE_SELECT)
		{
			return;
		}
		UiWeaponChangeWindow tmpWindow = (state == STATE_UNIT_WEAPON_SELECT) ? uiWeaponChangeWindow : uiCaneChangeWindow;
		if(tmpWindow.getSelectButton() != 0)
		{
			// Back from a walk to the target: the unit goes back to where it started.
			if(checkBackState() == STATE_INPUT_UNIT && actionUnit.checkMove() == true)
			{
				putBackActionUnit();
			}
			setState(getBackState());
			return;
		}
		clearBackState();
		actionUnit.updateAttackRange();
		battleHealFlag = (state == STATE_UNIT_CANE_SELECT);
		if(battleHealFlag == true)
		{
			actionUnit.attackFlag = false;
			attackTargetUnit.attackFlag = false;
		}
		setState(STATE_BATTLE_LOADING);
	}

	/// <summary>
	/// 使う in the hand item window asks whether the chosen item is used, once the window has
	/// closed on it (its checkUse allows only the items that can be used).
	/// </summary>
	private void onItemUse(GameObject _go)
	{
		if(state == STATE_ITEM_LIST && uiUnitHandItemWindow.checkFinish() && 0 <= uiUnitHandItemWindow.getSelectItemIndex())
		{
			useItemUnit = actionUnit;
			useItemIndex = uiUnitHandItemWindow.getSelectItemIndex();
			setState(STATE_ITEM_USE_CONFIRM);
		}
	}

	/// <summary>
	/// The chest next to the acting unit opens; what it held goes to the unit (STATE_UNIT_ITEM_DROP),
	/// then the unit's action ends. A closed door there opens instead: the camera goes to it
	/// (STATE_DOOR_GO_MOVE), it opens, then the unit's action ends.
	/// </summary>
	private void openChestCommand()
	{
		setBackState(STATE_UNIT_END);
		waitAnimationObject = chestOnMapChipObect.getMapObject();
		if(waitAnimationObject.checkBlock() == true)
		{
			setState(STATE_DOOR_GO_MOVE);
			return;
		}
		dropItemTreasureId = waitAnimationObject.treasureId;
		waitAnimationObject.treasureId = -1;
		treasureUnit = actionUnit;
		waitAnimationObject.openChest(true);
		setState(STATE_UNIT_OPEN_CHEST);
	}

	/// <summary>
	/// The order change: the acting unit and the next one to act change places in the turn order.
	/// </summary>
	private void changeActionOrder()
	{
		int tmpIndex = unitList.IndexOf(orderUnitNext);
		unitList[unitList.IndexOf(actionUnit)] = orderUnitNext;
		unitList[tmpIndex] = actionUnit;
	}
}
