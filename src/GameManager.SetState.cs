/*
 * Runs the stage flow of GameManager as one state machine. setState tears down whatever the
 * current state left open, such as windows, chip flashes, cancel buttons and loading text, then
 * stores the new state and runs that state's entry work. Last, it opens any queued tutorial whose
 * trigger state matches. Entry into STATE_BATTLE_LOADING works out a whole exchange up front
 * (hits, counters, second strikes, drain and status effects) and stores the totals in shared
 * fields; STATE_BATTLE_RESULT, STATE_BATTLE_RESULT_2 and the exit from STATE_BATTLE_END later read
 * those fields. Entry work can call setState again, as STATE_INPUT_UNIT does when pauseFlag is
 * set, so code that runs after such a call sees the newer state.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Each call works in three phases. The branch for the outgoing state undoes what its entry set
	/// up, then state is overwritten with _state, then the branch for the incoming state does its
	/// entry work. Passing the current state again reruns both its exit and its entry. Empty
	/// branches mark states that need nothing in that phase. A state that matches neither chain
	/// only changes the field and goes through the tutorial check.
	/// </summary>
	public void setState(int _state)
	{
		// Exit phase. state still holds the old value here, and _state is read only where the
		// teardown depends on where the flow is going next.
		if (state == STATE_INIT)
		{
		}
		else if (state == STATE_LOAD_STAGE_DATA)
		{
			// Destroys the loading text created when STATE_LOAD_STAGE_DATA was entered and nulls
			// the field, so the null checks here and in STATE_WAIT_LOAD_ALLY_BATTLE_UNIT stay
			// accurate and the next entry builds a fresh object.
			if (textLoading != null)
			{
				Object.Destroy(textLoading.gameObject);
				textLoading = null;
			}
		}
		else if (state == STATE_OPTION)
		{
			// Closes the option window only if checkFinish says it has not finished, so leaving
			// after the window closed itself does not close it a second time.
			if (!uiOptionWindow.checkFinish())
			{
				uiOptionWindow.close();
			}
		}
		else if (state == STATE_SORTIE_UNIT_SELECT)
		{
			// Leaving while the sortie window is still running. Any destination other than
			// STATE_WAIT_SCENE_OUT hides the window and fades out. Scene-out instead leaves the
			// screen covered by a new fade object started with fadeIn(0.8f, 0f, 1f), which matches
			// the 0.8 second fade that STATE_WAIT_SCENE_OUT starts on entry.
			if (!uiSortiePrepareWindow.checkFinish())
			{
				if (_state != STATE_WAIT_SCENE_OUT)
				{
					uiSortiePrepareWindow.setActive(false);
					fade.fadeOut();
				}
				else
				{
					NGUIFadeObject fadeObject = NGUIFadeObject.CreateObject(GlobalData.Get().uiPanel.gameObject);
					fadeObject.fadeIn(0.8f, 0f, 1f);
				}
			}
			else if (1 <= sortieNumberMax)
			{
				BannerAreaObject.setPause(false);
				if (BannerAreaObject.checkDraw())
				{
					BannerAreaObject.Get().setBannerActice(true, 0f);
				}
				fade.fadeOut();
			}
		}
		else if (state == STATE_SORTIE_MAP_SET)
		{
			// Reverses the placement entry: the title text, any unit info window, all chip
			// flashes, drag input and the cancel button are removed. cancel(0f) runs before the
			// reference is dropped, so the button gets its close call before it is forgotten.
			titleWindow.close();
			if (uiUnitInfoWindow != null)
			{
				uiUnitInfoWindow.close();
			}
			selectMapObject = null;
			offFlashMapChipAll();
			// Drag state 0 is the value every input-blocking state uses, and 1 is the value the
			// input and placement entries use.
			dragArea.setState(0);
			if (cancelButton != null)
			{
				cancelButton.cancel(0f);
				cancelButton = null;
			}
		}
		else if (state == STATE_TURN_START || state == STATE_REBORN_ENEMY || state == STATE_TURN_END || state == STATE_TURN_END_2 || state == STATE_TURN_END_3 || state == STATE_NEXT_UNIT || state == STATE_MOVE_MAP)
		{
		}
		else if (state == STATE_INPUT_UNIT)
		{
			// Undoes the STATE_INPUT_UNIT entry. The info window is closed and nulled because the
			// entry builds a new one each time. The terrain window and wait button shown on entry
			// are hidden.
			offFlashMapChipAll();
			if (uiUnitInfoWindow != null)
			{
				uiUnitInfoWindow.close();
				uiUnitInfoWindow = null;
			}
			uiTerrainWindow.close();
			uiActiveBattleWindow.setActiveWaitButton(false);
		}
		else if (state == STATE_MOVE_UNIT || state == STATE_MOVE_UNIT_ATTACK)
		{
			// Clears the route that the move states queued on the acting unit once the walk or
			// warp has been left.
			actionUnit.clearNextMapChip();
		}
		else if (state == STATE_COMMAND_ATTACK)
		{
			offFlashMapChipAll();
			// CloseNonAnime closes the command window without its animation, and only when
			// checkClose reports that the window is still open.
			if (!uiUnitCommandWindow.checkClose())
			{
				uiUnitCommandWindow.CloseNonAnime();
			}
			uiTerrainWindow.close();
		}
		else if (state == STATE_COMMAND_ACTION_ORDER || state == STATE_COMMAND_ORDER_CHANGE)
		{
		}
		else if (state == STATE_ITEM_LIST)
		{
			// Closes the hand-item window if it is still open, then recomputes skill parameters
			// and the acting unit's chip damage effect, so the map reflects whatever was done in
			// the list before the fade-out.
			if (!uiUnitHandItemWindow.checkFinish())
			{
				uiUnitHandItemWindow.close();
			}
			updataUnitSkillParam(false);
			setMapChipDamageEffect(actionUnit);
			fade.fadeOut();
		}
		else if (state == STATE_ITEM_USE_CONFIRM)
		{
		}
		else if (state == STATE_ITEM_CHANGE_SELECT_UNIT)
		{
			// Same teardown as the other target pickers: the title, all chip flashes and the
			// cancel button that the entry created are removed.
			titleWindow.close();
			offFlashMapChipAll();
			if (cancelButton != null)
			{
				cancelButton.cancel(0f);
				cancelButton = null;
			}
		}
		else if (state == STATE_ITEM_CHANGE)
		{
			// Trade teardown covers both sides. Skill parameters, chip damage effects and attack
			// ranges are recomputed for actionUnit and for changeItemTarget, because either hand
			// may have changed, and the act window text hidden on entry is shown again.
			if (!uiUnitHandItemWindow.checkFinish())
			{
				uiUnitHandItemWindow.close();
			}
			uiActWindow.setActiveText(true);
			updataUnitSkillParam(false);
			setMapChipDamageEffect(actionUnit);
			setMapChipDamageEffect(changeItemTarget);
			actionUnit.updateAttackRange();
			changeItemTarget.updateAttackRange();
			fade.fadeOut();
		}
		else if (state == STATE_ENEMY_AI_WAIT)
		{
		}
		else if (state == STATE_ENEMY_AI_MOVE)
		{
			// Enemy movement ends with every map chip flash cleared.
			offFlashMapChipAll();
		}
		else if (state == STATE_ENEMY_AI_ATTACK)
		{
		}
		else if (state == STATE_UNIT_INFO)
		{
			// The info window is closed and nulled, so the next entry to STATE_UNIT_INFO or
			// STATE_INPUT_UNIT creates a new one.
			if (uiUnitInfoWindow != null)
			{
				uiUnitInfoWindow.close();
				uiUnitInfoWindow = null;
			}
		}
		else if (state == STATE_UNIT_INFO_BACK)
		{
		}
		else if (state == STATE_UNIT_INFO_DETAIL)
		{
			// Undoes the detail view. The act window and banner hidden on entry come back, and
			// skill values and the chip damage effect are refreshed before the fade-out.
			updataUnitSkillParam(false);
			setMapChipDamageEffect(actionUnit);
			uiActWindow.setActive(true);
			BannerAreaObject.Get().setBannerActice(true, 0f);
			fade.fadeOut();
		}
		else if (state == STATE_UNIT_EQUIP_WEAPON_INFO)
		{
		}
		else if (state == STATE_UNIT_WEAPON_SELECT)
		{
			// Closes the weapon window if it is open. setMapChipFlash(-1, 0f) turns off the
			// flashes that the entry put on both units (3 on the attacker, 1 on the target).
			if (!uiWeaponChangeWindow.checkClose())
			{
				uiWeaponChangeWindow.close();
			}
			actionUnit.setMapChipFlash(-1, 0f);
			attackTargetUnit.setMapChipFlash(-1, 0f);
		}
		else if (state == STATE_UNIT_COUNTER_SELECT)
		{
			// This exit resets drag input even though the matching entry does not touch it; the
			// rest mirrors the weapon-select teardown.
			dragArea.setState(0);
			if (!uiWeaponChangeWindow.checkClose())
			{
				uiWeaponChangeWindow.close();
			}
			actionUnit.setMapChipFlash(-1, 0f);
			attackTargetUnit.setMapChipFlash(-1, 0f);
		}
		else if (state == STATE_UNIT_CANE_SELECT)
		{
			// Same cleanup for the staff window: drag input is reset, the window is closed if it
			// is open, and both units' chip flashes are cleared.
			dragArea.setState(0);
			if (!uiCaneChangeWindow.checkClose())
			{
				uiCaneChangeWindow.close();
			}
			actionUnit.setMapChipFlash(-1, 0f);
			attackTargetUnit.setMapChipFlash(-1, 0f);
		}
		else if (state == STATE_UNIT_ATTACK_SELECT || state == STATE_UNIT_HEAL_SELECT)
		{
			// Both target pickers share this teardown of the flashes, the title and the cancel
			// button that their entries create.
			offFlashMapChipAll();
			titleWindow.close();
			if (cancelButton != null)
			{
				cancelButton.cancel(0f);
				cancelButton = null;
			}
		}
		else if (state == STATE_NPC_BATTLE_WAIT)
		{
			offFlashMapChipAll();
		}
		else if (state == STATE_BATTLE_RESULT || state == STATE_BATTLE_RESULT_EXP_LEARNING || state == STATE_BATTLE_DEAD || state == STATE_BATTLE_RESULT_2)
		{
		}
		else if (state == STATE_BATTLE_END)
		{
			// The battle animation was shown when the skip setting is 0 or the battle is scripted.
			// In that case the battle view is hidden and the music is dealt with; otherwise only
			// the window height is reset.
			if (UserSystemData.Get().battleAnimeSkipFlag == 0 || eventBattleFlag)
			{
				battleManager.setActive(false);
				// battleBgmSkipFlag is set in STATE_BATTLE_START_WINDOW when no battle track
				// replaced the field music, so there is nothing to stop or resume.
				if (!battleBgmSkipFlag)
				{
					soundManager.stopBgm();
					// Field music resumes unless an ally with growFlag is taken down with no
					// resurrection available. In that case the music stays stopped, and
					// STATE_BATTLE_DEAD plays its own track. The defender is checked first, and
					// the attacker only when the defender does not qualify.
					bool resumeBgmFlag = true;
					if (!battleHealFlag)
					{
						// A unit counts as taken down when its hpNow is at or below its net damage
						// total. For example, hpNow 12 against damageDefenseAll 15 qualifies.
						if (defenseUnit.hpNow <= damageDefenseAll && defenseUnit.attribute == UnitObject.ATTRIBUTE_ALLY && defenseUnit.growFlag)
						{
							if (!defenseUnit.checkDeadResurrection())
							{
								resumeBgmFlag = false;
							}
						}
						else if (attackUnit.hpNow <= damageAttackAll && attackUnit.attribute == UnitObject.ATTRIBUTE_ALLY && attackUnit.growFlag && !attackUnit.checkDeadResurrection())
						{
							resumeBgmFlag = false;
						}
					}
					if (resumeBgmFlag)
					{
						soundManager.resumeBgmField(0.5f);
					}
				}
			}
			else
			{
				// With the animation skipped, the battle window was never opened, so only its
				// stored height is cleared.
				battleWindowOpenHeight = 0f;
			}
			// Enemy units whose equipped item reports number 0 after the exchange get
			// nextHealWeapon(-1, false). The same check runs for the acting unit and for its
			// target.
			if (actionUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
			{
				ItemData actionEquipItem = actionUnit.getEquipItemData();
				if (actionEquipItem != null && actionEquipItem.number == 0)
				{
					actionUnit.nextHealWeapon(-1, false);
				}
			}
			if (attackTargetUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
			{
				ItemData targetEquipItem = attackTargetUnit.getEquipItemData();
				if (targetEquipItem != null && targetEquipItem.number == 0)
				{
					attackTargetUnit.nextHealWeapon(-1, false);
				}
			}
		}
		else if (state == STATE_BATTLE_KEGA)
		{
		}
		else if (state == STATE_BATTLE_KEGA_2)
		{
			// fadeOut runs only when checkFadeIn reports true, which pairs with the conditional
			// fadeIn in this state's entry.
			if (fade.checkFadeIn())
			{
				fade.fadeOut();
			}
		}
		else if (state == STATE_UNIT_END || state == STATE_UNIT_END_CHECK || state == STATE_UNIT_DEAD || state == STATE_UI_ACTIVE_ICON_WAIT || state == STATE_STAGE_START || state == STATE_STAGE_CLEAR || state == STATE_STAGE_CLEAR_REWARD_CONNECT || state == STATE_STAGE_CLEAR_REWARD_LOAD || state == STATE_STAGE_CLEAR_REWARD_WINDOW || state == STATE_USER_RANK_UP || state == STATE_USER_RANK_UP_2 || state == STATE_GAMEOVER)
		{
		}
		else if (state == STATE_GAMEOVER_WINDOW)
		{
			fade.fadeOut();
		}
		else if (state == STATE_UNIT_ITEM_HAND_OVER_MESSAGE || state == STATE_UNIT_ITEM_HAND_OVER_MESSAGE_2)
		{
		}
		else if (state == STATE_UNIT_ITEM_HAND_OVER_WINDOW)
		{
			// Closes the hand-over title and item window, then refreshes the receiving unit's
			// attack range, because its hand may now hold a different weapon.
			nguiTitleWindow.close();
			if (!uiUnitHandItemWindow.checkFinish())
			{
				uiUnitHandItemWindow.close();
			}
			treasureUnit.updateAttackRange();
		}
		else if (state == STATE_UNIT_ITEM_SEND_STORAGE)
		{
			fade.fadeOut();
		}
		else if (state == STATE_EVENT_ADV_START || state == STATE_EVENT_ADV_LOAD || state == STATE_EVENT_ADV || state == STATE_EVENT_ADV_END)
		{
		}
		else if (state == STATE_EVENT_ADV_END_2)
		{
			// The second argument is the negation of duringFadeFlag, the same form
			// STATE_EVENT_ADV_LOAD passes when it activates the manager.
			advManager.setActive(false, !duringFadeFlag);
		}
		else if (state == STATE_EVENT_MAP)
		{
		}
		else if (state == STATE_EVENT_MAP_WAIT_UNIT_MOVE)
		{
			// Clears the queued route of the unit moved by the map event, as the player move
			// states do for actionUnit.
			mapEventTargetUnitObject.clearNextMapChip();
		}
		else if (state == STATE_EVENT_MAP_MOVE_CAMERA || state == STATE_EVENT_UNIT_POP_MOVE || state == STATE_EVENT_UNIT_POP_WAIT || state == STATE_EVENT_UNIT_RESURRECTION_MOVE || state == STATE_EVENT_UNIT_RESURRECTION_WAIT)
		{
		}
		else if (state == STATE_EVENT_PERSUASION_WINDOW)
		{
			// Closes the persuasion window if it is still open and turns off the flashes placed on
			// the persuader and the target.
			if (!uiPersuasionWindow.checkClose())
			{
				uiPersuasionWindow.close();
			}
			actionUnit.setMapChipFlash(-1, 0f);
			persuasionUnit.setMapChipFlash(-1, 0f);
		}
		else if (state == STATE_EVENT_PERSUASION_START || state == STATE_EVENT_PERSUASION_SUCCESS || state == STATE_EVENT_PERSUASION_FAIL_1 || state == STATE_EVENT_PERSUASION_FAIL_2 || state == STATE_EVENT_PERSUASION_FAIL_3 || state == STATE_EVENT_PERSUASION_FAIL_4 || state == STATE_EVENT_PERSUASION_LEAVE)
		{
		}
		else if (state == STATE_EVENT_PERSUASION_SELECT_TARGET)
		{
			// Same teardown as the attack and heal pickers, for the persuasion target picker.
			titleWindow.close();
			offFlashMapChipAll();
			if (cancelButton != null)
			{
				cancelButton.cancel(0f);
				cancelButton = null;
			}
		}
		else if (state == STATE_EVENT_DIALOG_STAGE_CONTINUE_1)
		{
			fade.fadeOut();
		}
		else if (state == STATE_EVENT_DIALOG_STAGE_CONTINUE_2)
		{
		}
		else if (state == STATE_CONTIUNE_DIALOG_1)
		{
			// Leaving the revive dialog fades out only when heading to STATE_CONNECT_CONTINUE and
			// the fade has not finished. Other destinations leave the fade as it is.
			if (_state == STATE_CONNECT_CONTINUE && !fade.checkFinish())
			{
				fade.fadeOut();
			}
		}
		else if (state == STATE_CONTIUNE_EFFECT)
		{
		}
		else if (state == STATE_GAMEOVER_CONTINUE_DIALOG || state == STATE_GAMEOVER_GIVEUP_DIALOG)
		{
			// Both game-over dialogs fade out when left, except when going to
			// STATE_GAMEOVER_WINDOW, which keeps the screen as it is and handles its own fade.
			if (_state != STATE_GAMEOVER_WINDOW)
			{
				fade.fadeOut();
			}
		}
		else if (state == STATE_CONNECT_STAGE_CLEAR || state == STATE_CONNECT_STAGE_CLEAR_2 || state == STATE_CONNECT_STAGE_CLEAR_3 || state == STATE_CONNECT_CONTINUE || state == STATE_CONNECT_PERSUATION_GOLD_USE || state == STATE_DEMO_START)
		{
		}
		else if (state == STATE_DEMO_END)
		{
			// Reopens the two battle windows that STATE_DEMO_START closed.
			uiActiveBattleWindow.open();
			uiActWindow.open();
		}
		else if (state == STATE_ADV_START_MESSAGE_ONLY || state == STATE_WAIT_LOAD_CONTINUE || state == STATE_WAIT_LOAD_ALLY_MAP_UNIT)
		{
		}
		else if (state == STATE_WAIT_LOAD_ALLY_BATTLE_UNIT)
		{
			// Same loading-text cleanup as STATE_LOAD_STAGE_DATA, for the ally battle unit load.
			if (textLoading != null)
			{
				Object.Destroy(textLoading.gameObject);
				textLoading = null;
			}
		}
		else if (state == STATE_VS_PLAYER_WAIT_1 || state == STATE_VS_PLAYER_WAIT_2 || state == STATE_VS_PLAYER_DRAW || state == STATE_VS_SORTIE_WAIT)
		{
		}
		else if (state == STATE_VS_WAIT_LOAD_BATTLE_UNIT || state == STATE_VS_ACTION_WAIT)
		{
			// Destroys the banner object for the opposing player's turn, if one is shown, when
			// either of these versus states is left.
			if (nguiVsEnemyTurn != null)
			{
				Object.Destroy(nguiVsEnemyTurn.gameObject);
				nguiVsEnemyTurn = null;
			}
		}
		// The only write to state in this method. Every branch below, and the tutorial loop, tests
		// the new value.
		state = _state;
		if (state == STATE_INIT)
		{
			// The initial state just waits one second.
			waitTime = WaitTimeObject.startTime(1f);
		}
		else if (state == STATE_LOAD_STAGE_DATA)
		{
			// Stage loading restarts at step 0 with the asset-bundle flag lowered. The loading
			// text made here is destroyed when the state is left. Win and lose conditions are
			// cleared so the new stage's set starts empty.
			nextStageLoadState = 0;
			assetbundleLoadFlg = false;
			textLoading = Loading.CreateObject(GlobalData.Get().uiPanel.gameObject);
			clearWinLoseCondition();
		}
		else if (state == STATE_OPTION)
		{
			// A non-negative uniqueTitleMessageSetId indexes stageData.strList. A negative value
			// passes null, which leaves the option window without a stage-specific title.
			if (0 <= uniqueTitleMessageSetId)
			{
				uiOptionWindow.setTitleMessage(GlobalData.Get().stageData.strList[uniqueTitleMessageSetId]);
			}
			else
			{
				uiOptionWindow.setTitleMessage(null);
			}
			// While the options are open, map drag and the battle order window are both turned
			// off.
			uiOptionWindow.open(optionType);
			dragArea.setState(0);
			uiActiveBattleWindow.setActive(false);
		}
		else if (state == STATE_SORTIE_UNIT_SELECT)
		{
			// actionUnit is cleared, and dead units are swept from unitList back to front so that
			// Remove never shifts an index still to be visited. Units with deadAfterFlag are only
			// deactivated; all others are destroyed.
			actionUnit = null;
			for (int i = unitList.Count - 1; 0 <= i; i--)
			{
				if (unitList[i].checkDead())
				{
					UnitObject removeUnit = unitList[i];
					unitList.Remove(removeUnit);
					if (removeUnit.deadAfterFlag)
					{
						removeUnit.gameObject.SetActive(false);
					}
					else
					{
						removeUnit.destroyAll();
					}
				}
			}
			// Every stored sortie condition is pushed to the prepare window on each entry; a null
			// list adds none.
			if (setSortieConditionList != null)
			{
				for (int i = 0; i < setSortieConditionList.Count; i++)
				{
					uiSortiePrepareWindow.setSortieCondition(setSortieConditionList[i]);
				}
			}
			updataUnitSkillParam(true);
			uiActWindow.setActive(false);
			// Three outcomes. A paused prepare window is simply shown again and faded in. A fresh
			// entry with at least one sortie slot hides and pauses the banner, then opens the
			// window. With no slots, legion unit 0 is marked to sortie and no window appears.
			if (uiSortiePrepareWindow.checkPause())
			{
				uiSortiePrepareWindow.setActive(true);
				fade.fadeIn();
			}
			else if (1 <= sortieNumberMax)
			{
				if (BannerAreaObject.checkDraw())
				{
					// The banner is hidden over 0.6 seconds and paused, which the exit undoes
					// through setPause(false).
					BannerAreaObject.Get().setBannerActice(false, 0.6f);
					BannerAreaObject.setPause(true);
				}
				// The list leaves out the user's units the script has already put on the map.
				uiSortieUnitSelect.setMapUnitIdList(unitList.FindAll(u => u.growFlag && 0 <= u.getMapUnitId()).ConvertAll(u => u.getParamUnitId()));
				uiSortiePrepareWindow.open();
				fade.fadeIn();
			}
			else
			{
				UserLegionData.Get().getUnitData(0).sortieFlag = true;
			}
		}
		else if (state == STATE_SORTIE_MAP_SET)
		{
			// The title sits 34 units below the top edge. With screenHeight 1136 its y is 568 - 34
			// = 534.
			Util.set_y(titleWindow.gameObject, GlobalData.Get().screenHeight / 2f - 34f);
			titleWindow.setTextTitle("ユニットを配置してください");
			titleWindow.open();
			// Units are placed automatically first, then the placement area is marked and drag
			// input is enabled. Every unit and every map object gets an active collider so that
			// taps reach them during placement.
			unitMapAutoSet();
			setMapUnitArea();
			dragArea.setState(1);
			for (int i = 0; i < unitList.Count; i++)
			{
				unitList[i].setUnitMapChipCollider();
			}
			for (int i = 0; i < mapObjectList.Count; i++)
			{
				mapObjectList[i].getMapChipObject().setActiveCollider(true);
			}
			// Skill values are refreshed before drawSkillAll, so the icons drawn match the
			// positions after the automatic placement.
			updataUnitSkillParam(false);
			drawSkillAll();
			// In placement the cancel button is given 11 as its command value and is
			// placed at the lower left.
			cancelButton = UiUnitCommandButton.CreateObject(base.gameObject, 11, -267f, -GlobalData.Get().screenHeight / 2f + 50f);
			// Every cancel button made in this method is bound to onCancelButton on release, and
			// the exit branches cancel and null it.
			MyEventListener.Get(cancelButton.gameObject).onUp = onCancelButton;
			cancelButton.open(0f);
		}
		else if (state == STATE_TURN_START)
		{
			// turn drives the number shown in the battle window. clearTurn feeds the best-turn
			// screen and the stage-clear connection records. rankingAllTurn grows only on ranking
			// stages.
			turn++;
			clearTurn++;
			uiActiveBattleWindow.setTurnNumber(turn);
			if (GlobalData.Get().rankingStageType != 0)
			{
				rankingAllTurn++;
			}
			// Holds this turn's AP cost until STATE_CONNECT_ACT_PAY or
			// STATE_CONNECT_ACT_PAY_SCENE_END adds it into payActPost and zeroes it.
			payActTemp = UserLegionData.Get().oneActionAct.Value;
			// Same back-to-front dead sweep as the sortie entry, so units that fell in the last
			// turn are gone before turnInit runs.
			for (int i = unitList.Count - 1; 0 <= i; i--)
			{
				if (unitList[i].checkDead())
				{
					UnitObject removeUnit = unitList[i];
					unitList.Remove(removeUnit);
					if (removeUnit.deadAfterFlag)
					{
						removeUnit.gameObject.SetActive(false);
					}
					else
					{
						removeUnit.destroyAll();
					}
				}
			}
			// Units that appeared mid-turn with appearWaitFlag lose the flag here, so the order
			// scan in STATE_UNIT_HEALING stops skipping them.
			for (int i = 0; i < unitList.Count; i++)
			{
				if (unitList[i].getAppearWaitFlag())
				{
					unitList[i].setAppearWaitFlag(false);
				}
				unitList[i].turnInit();
			}
			// Enemies queued for rebirth have doFlag lowered so they can be handled again this
			// turn.
			for (int i = rebornEnemyList.Count - 1; 0 <= i; i--)
			{
				rebornEnemyList[i].doFlag = false;
			}
			// Skill parameters are recomputed before every unit's chip damage effect is redrawn,
			// because the effects read them.
			updataUnitSkillParam(false);
			for (int i = 0; i < unitList.Count; i++)
			{
				setMapChipDamageEffect(unitList[i]);
			}
			// The wait scales with game speed; at gameSpeed 2 it is 0.3 / 2 = 0.15 seconds.
			waitTime = WaitTimeObject.startTime(0.3f / GlobalData.Get().gameSpeed);
			// activeIndex 0 restarts the action order from the head of unitList, and the turn-end
			// choice is cleared.
			activeIndex = 0;
			turnEndSelectFlag = false;
		}
		else if (state == STATE_REBORN_ENEMY)
		{
		}
		else if (state == STATE_TURN_END)
		{
			// The turn-end states only wait; their fixed delays do not scale with game speed.
			waitTime = WaitTimeObject.startTime(0.8f);
		}
		else if (state == STATE_TURN_END_2)
		{
			waitTime = WaitTimeObject.startTime(0.4f);
		}
		else if (state == STATE_TURN_END_3)
		{
		}
		else if (state == STATE_NEXT_UNIT)
		{
			// A unit added by a map event since the last refresh makes the order icons rebuild
			// once, then the flag is lowered.
			if (mapEventNewUnit)
			{
				uiActiveBattleWindow.setIconState();
				mapEventNewUnit = false;
			}
		}
		else if (state == STATE_MOVE_MAP)
		{
			// deadUnit is cleared before the camera moves to the acting unit over 0.7 / gameSpeed
			// seconds.
			deadUnit = null;
			setMapMove(actionUnit.getNowMapChip().posX, actionUnit.getNowMapChip().posY, 0.7f / GlobalData.Get().gameSpeed, 0f);
		}
		else if (state == STATE_UNIT_HEALING)
		{
			// Interrupt saving. interruptFlag 1 moves to 2 without saving. Otherwise a
			// player-controlled unit, before turn end has been chosen, saves and raises
			// interruptSaveFlag. An automatic unit saves only while that flag is up, then lowers
			// it, so one save follows a run of player actions.
			if (interruptFlag == 1)
			{
				interruptFlag = 2;
			}
			else if (!actionUnit.autoFlag && !turnEndSelectFlag)
			{
				saveInterruptData(0, saveInterruptDataForcingFlag);
				interruptSaveFlag = true;
			}
			else if (interruptSaveFlag)
			{
				saveInterruptData(0, saveInterruptDataForcingFlag);
				interruptSaveFlag = false;
			}
			// orderUnitNext becomes the first living, drawn, unacted, non-waiting unit with an
			// order icon from activeIndex on, other than actionUnit. orderUnitLast becomes the
			// last such unit. Both stay null when no unit qualifies.
			orderUnitNext = null;
			orderUnitLast = null;
			for (int i = activeIndex; i < unitList.Count; i++)
			{
				if (!unitList[i].checkDead() && unitList[i].checkDrawHpBar() && !unitList[i].doFlag && !unitList[i].getAppearWaitFlag() && unitList[i].getUiActiveBattleIcon() != null)
				{
					if (orderUnitNext == null && actionUnit != unitList[i])
					{
						orderUnitNext = unitList[i];
					}
					orderUnitLast = unitList[i];
				}
			}
			// The list of start-of-action effects is rebuilt on every entry, after skill id lists
			// are refreshed for every living unit that is drawn.
			actionBeforEffectList.Clear();
			for (int i = 0; i < unitList.Count; i++)
			{
				if (!unitList[i].checkDead() && unitList[i].checkDrawHpBar())
				{
					unitList[i].updataSkillIdList(true);
				}
			}
			// turnOnceEffectFlag marks that this unit's start-of-action effects already ran.
			// Re-entering skips them and sets waitTime to null, so there is nothing to wait on.
			if (actionUnit.turnOnceEffectFlag)
			{
				waitTime = null;
			}
			else
			{
				// Damage sources add into one value. For example, skill turn damage 0, poison 5
				// and map chip damage 3 give a single type 1 entry of 8. Poison also spends one
				// turn here.
				int effectValue = actionUnit.checkSkillTurnDamage();
				if (actionUnit.poisonFlag)
				{
					effectValue += actionUnit.poisonDamage;
					actionUnit.poisonTurn--;
				}
				// Stun counts down. When it reaches 0 it ends at once; otherwise a type 3 entry
				// carrying no value is queued.
				if (actionUnit.stanFlag)
				{
					actionUnit.stanTurn--;
					if (actionUnit.stanTurn <= 0)
					{
						actionUnit.setStan(false, false);
					}
					else
					{
						ActionBeforEffect stanEffect = new ActionBeforEffect();
						stanEffect.type = 3;
						actionBeforEffectList.Add(stanEffect);
					}
				}
				// Darkness counts down the same way, and ends silently when it reaches 0.
				if (actionUnit.darkFlag)
				{
					actionUnit.darkTurn--;
					if (actionUnit.darkTurn <= 0)
					{
						actionUnit.setDark(false, false);
					}
				}
				effectValue += getMapChipDamage();
				// Only a positive total queues a damage entry, so a zero sum adds nothing.
				if (0 < effectValue)
				{
					ActionBeforEffect damageEffect = new ActionBeforEffect();
					damageEffect.type = 1;
					damageEffect.valueType = 0;
					damageEffect.value = effectValue;
					actionBeforEffectList.Add(damageEffect);
				}
				// Heals are summed apart from damage and are never netted against it. A unit can
				// get both a damage entry and a heal entry in the same action.
				effectValue = actionUnit.checkSkillSelfHeal();
				effectValue += actionUnit.checkSkillNonAllySelfHeal();
				if (0 < effectValue)
				{
					ActionBeforEffect healEffect = new ActionBeforEffect();
					healEffect.type = 0;
					healEffect.valueType = 0;
					healEffect.value = effectValue;
					actionBeforEffectList.Add(healEffect);
				}
				// An area ally heal is a type 2 entry with no value of its own.
				if (actionUnit.checkSkillAreaAllyHeal())
				{
					ActionBeforEffect areaHealEffect = new ActionBeforEffect();
					areaHealEffect.type = 2;
					actionBeforEffectList.Add(areaHealEffect);
				}
				// Standing on a healing chip adds its own fixed type 0 entry of 30, separate from
				// skill heals.
				if (actionUnit.getNowMapChip().checkHealing())
				{
					ActionBeforEffect mapChipHealEffect = new ActionBeforEffect();
					mapChipHealEffect.type = 0;
					mapChipHealEffect.valueType = 0;
					mapChipHealEffect.value = 30;
					actionBeforEffectList.Add(mapChipHealEffect);
				}
			}
			// mapWarpIndex -1 means no warp is chosen. The once-per-turn flag is raised, the
			// unit's move is reset, and any items queued for storage in the last action are
			// dropped.
			mapWarpIndex = -1;
			actionUnit.turnOnceEffectFlag = true;
			actionUnit.resetMoveFlag();
			if (sendItemList != null)
			{
				sendItemList.Clear();
			}
		}
		else if (state == STATE_INPUT_UNIT)
		{
			// A pending pause stores STATE_INPUT_UNIT as the back state and hands over to the
			// resume connection. The nested call runs this state's exit first, so the input setup
			// below never happens in that case.
			if (pauseFlag != 0)
			{
				pauseFlag = 0;
				setBackState(STATE_INPUT_UNIT);
				setState(STATE_RESUME_CONNECT_START);
			}
			else
			{
				// Enables map drag and the order window, refreshes skills, and marks where the
				// acting unit can move.
				dragArea.setState(1);
				uiActiveBattleWindow.setActive(true);
				updataUnitSkillParam(false);
				setMovePossibleAlly(actionUnit, false, true);
				for (int i = 0; i < mapObjectList.Count; i++)
				{
					// Only map objects of type 0 whose chip is not flashing (flash type -1) get an
					// active collider, so flashing move or attack chips keep their own taps.
					if (mapObjectList[i].getTypeId() == 0 && mapObjectList[i].getMapChipObject().getActiveFlashType() == -1)
					{
						mapObjectList[i].getMapChipObject().setActiveCollider(true);
					}
				}
				// Clears the trade flag and the pending drop (-1 and 0 are the values
				// STATE_UNIT_ITEM_DROP treats as no drop) before the unit waits for orders.
				uiUnitHandItemWindow.setChangeFlag(false);
				dropItemTreasureId = -1;
				dropItemItemType = 0;
				actionUnit.setState(UnitObject.STATE_WAIT_ACTIVE);
				actionUnit.setMoveSpeed(100);
				// Any older info window is closed before a new one is built for the acting unit
				// and raised above other layers.
				if (uiUnitInfoWindow != null)
				{
					uiUnitInfoWindow.close();
				}
				uiUnitInfoWindow = UiUnitInfoWindow.CreateObject(layerUi, actionUnit, true, false, true);
				uiUnitInfoWindow.layerUp();
				setMapChipDamageEffect(actionUnit);
				drawSkillAll();
				uiTerrainWindow.open(actionUnit.getNowMapChip());
				uiActiveBattleWindow.setActiveWaitButton(true);
			}
		}
		else if (state == STATE_MOVE_UNIT || state == STATE_MOVE_UNIT_ATTACK)
		{
			// The move states hide skill icons, block input, reset the order icon positions and
			// record the start chip before the unit moves.
			noDrawSkillAll();
			dragArea.setState(0);
			uiActiveBattleWindow.setActive(false);
			uiActiveBattleWindow.initIconPos();
			actionUnit.setStartMapChip(actionUnit.getNowMapChip());
			// A warping unit already on its goal just waits. Otherwise the warp starts and the
			// camera heads to the end chip with 1f and 0.6f. A walking unit pans with 2f and 0f.
			// No camera move happens when getMapChipMoveEnd returns null.
			if (actionUnit.getParamMoveType() == DefineData.MOVE_TYPE_WARP)
			{
				if (actionUnit.checkMapChipGoalNow())
				{
					actionUnit.setState(UnitObject.STATE_WAIT);
				}
				else
				{
					actionUnit.setState(UnitObject.STATE_MOVE_WARP_START);
					MapChipObject warpEndChip = actionUnit.getMapChipMoveEnd();
					if (warpEndChip != null)
					{
						setMapMove(warpEndChip.posX, warpEndChip.posY, 1f, 0.6f);
					}
				}
			}
			else
			{
				actionUnit.setState(UnitObject.STATE_WALK);
				MapChipObject walkEndChip = actionUnit.getMapChipMoveEnd();
				if (walkEndChip != null)
				{
					setMapMove(walkEndChip.posX, walkEndChip.posY, 2f, 0f);
				}
			}
		}
		else if (state == STATE_COMMAND_ATTACK)
		{
			// Builds the command menu. Each show flag lights a button, and commandCount tracks how
			// many buttons stack up from the bottom so the terrain window can avoid them.
			areaDrawUnit();
			bool showAttack = false;
			bool showWait = true;
			bool showItem = true;
			bool showEquip = true;
			bool showReserve = false;
			bool showTalk = false;
			bool showPersuasion = false;
			bool showEvent = false;
			bool showHeal = false;
			bool showMedical = false;
			bool showChange = false;
			bool showChest = false;
			bool showOrder = false;
			bool showStep = false;
			bool showNext = false;
			bool showExamine = false;
			// Starts at 2 for the commands shown by default, and grows by one for each extra
			// command found below.
			int commandCount = 2;
			drawAttackRange(0);
			// Attack, heal and medical commands appear only when their target lists, filled
			// earlier, are non-empty.
			if (attackTargetList != null && 0 < attackTargetList.Count)
			{
				showAttack = true;
				commandCount++;
			}
			if (healTargetList != null && 0 < healTargetList.Count)
			{
				showHeal = true;
				commandCount++;
			}
			if (medicalTargetList != null && 0 < medicalTargetList.Count)
			{
				showMedical = true;
				commandCount++;
			}
			// While a trade is in progress, the item command is hidden, yet commandCount still
			// grows by one. Otherwise changeItemList fills changeItemTargetList, and the trade
			// command appears when it has entries.
			if (uiUnitHandItemWindow.getChangeFlag())
			{
				showItem = false;
				commandCount++;
			}
			else
			{
				changeItemList(actionUnit);
				if (0 < changeItemTargetList.Count)
				{
					showChange = true;
					commandCount++;
				}
			}
			// The first adjacent unit with a talk event (id 0 or more) wins. The break ends the
			// whole neighbour scan, so no persuasion targets are gathered from units after it.
			talkAdvId = -1;
			List<UnitObject> adjacentUnitList = actionUnit.getAdjacentUnitList(-1);
			// The persuasion list is reused between entries, and is created only the first time.
			if (persuasionUnitList != null)
			{
				persuasionUnitList.Clear();
			}
			else
			{
				persuasionUnitList = new List<UnitObject>();
			}
			for (int i = 0; i < adjacentUnitList.Count; i++)
			{
				int talkId = actionUnit.checkTalkEvent(adjacentUnitList[i].getMapUnitId());
				if (0 <= talkId)
				{
					talkAdvId = talkId;
					talkTargetUnit = adjacentUnitList[i];
					showTalk = true;
					commandCount++;
					break;
				}
				if (!adjacentUnitList[i].checkPersuasionEvent())
				{
					continue;
				}
				// A neighbour offers persuasion only when it has an event for this actor's unit
				// id.
				UnitObject.PersuasionEventData persuasionEventData = adjacentUnitList[i].getPersuasionEvent(actionUnit.getParamUnitId());
				if (persuasionEventData == null)
				{
					continue;
				}
				// A negative persuasionEventTargetUnitId allows persuasion only between like
				// kinds: two monsters or two non-monsters. A monster cannot persuade a
				// non-monster, and the reverse is also barred. A set target id skips that check.
				if (persuasionEventData.persuasionEventTargetUnitId < 0)
				{
					if (!actionUnit.checkMonster() && !adjacentUnitList[i].checkMonster())
					{
						// persuasionUnit and persuasionData keep the last matching neighbour,
						// while persuasionUnitList collects them all, and the count grows once per
						// match.
						persuasionUnit = adjacentUnitList[i];
						persuasionUnitList.Add(adjacentUnitList[i]);
						persuasionData = persuasionEventData;
						showPersuasion = true;
						commandCount++;
					}
					else if (actionUnit.checkMonster() && adjacentUnitList[i].checkMonster())
					{
						persuasionUnit = adjacentUnitList[i];
						persuasionUnitList.Add(adjacentUnitList[i]);
						persuasionData = persuasionEventData;
						showPersuasion = true;
						commandCount++;
					}
				}
				else
				{
					persuasionUnit = adjacentUnitList[i];
					persuasionUnitList.Add(adjacentUnitList[i]);
					persuasionData = persuasionEventData;
					showPersuasion = true;
					commandCount++;
				}
			}
			// A type 0 chest is always offered. A type 1 chest needs checkOpenChest on the acting
			// unit.
			MapChipObject chestChip = actionUnit.getAdjacentChest();
			if (chestChip != null)
			{
				if (chestChip.getChestType() == 0)
				{
					chestOnMapChipObect = chestChip;
					showChest = true;
					commandCount++;
				}
				else if (chestChip.getChestType() == 1 && actionUnit.checkOpenChest())
				{
					chestOnMapChipObect = chestChip;
					showChest = true;
					commandCount++;
				}
			}
			// A chip carrying an adventure event id (0 or more) adds the event command.
			if (0 <= actionUnit.getNowMapChip().mapChipCallAdvEventId)
			{
				showEvent = true;
				commandCount++;
			}
			// Reordering is offered only before the unit has moved and when no trade is in
			// progress.
			if (!actionUnit.checkMove() && !uiUnitHandItemWindow.getChangeFlag() && checkorderButoon())
			{
				showOrder = true;
				commandCount++;
			}
			// With the step win condition, the command appears when the unit stands on a map
			// object and the step target is either unset or has fellowFlag. Types 7 and 8 give the
			// step command, and type 27 gives the next command.
			if (winConditionStep)
			{
				UnitObject stepTargetUnit = null;
				if (0 <= winStepTargetUnitMapId)
				{
					stepTargetUnit = getUnitObjectTargetMapUnitId(winStepTargetUnitMapId);
				}
				MapObject stepMapObject = actionUnit.getNowMapChip().getMapObject();
				if (stepMapObject != null && (stepTargetUnit == null || stepTargetUnit.fellowFlag))
				{
					if (stepMapObject.getTypeId() == 7 || stepMapObject.getTypeId() == 8)
					{
						showStep = true;
						commandCount++;
					}
					else if (stepMapObject.getTypeId() == 27)
					{
						showNext = true;
						commandCount++;
					}
				}
			}
			// A trigger call event also lights the event command. commandCount grows again even
			// when the chip event already set showEvent.
			callTriggerEventId = getTriggerEventCall(actionUnit.getNowMapChip().posX, actionUnit.getNowMapChip().posY);
			if (0 <= callTriggerEventId)
			{
				showEvent = true;
				commandCount++;
			}
			examineTriggerEventId = getTriggerEventExamine(actionUnit.getNowMapChip().posX, actionUnit.getNowMapChip().posY);
			if (0 <= examineTriggerEventId)
			{
				showExamine = true;
				commandCount++;
			}
			// Game mode 1 hides order, equip and trade after counting, so commandCount is not
			// lowered for them.
			if (gameModeType == 1)
			{
				showOrder = false;
				showEquip = false;
				showChange = false;
			}
			uiUnitCommandWindow.setActive(showAttack, showWait, showItem, showEquip, showReserve, showTalk, showPersuasion, showEvent, showHeal, showMedical, showChange, showChest, showOrder, showStep, showNext, showExamine);
			drawSkillAll();
			// The terrain window opens only when the top of the command stack stays below its
			// bottom. With screenHeight 1136 and five commands, commandTop is -568 + 50 + 400 =
			// -118 and terrainBottom is 568 - 490 = 78, so it opens. A drawn banner lowers
			// terrainBottom by AREA_HEIGHT.
			float commandTop = -GlobalData.Get().screenHeight / 2f + 50f + commandCount * 80f;
			float terrainBottom = GlobalData.Get().screenHeight / 2f - 490f;
			if (BannerAreaObject.checkDraw())
			{
				terrainBottom -= BannerAreaObject.AREA_HEIGHT;
			}
			if (commandTop < terrainBottom)
			{
				uiTerrainWindow.open(actionUnit.getNowMapChip());
			}
			// Tutorial step 1 advances to 11 when the wait button is shown, and step 2 advances to
			// 12 when the attack button is shown.
			if (tutorialButtonState == 1)
			{
				if (showWait)
				{
					tutorialButtonState = 11;
				}
			}
			else if (tutorialButtonState == 2)
			{
				if (showAttack)
				{
					tutorialButtonState = 12;
				}
			}
		}
		else if (state == STATE_COMMAND_ACTION_ORDER)
		{
			uiUnitCommandWindow.setActiveActionOrder(true, true, true);
		}
		else if (state == STATE_COMMAND_ORDER_CHANGE)
		{
			// Moves activeIndex back one slot so the reordered unit is reached again after
			// unitListSortActed rebuilds the order; the icons are then refreshed.
			activeIndex--;
			unitListSortActed();
			uiActiveBattleWindow.setIconState();
			waitTime = WaitTimeObject.startTime(0.3f / GlobalData.Get().gameSpeed);
		}
		else if (state == STATE_ITEM_LIST)
		{
			uiUnitHandItemWindow.open(actionUnit);
			fade.fadeIn();
		}
		else if (state == STATE_ITEM_USE_CONFIRM)
		{
			// Looks up the item in useItemUnit's hand at useItemIndex and puts its name into the
			// confirmation text.
			int useItemId = useItemUnit.getHandItemId(useItemIndex);
			ItemMasterData.Data useItemData = ItemMasterData.Get(useItemId);
			string useItemName = useItemData.name;
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "「" + useItemName + "」を使用しますか？", false, true);
		}
		else if (state == STATE_ITEM_CHANGE_SELECT_UNIT)
		{
			titleWindow.setTextTitle("誰と交換しますか？");
			titleWindow.open();
			offFlashMapChipAll();
			// Each trade partner's chip flashes with type 1 and gets a collider, so tapping it
			// picks that partner.
			for (int i = 0; i < changeItemTargetList.Count; i++)
			{
				MapChipObject changeTargetChip = changeItemTargetList[i].getNowMapChip();
				changeTargetChip.setActiveFlash(1, 0f);
				changeTargetChip.setActiveCollider(true);
			}
			// Cancel buttons for the pickers use value 3 at x 40, 50 units above the bottom edge.
			cancelButton = UiUnitCommandButton.CreateObject(base.gameObject, 3, 40f, -GlobalData.Get().screenHeight / 2f + 50f);
			MyEventListener.Get(cancelButton.gameObject).onUp = onCancelButton;
			cancelButton.open(0f);
		}
		else if (state == STATE_ITEM_CHANGE)
		{
			// Opens the hand window for both units together and hides the act window text until
			// the exit shows it again.
			uiUnitHandItemWindow.open(actionUnit, changeItemTarget);
			uiActWindow.setActiveText(false);
			fade.fadeIn();
		}
		else if (state == STATE_ENEMY_AI_WAIT)
		{
			// Marks the enemy's chip with flash 3 and wipes the route objects on every map chip,
			// so the searchUnitRoute coroutine starts from an empty grid. searchUnitRouteFlg is
			// lowered before the coroutine starts.
			drawSkillAll();
			actionUnit.setMapChipFlash(3, 0f);
			searchUnitRouteFlg = false;
			for (int i = 0; i < map.Count; i++)
			{
				for (int j = 0; j < map[i].Count; j++)
				{
					map[i][j].clearRouteObject();
				}
			}
			StartCoroutine(searchUnitRoute(actionUnit));
			waitTime = WaitTimeObject.startTime(0.1f / GlobalData.Get().gameSpeed);
		}
		else if (state == STATE_ENEMY_AI_MOVE)
		{
			// Resolves the unit's movement goal in a fixed order: a set target chip, then a target
			// by map unit id, then a target by unit id, then the nearest opposing attackable unit
			// of the target class, then the patrol route.
			UnitObject moveTargetUnit = null;
			MapChipObject moveTargetChip = actionUnit.moveTargetMapChip;
			if (moveTargetChip != null)
			{
			}
			else if (0 <= actionUnit.moveTargetUnitMapId)
			{
				moveTargetUnit = getMapUnitIdObject(actionUnit.moveTargetUnitMapId);
			}
			else if (0 <= actionUnit.moveTargetUnitId)
			{
				moveTargetUnit = getUnitIdObject(actionUnit.moveTargetUnitId);
			}
			else if (0 <= actionUnit.moveTargetClassId)
			{
				for (int i = 0; i < unitList.Count; i++)
				{
					// For a class target, the unit with the smallest getMapChipDistance wins. On a
					// tie the earlier unit in unitList stays.
					if (unitList[i].attribute != actionUnit.attribute && unitList[i].checkAttackTarget() && unitList[i].checkClassId(actionUnit.moveTargetClassId) && (moveTargetUnit == null || MapUtil.getMapChipDistance(actionUnit, unitList[i]) < MapUtil.getMapChipDistance(actionUnit, moveTargetUnit)))
					{
						moveTargetUnit = unitList[i];
					}
				}
			}
			else if (moveTargetChip == null && actionUnit.getPatrolRoute() != null)
			{
				moveTargetChip = actionUnit.getPatrolRoute();
			}
			// The outcome fields and every near or far candidate start empty on each entry.
			// searchFlag allows the open target search, and patrolFlag marks a patrol move.
			targetAttackEnemy = null;
			targetHealEnemy = null;
			targetChest = null;
			UnitObject attackTargetNear = null;
			UnitObject attackTargetFar = null;
			UnitObject bestAttackUnit = null;
			UnitObject farAttackUnit = null;
			UnitObject healTargetNear = null;
			UnitObject healTargetFar = null;
			MapChipObject chestNearChip = null;
			MapChipObject chestFarChip = null;
			MapChipObject attackTargetNearChip = null;
			MapChipObject attackTargetFarChip = null;
			MapChipObject bestAttackChip = null;
			MapChipObject farAttackChip = null;
			MapChipObject healTargetNearChip = null;
			MapChipObject healTargetFarChip = null;
			MapChipObject moveChip = null;
			bool searchFlag = true;
			bool patrolFlag = false;
			if (actionUnit.targetChestMapChip != null)
			{
				MapObject chestObject = actionUnit.targetChestMapChip.getMapObject();
				if (chestObject != null && chestObject.checkChest() && !chestObject.checkOpenDoor())
				{
					MapChipObject nearPosition = getNearPosition(actionUnit, actionUnit.targetChestMapChip, true);
					if (nearPosition != null)
					{
						// This rule recurs below: a position counts as near (reachable this turn)
						// when route object 0 on it has movePower above 0, or when it is the
						// unit's own chip. Anything else counts as far.
						if (0 < nearPosition.getRouteObject(0).movePower || nearPosition == actionUnit.getNowMapChip())
						{
							chestNearChip = nearPosition;
						}
						else
						{
							chestFarChip = nearPosition;
						}
					}
					else
					{
						// With no reachable spot beside the chest, getNearPosition is called again
						// with false to get a far approach chip.
						chestFarChip = getNearPosition(actionUnit, actionUnit.targetChestMapChip, false);
					}
				}
				else
				{
					// A target chest that is gone, is not a chest, or reports an open door is
					// forgotten.
					actionUnit.targetChestMapChip = null;
				}
			}
			if (moveTargetUnit != null && !moveTargetUnit.checkDead())
			{
				// A target on the same side is escorted. The move goes to its chip and the open
				// search is switched off. A unit with aiHealParcent above 0 also plans to heal it.
				if (actionUnit.attribute == moveTargetUnit.attribute)
				{
					moveChip = moveTargetUnit.getNowMapChip();
					searchFlag = false;
					if (0 < actionUnit.aiHealParcent)
					{
						MapChipObject nearHealPosition = getNearHealPosition(actionUnit, moveTargetUnit);
						if (nearHealPosition != null)
						{
							if (0 < nearHealPosition.getRouteObject(0).movePower || nearHealPosition == actionUnit.getNowMapChip())
							{
								healTargetNearChip = nearHealPosition;
								healTargetNear = moveTargetUnit;
							}
							else
							{
								healTargetFarChip = nearHealPosition;
								healTargetFar = moveTargetUnit;
							}
						}
					}
				}
				else
				{
					// A target on the other side is attacked. A near position ends the search.
					// With priority 3 even a far position, or a plain move position when no attack
					// spot exists, ends the search.
					UnitObject targetUnit = moveTargetUnit;
					if (targetUnit.checkAttackTarget())
					{
						MapChipObject nearAttackPosition = getNearAttackPosition(actionUnit, targetUnit, 0);
						if (nearAttackPosition != null)
						{
							if (0 < nearAttackPosition.getRouteObject(0).movePower || nearAttackPosition == actionUnit.getNowMapChip())
							{
								attackTargetNear = targetUnit;
								attackTargetNearChip = nearAttackPosition;
								searchFlag = false;
							}
							else
							{
								attackTargetFar = targetUnit;
								attackTargetFarChip = nearAttackPosition;
								if (actionUnit.aiAttackPriority == 3)
								{
									searchFlag = false;
								}
							}
						}
						else if (actionUnit.aiAttackPriority == 3)
						{
							nearAttackPosition = getNearMovePosition(actionUnit, targetUnit);
							if (nearAttackPosition != null)
							{
								attackTargetFar = targetUnit;
								attackTargetFarChip = nearAttackPosition;
								searchFlag = false;
							}
						}
					}
				}
			}
			else if (actionUnit.skillAttackTargetUnitObject != null)
			{
				UnitObject skillTargetUnit = actionUnit.skillAttackTargetUnitObject;
				if (skillTargetUnit.checkAttackTarget())
				{
					MapChipObject skillAttackPosition = getNearAttackPosition(actionUnit, skillTargetUnit, 0);
					// The skill target check accepts movePower 0 or more, unlike the other near
					// checks, which need more than 0.
					if (skillAttackPosition != null && 0 <= skillAttackPosition.getRouteObject(0).movePower)
					{
						attackTargetNear = skillTargetUnit;
						attackTargetNearChip = skillAttackPosition;
						searchFlag = false;
					}
				}
			}
			else if (moveTargetChip != null)
			{
				// A patrol chip held by another unit is swapped for the nearest free position next
				// to it.
				moveChip = ((!(moveTargetChip.getUnitObject() != null)) ? moveTargetChip : getNearPosition(actionUnit, moveTargetChip, true));
				patrolFlag = true;
			}
			// Seeded far below any real damage, so the first candidate's score always replaces it.
			int bestDamage = -9999;
			if (searchFlag)
			{
				// Heal search. Same-side units other than this one, that can be healed, are not
				// objects, and are at or below aiHealParcent percent HP qualify. A healSearchRange
				// of 0 or more also caps their distance. Within the near and the far group the
				// lowest HP percent wins. For example, with a limit of 50, a near ally at 40%
				// loses to one at 30%.
				if (0 < actionUnit.aiHealParcent)
				{
					for (int i = 0; i < unitList.Count; i++)
					{
						if (unitList[i].attribute != actionUnit.attribute || !(actionUnit != unitList[i]) || !unitList[i].checkHealTarget() || unitList[i].checkObject() || !(unitList[i].getParamHpNowPercent() <= actionUnit.aiHealParcent))
						{
							continue;
						}
						MapChipObject healPosition = getNearHealPosition(actionUnit, unitList[i]);
						if (!(healPosition != null))
						{
							continue;
						}
						if (0 <= actionUnit.healSearchRange && actionUnit.healSearchRange < MapUtil.getMapChipDistance(actionUnit, unitList[i]))
						{
							continue;
						}
						if (0 < healPosition.getRouteObject(0).movePower || healPosition == actionUnit.getNowMapChip())
						{
							if (healTargetNearChip == null)
							{
								healTargetNearChip = healPosition;
								healTargetNear = unitList[i];
							}
							else if (unitList[i].getParamHpNowPercent() < healTargetNear.getParamHpNowPercent())
							{
								healTargetNearChip = healPosition;
								healTargetNear = unitList[i];
							}
						}
						else if (healTargetFarChip == null)
						{
							healTargetFarChip = healPosition;
							healTargetFar = unitList[i];
						}
						else if (unitList[i].getParamHpNowPercent() < healTargetFar.getParamHpNowPercent())
						{
							healTargetFarChip = healPosition;
							healTargetFar = unitList[i];
						}
					}
				}
				// aiNearAttack 2 skips the attack search entirely.
				if (actionUnit.aiNearAttack != 2)
				{
					int randomCounter = 1;
					// Short-range pass using getNearAttackPosition mode 1. If it finds anything,
					// the full pass below is skipped.
					if (actionUnit.checkAiAttackTargetShortRange())
					{
						for (int i = 0; i < unitList.Count; i++)
						{
							if (unitList[i].attribute != actionUnit.attribute && (!unitList[i].checkObject() || actionUnit.aiAttackObject) && unitList[i].checkAttackTarget())
							{
								MapChipObject shortAttackPosition = getNearAttackPosition(actionUnit, unitList[i], 1);
								if (shortAttackPosition != null && (0 < shortAttackPosition.getRouteObject(0).movePower || shortAttackPosition.getUnitObject() == actionUnit))
								{
									// The first candidate always takes the slot. After that the
									// priority decides. 1 keeps the lowest current HP, 2 keeps the
									// highest, 4 and 5 let each later heal-class or useHealFlag
									// unit take over, so the last match wins, 6 picks at random,
									// and any other value keeps the highest search damage.
									if (bestAttackChip == null)
									{
										bestAttackChip = shortAttackPosition;
										bestAttackUnit = unitList[i];
										bestDamage = MapUtil.getAiAttackTargetSerchDamage(actionUnit, unitList[i], true);
									}
									else if (actionUnit.aiAttackPriority == 1)
									{
										if (unitList[i].getParamHpNow() < bestAttackUnit.getParamHpNow())
										{
											bestAttackChip = shortAttackPosition;
											bestAttackUnit = unitList[i];
										}
									}
									else if (actionUnit.aiAttackPriority == 2)
									{
										if (bestAttackUnit.getParamHpNow() < unitList[i].getParamHpNow())
										{
											bestAttackChip = shortAttackPosition;
											bestAttackUnit = unitList[i];
										}
									}
									else if (actionUnit.aiAttackPriority == 4)
									{
										if (unitList[i].checkHealClass())
										{
											bestAttackChip = shortAttackPosition;
											bestAttackUnit = unitList[i];
										}
									}
									else if (actionUnit.aiAttackPriority == 5)
									{
										if (unitList[i].useHealFlag)
										{
											bestAttackChip = shortAttackPosition;
											bestAttackUnit = unitList[i];
										}
									}
									else if (actionUnit.aiAttackPriority == 6)
									{
										// Random pick. randomCounter starts at 1 and grows by one
										// per later candidate, and that candidate replaces the
										// current pick when getRandom(0, randomCounter) returns 0.
										randomCounter++;
										if (GlobalData.Get().getRandom(0, randomCounter) == 0)
										{
											bestAttackChip = shortAttackPosition;
											bestAttackUnit = unitList[i];
										}
									}
									else
									{
										int serchDamage = MapUtil.getAiAttackTargetSerchDamage(actionUnit, unitList[i], true);
										if (bestDamage < serchDamage)
										{
											bestAttackChip = shortAttackPosition;
											bestAttackUnit = unitList[i];
											bestDamage = serchDamage;
										}
									}
								}
							}
						}
					}
					// Full pass using mode 0 when the short pass found nothing. Opposing units are
					// skipped if they are objects the unit may not attack, or are not attack
					// targets.
					if (bestAttackChip == null)
					{
						randomCounter = 1;
						for (int i = 0; i < unitList.Count; i++)
						{
							if (unitList[i].attribute == actionUnit.attribute || (unitList[i].checkObject() && !actionUnit.aiAttackObject) || !unitList[i].checkAttackTarget())
							{
								continue;
							}
							MapChipObject attackPosition = getNearAttackPosition(actionUnit, unitList[i], 0);
							if (!(attackPosition != null))
							{
								continue;
							}
							if (0 < attackPosition.getRouteObject(0).movePower || attackPosition.getUnitObject() == actionUnit)
							{
								if (bestAttackChip == null)
								{
									bestAttackChip = attackPosition;
									bestAttackUnit = unitList[i];
									bestDamage = MapUtil.getAiAttackTargetSerchDamage(actionUnit, unitList[i], true);
								}
								else if (actionUnit.aiAttackPriority == 1)
								{
									if (unitList[i].getParamHpNow() < bestAttackUnit.getParamHpNow())
									{
										bestAttackChip = attackPosition;
										bestAttackUnit = unitList[i];
									}
								}
								else if (actionUnit.aiAttackPriority == 2)
								{
									if (bestAttackUnit.getParamHpNow() < unitList[i].getParamHpNow())
									{
										bestAttackChip = attackPosition;
										bestAttackUnit = unitList[i];
									}
								}
								else if (actionUnit.aiAttackPriority == 4)
								{
									if (unitList[i].checkHealClass())
									{
										bestAttackChip = attackPosition;
										bestAttackUnit = unitList[i];
									}
								}
								else if (actionUnit.aiAttackPriority == 5)
								{
									if (unitList[i].useHealFlag)
									{
										bestAttackChip = attackPosition;
										bestAttackUnit = unitList[i];
									}
								}
								else if (actionUnit.aiAttackPriority == 6)
								{
									randomCounter++;
									if (GlobalData.Get().getRandom(0, randomCounter) == 0)
									{
										bestAttackChip = attackPosition;
										bestAttackUnit = unitList[i];
									}
								}
								else
								{
									int serchDamage = MapUtil.getAiAttackTargetSerchDamage(actionUnit, unitList[i], true);
									if (bestDamage < serchDamage)
									{
										bestAttackChip = attackPosition;
										bestAttackUnit = unitList[i];
										bestDamage = serchDamage;
									}
								}
							}
							else if (farAttackChip == null)
							{
								farAttackChip = attackPosition;
								farAttackUnit = unitList[i];
							}
							else if (farAttackChip.getRouteObject(0).movePower < attackPosition.getRouteObject(0).movePower)
							{
								farAttackChip = attackPosition;
								farAttackUnit = unitList[i];
							}
						}
					}
				}
			}
			// A patrol move limits the search results. With aiNearAttack 0 only the far fallbacks
			// are dropped. Any other value drops every searched attack and heal spot, leaving the
			// patrol chip unless a chest was found.
			if (patrolFlag)
			{
				if (actionUnit.aiNearAttack == 0)
				{
					farAttackChip = null;
					healTargetFarChip = null;
				}
				else
				{
					bestAttackChip = null;
					farAttackChip = null;
					healTargetNearChip = null;
					healTargetFarChip = null;
				}
			}
			// Final choice, in order: reachable chest, far chest, forced near attack, near heal,
			// best attack, forced far attack, far heal, far attack fallback. With aiNearAttack 0,
			// a reachable best attack outranks a far chest.
			if (chestNearChip != null)
			{
				moveChip = chestNearChip;
				targetChest = actionUnit.targetChestMapChip.getMapObject();
			}
			else if (chestFarChip != null)
			{
				if (actionUnit.aiNearAttack == 0 && bestAttackChip != null)
				{
					moveChip = bestAttackChip;
					targetAttackEnemy = bestAttackUnit;
				}
				else
				{
					moveChip = chestFarChip;
				}
			}
			else if (attackTargetNear != null)
			{
				moveChip = attackTargetNearChip;
				targetAttackEnemy = attackTargetNear;
			}
			else if (healTargetNearChip != null)
			{
				moveChip = healTargetNearChip;
				// A heal target is set only when that unit is below 100% HP, so a move toward a
				// full-HP ally is a plain move.
				if (healTargetNear.getParamHpNowPercent() < 100)
				{
					targetHealEnemy = healTargetNear;
				}
			}
			else if (bestAttackChip != null)
			{
				// When a move target was given and the priority is 3, the unit heads for the far
				// chip toward that target instead of the best attack spot, if such a chip was
				// found.
				if (moveTargetUnit != null && actionUnit.aiAttackPriority == 3)
				{
					if (attackTargetFarChip != null)
					{
						moveChip = attackTargetFarChip;
						if (attackTargetFar.getParamHpNowPercent() < 100)
						{
							targetHealEnemy = attackTargetFar;
						}
					}
				}
				else
				{
					moveChip = bestAttackChip;
					targetAttackEnemy = bestAttackUnit;
				}
			}
			else if (attackTargetFar != null)
			{
				moveChip = attackTargetFarChip;
			}
			else if (healTargetFarChip != null)
			{
				moveChip = healTargetFarChip;
			}
			else if (farAttackChip != null)
			{
				moveChip = farAttackChip;
			}
			// Decides whether the chosen chip is actually walked to. If the unit already stands on
			// it, it stays.
			bool moveFlag = false;
			if (moveChip != null)
			{
				if (actionUnit == moveChip.getUnitObject())
				{
					moveFlag = false;
				}
				else if (actionUnit.aiMoveState == 0)
				{
					// The bitwise & evaluates both sides, with the same result as &&. State 0
					// moves only when aiNearAttack is 0 and the chip is reachable this turn. The
					// first such move switches the unit to state 1 and wakes its linked units
					// through aiLink. Otherwise the targets are dropped.
					if (actionUnit.aiNearAttack == 0 & (0 < moveChip.getRouteObject(0).movePower))
					{
						moveFlag = true;
						actionUnit.setAiMoveState(1);
						aiLink(actionUnit.aiLinkId);
					}
					else
					{
						targetAttackEnemy = null;
						targetHealEnemy = null;
						targetChest = null;
					}
				}
				else if (actionUnit.aiMoveState == 2)
				{
					// State 2 never moves and drops every target.
					targetAttackEnemy = null;
					targetHealEnemy = null;
					targetChest = null;
				}
				else if (actionUnit.aiMoveState == 3)
				{
					// State 3 follows the same rule as state 0 but keeps its state, though it
					// still wakes linked units.
					if (actionUnit.aiNearAttack == 0 & (0 < moveChip.getRouteObject(0).movePower))
					{
						moveFlag = true;
						aiLink(actionUnit.aiLinkId);
					}
					else
					{
						targetAttackEnemy = null;
						targetHealEnemy = null;
						targetChest = null;
					}
				}
				else if (actionUnit.aiNearAttack == 1)
				{
					moveFlag = false;
				}
				else
				{
					moveFlag = true;
				}
				// If mapChipMove cannot start the move, the targets are dropped so the unit does
				// not act from a chip it never reached.
				if (moveFlag && !mapChipMove(actionUnit, moveChip.posX, moveChip.posY))
				{
					targetAttackEnemy = null;
					targetHealEnemy = null;
					targetChest = null;
				}
			}
			// aiState 3 counts down aiMoveTurn each time this state is entered. Starting at 2, the
			// second entry reaches 0, switches the unit to state 1 and wakes its links.
			if (actionUnit.aiState == 3)
			{
				actionUnit.aiMoveTurn--;
				if (actionUnit.aiMoveTurn <= 0)
				{
					actionUnit.setAiMoveState(1);
					aiLink(actionUnit.aiLinkId);
				}
			}
			dragArea.setState(0);
			uiActiveBattleWindow.setActive(false);
			// A 0.3 / gameSpeed second wait is armed only when the unit moves or has a target;
			// otherwise waitTime is null.
			if (moveFlag || targetAttackEnemy != null || targetHealEnemy != null || targetChest != null)
			{
				waitTime = WaitTimeObject.startTime(0.3f / GlobalData.Get().gameSpeed);
			}
			else
			{
				waitTime = null;
			}
		}
		else if (state == STATE_ENEMY_AI_MOVE_2)
		{
			// Second half of the enemy move: the flash is cleared, then the same warp-or-walk
			// camera logic as the player move states runs.
			actionUnit.setMapChipFlash(-1, 0f);
			if (actionUnit.getParamMoveType() == DefineData.MOVE_TYPE_WARP)
			{
				if (actionUnit.checkMapChipGoalNow())
				{
					actionUnit.setState(UnitObject.STATE_WAIT);
				}
				else
				{
					actionUnit.setState(UnitObject.STATE_MOVE_WARP_START);
					MapChipObject mapChipMoveEnd = actionUnit.getMapChipMoveEnd();
					if (mapChipMoveEnd != null)
					{
						setMapMove(mapChipMoveEnd.posX, mapChipMoveEnd.posY, 1f, 0.6f);
					}
				}
			}
			else
			{
				actionUnit.setState(UnitObject.STATE_WALK);
				MapChipObject mapChipMoveEnd = actionUnit.getMapChipMoveEnd();
				if (mapChipMoveEnd != null)
				{
					setMapMove(mapChipMoveEnd.posX, mapChipMoveEnd.posY, 2f, 0f);
				}
			}
		}
		else if (state == STATE_ENEMY_AI_ATTACK)
		{
		}
		else if (state == STATE_ENEMY_AI_CHEST_OPEN)
		{
			// Opens the chest chosen by the AI and clears the message window reference.
			targetChest.openChest(true);
			messageWindow = null;
		}
		else if (state == STATE_UNIT_INFO)
		{
			dragArea.setState(1);
			uiActiveBattleWindow.setActive(true);
			// Enemies show their reach with setMovePossibleEnemy; all other units use
			// setMovePossibleAlly.
			if (selectUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
			{
				setMovePossibleEnemy(selectUnit, true, true);
			}
			else
			{
				setMovePossibleAlly(selectUnit, true, true);
			}
			goUnitCamera(selectUnit);
			if (uiUnitInfoWindow != null)
			{
				uiUnitInfoWindow.close();
			}
			bool enemyInfoFlag = false;
			// The enemy form of the info window is used for enemies, unless checkBackState()
			// returns 4.
			if (selectUnit.attribute == UnitObject.ATTRIBUTE_ENEMY && checkBackState() != 4)
			{
				enemyInfoFlag = true;
			}
			uiUnitInfoWindow = UiUnitInfoWindow.CreateObject(layerUi, selectUnit, false, enemyInfoFlag, true);
			uiUnitInfoWindow.layerUp();
			// Tapping the window's "bg" child calls onTouchUnitInfo.
			MyEventListener.Get(uiUnitInfoWindow.transform.Find("bg").gameObject).onUp = onTouchUnitInfo;
			drawSkillAll();
		}
		else if (state == STATE_UNIT_INFO_BACK)
		{
			// Order icons are returned to their place only when the sortie window is not paused,
			// then there is a short fixed wait.
			if (!uiSortiePrepareWindow.checkPause())
			{
				uiActiveBattleWindow.backActiveIconPosition();
			}
			waitTime = WaitTimeObject.startTime(0.2f);
		}
		else if (state == STATE_UNIT_INFO_DETAIL)
		{
			// The detail view hides the act window and banner, blocks drag and fades in; the exit
			// restores all of them.
			uiActWindow.setActive(false);
			BannerAreaObject.Get().setBannerActice(false, 0f);
			uiUnitDetailInfoWindow.open();
			dragArea.setState(0);
			fade.fadeIn();
		}
		else if (state == STATE_UNIT_EQUIP_WEAPON_INFO)
		{
			dragArea.setState(0);
			uiActiveBattleWindow.setActive(false);
			uiWeaponChangeWindow.open(actionUnit);
		}
		else if (state == STATE_UNIT_WEAPON_SELECT)
		{
			// The weapon choice is made with the actor's move-blocking skill switched off.
			dragArea.setState(0);
			actionUnit.setNonMoveSkill(false);
			int mapChipDistance = MapUtil.getMapChipDistance(actionUnit, attackTargetUnit);
			// Within 3 chips the camera aims between the two units with integer halves, one row
			// up. Actor (2,5) and target (3,7) give (2, 7). Farther apart, it aims two rows past
			// the target.
			if (mapChipDistance <= 3)
			{
				MapChipObject actionChip = actionUnit.getNowMapChip();
				MapChipObject targetChip = attackTargetUnit.getNowMapChip();
				setMapMove((actionChip.posX + targetChip.posX) / 2, (actionChip.posY + targetChip.posY) / 2 + 1, 1f, 0f);
			}
			else
			{
				MapChipObject targetChip = attackTargetUnit.getNowMapChip();
				setMapMove(targetChip.posX, targetChip.posY + 2, 1f, 0f);
			}
			actionUnit.setMapChipFlash(3, 0f);
			attackTargetUnit.setMapChipFlash(1, 0f);
			// Both sides start able to attack. The target loses its counter if it is stunned, if
			// it is a non-growing unit with aiCounterAttack 1, or if its range does not cover the
			// distance.
			actionUnit.attackFlag = true;
			attackTargetUnit.attackFlag = true;
			int mapChipDistance2 = MapUtil.getMapChipDistance(actionUnit, attackTargetUnit);
			if (attackTargetUnit.stanFlag)
			{
				attackTargetUnit.attackFlag = false;
			}
			else if (!attackTargetUnit.growFlag && attackTargetUnit.aiCounterAttack == 1)
			{
				attackTargetUnit.attackFlag = false;
			}
			else if (!attackTargetUnit.checkAttackRange(mapChipDistance2))
			{
				attackTargetUnit.attackFlag = false;
			}
			if (actionUnit.autoFlag)
			{
				uiWeaponChangeWindow.setAutoFlag(true);
			}
			else
			{
				uiWeaponChangeWindow.setAutoFlag(false);
			}
			uiWeaponChangeWindow.open(actionUnit, attackTargetUnit, mapChipDistance2, false);
			// The units turn to face each other along x. When they share a column, facing is left
			// unchanged.
			if (actionUnit.getNowMapChip().posX < attackTargetUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionRight();
				attackTargetUnit.setDirectionLeft();
			}
			else if (actionUnit.getNowMapChip().posX > attackTargetUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionLeft();
				attackTargetUnit.setDirectionRight();
			}
			// Tutorial step 3 advances to 13 only when the attacker has unit id 0.
			if (tutorialButtonState == 3 && actionUnit.checkUnitId(0))
			{
				tutorialButtonState = 13;
			}
		}
		else if (state == STATE_UNIT_COUNTER_SELECT)
		{
			actionUnit.setNonMoveSkill(false);
			int mapChipDistance = MapUtil.getMapChipDistance(actionUnit, attackTargetUnit);
			if (mapChipDistance <= 3)
			{
				MapChipObject actionChip = actionUnit.getNowMapChip();
				MapChipObject targetChip = attackTargetUnit.getNowMapChip();
				setMapMove((actionChip.posX + targetChip.posX) / 2, (actionChip.posY + targetChip.posY) / 2 + 1, 1f, 0f);
			}
			else
			{
				MapChipObject targetChip = attackTargetUnit.getNowMapChip();
				setMapMove(targetChip.posX, targetChip.posY + 2, 1f, 0f);
			}
			actionUnit.setMapChipFlash(3, 0f);
			attackTargetUnit.setMapChipFlash(1, 0f);
			actionUnit.attackFlag = true;
			attackTargetUnit.attackFlag = true;
			int mapChipDistance2 = MapUtil.getMapChipDistance(actionUnit, attackTargetUnit);
			if (attackTargetUnit.stanFlag)
			{
				attackTargetUnit.attackFlag = false;
			}
			else if (!attackTargetUnit.growFlag && attackTargetUnit.aiCounterAttack == 1)
			{
				attackTargetUnit.attackFlag = false;
			}
			else
			{
				attackTargetUnit.attackFlag = false;
				// The counter check widens the distance by the attacker's width, trying distance +
				// 0 up to sizeWidth - 1. At distance 2 and width 2, against a range of 3 only, 2
				// fails and 3 succeeds, so 3 goes to the window. A width of 0 leaves the counter
				// off.
				for (int widthIndex = 0; widthIndex < actionUnit.sizeWidth; widthIndex++)
				{
					if (attackTargetUnit.checkAttackRange(mapChipDistance2 + widthIndex))
					{
						attackTargetUnit.attackFlag = true;
						mapChipDistance2 += widthIndex;
						break;
					}
				}
			}
			if (attackTargetUnit.autoFlag)
			{
				uiWeaponChangeWindow.setAutoFlag(true);
			}
			else
			{
				uiWeaponChangeWindow.setAutoFlag(false);
			}
			// The window is opened from the counter side: the target is passed first and the last
			// argument is true. The auto flag follows the target.
			uiWeaponChangeWindow.open(attackTargetUnit, actionUnit, mapChipDistance2, true);
			if (actionUnit.getNowMapChip().posX < attackTargetUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionRight();
				attackTargetUnit.setDirectionLeft();
			}
			else if (actionUnit.getNowMapChip().posX > attackTargetUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionLeft();
				attackTargetUnit.setDirectionRight();
			}
			if (tutorialButtonState == 3 && attackTargetUnit.checkUnitId(0))
			{
				tutorialButtonState = 13;
			}
		}
		else if (state == STATE_UNIT_CANE_SELECT)
		{
			dragArea.setState(0);
			MapChipObject targetChip = attackTargetUnit.getNowMapChip();
			setMapMove(targetChip.posX, targetChip.posY + 2, 1f, 0f);
			actionUnit.setMapChipFlash(3, 0f);
			attackTargetUnit.setMapChipFlash(2, 0f);
			int mapChipDistance = MapUtil.getMapChipDistance(actionUnit, attackTargetUnit);
			// The staff window mode comes from the situation: 0 for the HP-heal result type,
			// otherwise 1 for poison, 2 for stun, 3 for anything else.
			if (itemResultType == DefineData.ITEM_RESULT_USE_HEAL_1)
			{
				uiCaneChangeWindow.open(actionUnit, attackTargetUnit, mapChipDistance, 0);
			}
			else if (attackTargetUnit.poisonFlag)
			{
				uiCaneChangeWindow.open(actionUnit, attackTargetUnit, mapChipDistance, 1);
			}
			else if (attackTargetUnit.stanFlag)
			{
				uiCaneChangeWindow.open(actionUnit, attackTargetUnit, mapChipDistance, 2);
			}
			else
			{
				uiCaneChangeWindow.open(actionUnit, attackTargetUnit, mapChipDistance, 3);
			}
			if (actionUnit.getNowMapChip().posX < attackTargetUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionRight();
				attackTargetUnit.setDirectionLeft();
			}
			else if (actionUnit.getNowMapChip().posX > attackTargetUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionLeft();
				attackTargetUnit.setDirectionRight();
			}
		}
		else if (state == STATE_UNIT_ATTACK_SELECT)
		{
			titleWindow.setTextTitle("誰を攻撃しますか？");
			titleWindow.open();
			goUnitCamera(actionUnit);
			// drawAttackRange takes 0 in the command menu, 1 for picking an attack target and 2
			// for picking a heal target.
			drawAttackRange(1);
			cancelButton = UiUnitCommandButton.CreateObject(base.gameObject, 3, 40f, 0f - GlobalData.Get().screenHeight / 2f + 50f);
			MyEventListener.Get(cancelButton.gameObject).onUp = onCancelButton;
			cancelButton.open(0f);
		}
		else if (state == STATE_UNIT_HEAL_SELECT)
		{
			if (itemResultType == DefineData.ITEM_RESULT_USE_HEAL_1)
			{
				titleWindow.setTextTitle("誰のHPを回復しますか？");
			}
			else
			{
				titleWindow.setTextTitle("誰を治療しますか？");
			}
			titleWindow.open();
			goUnitCamera(actionUnit);
			drawAttackRange(2);
			cancelButton = UiUnitCommandButton.CreateObject(base.gameObject, 3, 40f, 0f - GlobalData.Get().screenHeight / 2f + 50f);
			MyEventListener.Get(cancelButton.gameObject).onUp = onCancelButton;
			cancelButton.open(0f);
		}
		else if (state == STATE_NPC_BATTLE_WAIT)
		{
			// Scripted or automatic battle preview: the camera goes to the target, the actor
			// flashes 1, and the target flashes 2 for a heal or 1 for an attack.
			MapChipObject targetChip = attackTargetUnit.getNowMapChip();
			setMapMove(targetChip.posX, targetChip.posY, 1f, 0f);
			actionUnit.setMapChipFlash(1, 0f);
			if (battleHealFlag)
			{
				attackTargetUnit.setMapChipFlash(2, 0f);
			}
			else
			{
				attackTargetUnit.setMapChipFlash(1, 0f);
			}
			if (actionUnit.getNowMapChip().posX < attackTargetUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionRight();
				attackTargetUnit.setDirectionLeft();
			}
			else if (actionUnit.getNowMapChip().posX > attackTargetUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionLeft();
				attackTargetUnit.setDirectionRight();
			}
			// For attacks, each side may strike only if it is not stunned and has at least one
			// usable weapon at the exact distance.
			if (!battleHealFlag)
			{
				int mapChipDistance = MapUtil.getMapChipDistance(actionUnit, attackTargetUnit);
				int weaponNumber = 0;
				if (!actionUnit.stanFlag)
				{
					weaponNumber = actionUnit.getAttackPossibleWeaponNumber(mapChipDistance, mapChipDistance);
				}
				if (0 < weaponNumber)
				{
					actionUnit.attackFlag = true;
				}
				else
				{
					actionUnit.attackFlag = false;
				}
				weaponNumber = 0;
				if (!attackTargetUnit.stanFlag)
				{
					weaponNumber = attackTargetUnit.getAttackPossibleWeaponNumber(mapChipDistance, mapChipDistance);
				}
				if (0 < weaponNumber)
				{
					attackTargetUnit.attackFlag = true;
				}
				else
				{
					attackTargetUnit.attackFlag = false;
				}
			}
			// The wait scales with game speed: 0.8 / gameSpeed seconds.
			waitTime = WaitTimeObject.startTime(0.8f / GlobalData.Get().gameSpeed);
		}
		else if (state == STATE_BATTLE_LOADING)
		{
			// Battle loading works out the whole exchange now, and the animation only replays what
			// is stored in battleManager.
			dragArea.setState(0);
			uiActiveBattleWindow.setActive(false);
			noDrawSkillAll();
			clearBackState();
			eventBattleFlag = false;
			interruptSaveFlag = true;
			// interruptFlag 1 marks a resumed interrupted battle. Nothing is recomputed and the
			// flag becomes 99.
			if (interruptFlag != 1)
			{
				battleManager.setActive(true);
				// Units held back with aiNearAttack 1 are released to 0 once they fight, and both
				// sides' linked units are woken.
				if (actionUnit.aiNearAttack == 1)
				{
					actionUnit.aiNearAttack = 0;
				}
				if (attackTargetUnit.aiNearAttack == 1)
				{
					attackTargetUnit.aiNearAttack = 0;
				}
				aiLink(actionUnit.aiLinkId);
				aiLink(attackTargetUnit.aiLinkId);
				int attackAttribute = actionUnit.attribute;
				int defenseAttribute = attackTargetUnit.attribute;
				int attackUseCount = 0;
				int defenseUseCount = 0;
				weaponZeroFlag = 0;
				attackUnit = actionUnit;
				defenseUnit = attackTargetUnit;
				firstAttackFlag = false;
				// Skill 0 serves as the no-skill value, which is why the checks below compare ids
				// with 0.
				SkillMasterData.Data firstAttackSkill = SkillMasterData.Get(0);
				if (!battleHealFlag)
				{
					// Any sleep on either side ends when an attack starts.
					if (actionUnit.sleepFlag)
					{
						actionUnit.setSleep(false);
					}
					if (attackTargetUnit.sleepFlag)
					{
						attackTargetUnit.setSleep(false);
					}
					bool attackEnable = true;
					bool counterEnable = true;
					bool attackDouble = false;
					bool defenseDouble = false;
					bool normalOrder = true;
					SkillMasterData.Data attackDoubleSkill = SkillMasterData.Get(0);
					SkillMasterData.Data defenseDoubleSkill = attackDoubleSkill;
					bool defenseDead1 = false;
					bool attackDead1 = false;
					bool defenseDead2 = false;
					bool attackDead2 = false;
					bool attackMiss1 = false;
					bool defenseMiss1 = false;
					bool attackMiss2 = false;
					bool defenseMiss2 = false;
					bool attackCritical1 = false;
					bool defenseCritical1 = false;
					bool attackCritical2 = false;
					bool defenseCritical2 = false;
					bool attackGuard1 = false;
					bool defenseGuard1 = false;
					bool attackGuard2 = false;
					bool defenseGuard2 = false;
					int attackAbnormal1 = DefineData.ABNORMAL_STATE_NON;
					int defenseAbnormal1 = DefineData.ABNORMAL_STATE_NON;
					int attackAbnormal2 = DefineData.ABNORMAL_STATE_NON;
					int defenseAbnormal2 = DefineData.ABNORMAL_STATE_NON;
					int attackDamage1 = 0;
					int defenseDamage1 = 0;
					int attackDamage2 = 0;
					int defenseDamage2 = 0;
					int attackDrain1 = 0;
					int defenseDrain1 = 0;
					int attackDrain2 = 0;
					int defenseDrain2 = 0;
					int terrainAvoid = 0;
					// If both can attack and the defender has a first-strike skill, the roles
					// swap. attackUnit becomes the original target, and normalOrder false is
					// passed to every hit, damage and critical check.
					if (attackUnit.attackFlag && defenseUnit.attackFlag)
					{
						firstAttackSkill = defenseUnit.checkSkillFirstAttack();
						if (firstAttackSkill.id != 0)
						{
							attackUnit = attackTargetUnit;
							defenseUnit = actionUnit;
							firstAttackFlag = true;
							attackAttribute = attackUnit.attribute;
							defenseAttribute = defenseUnit.attribute;
							normalOrder = false;
						}
					}
					// attackEnable is false when the striker cannot attack, for example when it is
					// stunned.
					if (!attackUnit.attackFlag)
					{
						attackEnable = false;
					}
					// A double attack comes from a skill, or from speed at least twice the foe's;
					// either is blocked by the foe's prevent skill. Speed 20 against 10 doubles,
					// while 19 against 10 does not.
					if (attackUnit.attackFlag)
					{
						attackDoubleSkill = attackUnit.checkSkillDoubleAttack(true);
						if (attackDoubleSkill.id != 0)
						{
							if (!defenseUnit.checkSkillPreventDoubleAttack())
							{
								attackDouble = true;
							}
						}
						else if (attackUnit.getParamSpeed() >= defenseUnit.getParamSpeed() * 2 && !defenseUnit.checkSkillPreventDoubleAttack())
						{
							attackDouble = true;
						}
					}
					if (defenseUnit.attackFlag)
					{
						defenseDoubleSkill = defenseUnit.checkSkillDoubleAttack(true);
						if (defenseDoubleSkill.id != 0)
						{
							if (!attackUnit.checkSkillPreventDoubleAttack())
							{
								defenseDouble = true;
							}
						}
						else if (defenseUnit.getParamSpeed() >= attackUnit.getParamSpeed() * 2 && !attackUnit.checkSkillPreventDoubleAttack())
						{
							defenseDouble = true;
						}
					}
					if (attackUnit.attackFlag)
					{
						// Defender triggers fire and its terrain avoid is read before the hit
						// roll.
						defenseUnit.exeSkillBattleTriggerDT(1, attackUnit);
						terrainAvoid = defenseUnit.getTerrainAvoid();
						if (MapUtil.checkBattleHitSuccess(attackUnit, defenseUnit, terrainAvoid, normalOrder))
						{
							attackUnit.exeSkillBattleTriggerAT(1, defenseUnit);
							defenseUnit.exeSkillBattleTriggerReflection(1, attackUnit);
							attackDamage1 = MapUtil.getAttackDamage(attackUnit, defenseUnit, 1, 0, normalOrder);
							if (MapUtil.checkBattleCriticalSuccess(attackUnit, defenseUnit, normalOrder))
							{
								attackCritical1 = true;
								// A critical multiplies by 1.5 and truncates: 15 becomes 22.
								attackDamage1 = (int)(attackDamage1 * 1.5f);
							}
							// Damage of 0 or less counts as a guard: it is set to 0 and the
							// striker's status-inflicting triggers for that hit are removed.
							if (attackDamage1 <= 0)
							{
								attackGuard1 = true;
								attackDamage1 = 0;
								attackUnit.deleteAbnormalSkillBattleTriggerATList(1);
							}
							SkillMasterData.Data attackDrainSkill1 = attackUnit.checkSkillBattleTriggerAT(1, SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL);
							if (attackDrainSkill1.type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL)
							{
								// Drain is damage times param[1] percent, capped at the striker's
								// missing HP. Damage 30 with 50% drains 15, but only 10 if the
								// striker is missing 10 HP.
								attackDrain1 += attackDamage1 * attackDrainSkill1.param[1] / 100;
								int attackDrainLimit1 = attackUnit.getParamHpMax() - attackUnit.getParamHpNow();
								if (attackDrainLimit1 < attackDrain1)
								{
									attackDrain1 = attackDrainLimit1;
								}
							}
							// Reflection adds only when the hit does not kill.
							if (attackDamage1 < defenseUnit.hpNow)
							{
								attackDrain1 += MapUtil.checkSkillReflection(attackUnit, defenseUnit, 1, attackDamage1);
							}
							List<SkillMasterData.Data> attackTriggerList1 = attackUnit.getSkillBattleTriggerATList(1);
							for (int i = 0; i < attackTriggerList1.Count; i++)
							{
								// Poison, stun and darkness mark this hit's status for display.
								// Stun, including the attack-up-and-stun skill, clears the foe's
								// attackFlag so it cannot strike back. Darkness lowers the foe's
								// hit only if it is not already dark. Other triggers go to
								// battleManager for display.
								if (attackTriggerList1[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON)
								{
									attackAbnormal1 = DefineData.ABNORMAL_STATE_POISON;
								}
								else if (attackTriggerList1[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN)
								{
									attackAbnormal1 = DefineData.ABNORMAL_STATE_STAN;
									defenseUnit.attackFlag = false;
								}
								else if (attackTriggerList1[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK)
								{
									attackAbnormal1 = DefineData.ABNORMAL_STATE_DARK;
									if (!defenseUnit.darkFlag)
									{
										defenseUnit.addParamAddHit(0 - attackTriggerList1[i].param[1]);
									}
								}
								else if (attackTriggerList1[i].type == SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN)
								{
									attackAbnormal1 = DefineData.ABNORMAL_STATE_STAN;
									defenseUnit.attackFlag = false;
								}
								else
								{
									battleManager.setSkillTriggerAttackAT(1, attackTriggerList1[i]);
								}
							}
						}
						else
						{
							attackMiss1 = true;
							attackDamage1 = 0;
						}
						// Weapon uses are counted unless the luck non-cost skill triggered. A hit
						// always counts, and a miss counts only for weapon types outside the
						// listed set.
						SkillMasterData.Data attackLuckSkill1 = attackUnit.checkSkillBattleTriggerAT(1, SkillTypeDefine.SKILL_TYPE_RANDOM_LUCK_NON_COST_ATTACK);
						if (attackLuckSkill1.type == SkillTypeDefine.SKILL_TYPE_NON)
						{
							int attackWeaponType1 = attackUnit.getEquipWeaponType();
							if (!attackMiss1 || (attackWeaponType1 != 1 && attackWeaponType1 != 2 && attackWeaponType1 != 3 && attackWeaponType1 != 5 && attackWeaponType1 != 10 && attackWeaponType1 != 12 && attackWeaponType1 != 13))
							{
								attackUseCount++;
							}
						}
					}
					// Counter decision in order: a kill ends the exchange and cancels the
					// attacker's double; a non-growing unit with aiCounterAttack 1 never counters;
					// an out-of-range defender cannot; otherwise it counters if its attackFlag
					// survived the first hit.
					if (defenseUnit.hpNow <= attackDamage1)
					{
						counterEnable = false;
						defenseDead1 = true;
						attackDouble = false;
						SkillMasterData.Data deadHealSkill1 = attackUnit.checkSkill(SkillTypeDefine.SKILL_TYPE_ATTACK_ENEMY_DEAD_HEAL);
						if (deadHealSkill1.type == SkillTypeDefine.SKILL_TYPE_ATTACK_ENEMY_DEAD_HEAL)
						{
							// The kill-heal skill sets a heal of param[0] percent of max HP,
							// applied when totals are taken. Max 60 at 25% gives 15.
							attackUnit.battleFinishHealValue = attackUnit.getParamHpMax() * deadHealSkill1.param[0] / 100;
						}
					}
					else if (!defenseUnit.growFlag && defenseUnit.aiCounterAttack == 1)
					{
						counterEnable = false;
						defenseUnit.attackFlag = false;
					}
					else if (!defenseUnit.checkAttackRange(MapUtil.getMapChipDistance(attackUnit, defenseUnit)))
					{
						counterEnable = false;
						defenseUnit.attackFlag = false;
					}
					else if (defenseUnit.attackFlag)
					{
						attackUnit.exeSkillBattleTriggerDT(1, defenseUnit);
						terrainAvoid = attackUnit.getTerrainAvoid();
						if (MapUtil.checkBattleHitSuccess(defenseUnit, attackUnit, terrainAvoid, !normalOrder))
						{
							defenseUnit.exeSkillBattleTriggerAT(1, attackUnit);
							attackUnit.exeSkillBattleTriggerReflection(1, defenseUnit);
							// The fourth argument is the damage the striker has already taken in
							// this exchange; here that is the first hit.
							defenseDamage1 = MapUtil.getAttackDamage(defenseUnit, attackUnit, 1, attackDamage1, !normalOrder);
							if (MapUtil.checkBattleCriticalSuccess(defenseUnit, attackUnit, !normalOrder))
							{
								defenseCritical1 = true;
								defenseDamage1 = (int)(defenseDamage1 * 1.5f);
							}
							if (defenseDamage1 <= 0)
							{
								defenseGuard1 = true;
								defenseDamage1 = 0;
								defenseUnit.deleteAbnormalSkillBattleTriggerATList(1);
							}
							if (attackUnit.hpNow <= defenseDamage1)
							{
								attackDead1 = true;
							}
							SkillMasterData.Data defenseDrainSkill1 = defenseUnit.checkSkillBattleTriggerAT(1, SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL);
							if (defenseDrainSkill1.type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL)
							{
								defenseDrain1 += defenseDamage1 * defenseDrainSkill1.param[1] / 100;
								// The defender's drain cap adds the first hit it took. Max 50,
								// current 40 and attackDamage1 12 give a cap of 22.
								int defenseDrainLimit1 = defenseUnit.getParamHpMax() - defenseUnit.getParamHpNow() + attackDamage1;
								if (defenseDrainLimit1 < defenseDrain1)
								{
									defenseDrain1 = defenseDrainLimit1;
								}
							}
							if (defenseDamage1 < attackUnit.hpNow)
							{
								defenseDrain1 += MapUtil.checkSkillReflection(defenseUnit, attackUnit, 1, defenseDamage1);
							}
							List<SkillMasterData.Data> defenseTriggerList1 = defenseUnit.getSkillBattleTriggerATList(1);
							for (int i = 0; i < defenseTriggerList1.Count; i++)
							{
								if (defenseTriggerList1[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON)
								{
									defenseAbnormal1 = DefineData.ABNORMAL_STATE_POISON;
								}
								else if (defenseTriggerList1[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN)
								{
									defenseAbnormal1 = DefineData.ABNORMAL_STATE_STAN;
									attackUnit.attackFlag = false;
								}
								else if (defenseTriggerList1[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK)
								{
									defenseAbnormal1 = DefineData.ABNORMAL_STATE_DARK;
									if (!attackUnit.darkFlag)
									{
										attackUnit.addParamAddHit(0 - defenseTriggerList1[i].param[1]);
									}
								}
								else if (defenseTriggerList1[i].type == SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN)
								{
									defenseAbnormal1 = DefineData.ABNORMAL_STATE_STAN;
									attackUnit.attackFlag = false;
								}
								else
								{
									battleManager.setSkillTriggerDefenseAT(1, defenseTriggerList1[i]);
								}
							}
						}
						else
						{
							defenseMiss1 = true;
							defenseDamage1 = 0;
						}
						SkillMasterData.Data defenseLuckSkill1 = defenseUnit.checkSkillBattleTriggerAT(1, SkillTypeDefine.SKILL_TYPE_RANDOM_LUCK_NON_COST_ATTACK);
						if (defenseLuckSkill1.type == SkillTypeDefine.SKILL_TYPE_NON)
						{
							int defenseWeaponType1 = defenseUnit.getEquipWeaponType();
							if (!defenseMiss1 || (defenseWeaponType1 != 1 && defenseWeaponType1 != 2 && defenseWeaponType1 != 3 && defenseWeaponType1 != 5 && defenseWeaponType1 != 10 && defenseWeaponType1 != 12 && defenseWeaponType1 != 13))
							{
								defenseUseCount++;
							}
						}
					}
					else
					{
						counterEnable = false;
						defenseDamage1 = 0;
					}
					if (attackDouble)
					{
						// The second strike needs the attacker still able to act (a counter stun
						// clears attackFlag), alive after the counter once its drain is counted,
						// and a defender not killed by the first hit.
						if (attackUnit.attackFlag && defenseDamage1 < attackUnit.hpNow + attackDrain1 && !defenseDead1)
						{
							defenseUnit.exeSkillBattleTriggerDT(2, attackUnit);
							terrainAvoid = defenseUnit.getTerrainAvoid();
							if (MapUtil.checkBattleHitSuccess(attackUnit, defenseUnit, terrainAvoid, normalOrder))
							{
								attackUnit.exeSkillBattleTriggerAT(2, defenseUnit);
								defenseUnit.exeSkillBattleTriggerReflection(2, attackUnit);
								attackDamage2 = MapUtil.getAttackDamage(attackUnit, defenseUnit, 2, defenseDamage1, normalOrder);
								if (MapUtil.checkBattleCriticalSuccess(attackUnit, defenseUnit, normalOrder))
								{
									attackCritical2 = true;
									attackDamage2 = (int)(attackDamage2 * 1.5f);
								}
								if (attackDamage2 <= 0)
								{
									attackGuard2 = true;
									attackDamage2 = 0;
									attackUnit.deleteAbnormalSkillBattleTriggerATList(2);
								}
								SkillMasterData.Data attackDrainSkill2 = attackUnit.checkSkillBattleTriggerAT(2, SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL);
								if (attackDrainSkill2.type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL)
								{
									attackDrain2 += attackDamage2 * attackDrainSkill2.param[1] / 100;
									// The cap grows by the counter damage the attacker took.
									int attackDrainLimit2 = attackUnit.getParamHpMax() - attackUnit.getParamHpNow() + defenseDamage1;
									if (attackDrainLimit2 < attackDrain2)
									{
										attackDrain2 = attackDrainLimit2;
									}
								}
								// Reflection on the second hit needs both hits together to leave
								// the defender alive.
								if (attackDamage1 + attackDamage2 < defenseUnit.hpNow)
								{
									attackDrain2 += MapUtil.checkSkillReflection(attackUnit, defenseUnit, 2, attackDamage2);
								}
								List<SkillMasterData.Data> attackTriggerList2 = attackUnit.getSkillBattleTriggerATList(2);
								for (int i = 0; i < attackTriggerList2.Count; i++)
								{
									if (attackTriggerList2[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON)
									{
										attackAbnormal2 = DefineData.ABNORMAL_STATE_POISON;
									}
									else if (attackTriggerList2[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN)
									{
										attackAbnormal2 = DefineData.ABNORMAL_STATE_STAN;
										defenseUnit.attackFlag = false;
									}
									else if (attackTriggerList2[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK)
									{
										// Darkness from a second hit only records the state; the
										// hit penalty is applied only in the first-hit branches.
										attackAbnormal2 = DefineData.ABNORMAL_STATE_DARK;
									}
									else if (attackTriggerList2[i].type == SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN)
									{
										attackAbnormal2 = DefineData.ABNORMAL_STATE_STAN;
										defenseUnit.attackFlag = false;
									}
									else
									{
										battleManager.setSkillTriggerAttackAT(2, attackTriggerList2[i]);
									}
								}
							}
							else
							{
								attackMiss2 = true;
							}
							// The defender dies on the second hit when both hits reach its hp plus
							// the first counter's drain.
							if (defenseUnit.hpNow + defenseDrain1 <= attackDamage1 + attackDamage2)
							{
								defenseDead2 = true;
								SkillMasterData.Data deadHealSkill2 = attackUnit.checkSkill(SkillTypeDefine.SKILL_TYPE_ATTACK_ENEMY_DEAD_HEAL);
								if (deadHealSkill2.type == SkillTypeDefine.SKILL_TYPE_ATTACK_ENEMY_DEAD_HEAL)
								{
									attackUnit.battleFinishHealValue = attackUnit.getParamHpMax() * deadHealSkill2.param[0] / 100;
								}
							}
							SkillMasterData.Data attackLuckSkill2 = attackUnit.checkSkillBattleTriggerAT(2, SkillTypeDefine.SKILL_TYPE_RANDOM_LUCK_NON_COST_ATTACK);
							if (attackLuckSkill2.type == SkillTypeDefine.SKILL_TYPE_NON)
							{
								int attackWeaponType2 = attackUnit.getEquipWeaponType();
								if (!attackMiss2 || (attackWeaponType2 != 1 && attackWeaponType2 != 2 && attackWeaponType2 != 3 && attackWeaponType2 != 5 && attackWeaponType2 != 10 && attackWeaponType2 != 12 && attackWeaponType2 != 13))
								{
									attackUseCount++;
								}
							}
						}
						else
						{
							attackDouble = false;
						}
					}
					if (defenseDouble)
					{
						// The defender's second strike needs the defender able to act, alive
						// against both attacker hits once its drain is counted, and an attacker
						// not killed by the first counter.
						if (defenseUnit.attackFlag && attackDamage1 + attackDamage2 < defenseUnit.hpNow + defenseDrain1 && !attackDead1)
						{
							attackUnit.exeSkillBattleTriggerDT(2, defenseUnit);
							terrainAvoid = attackUnit.getTerrainAvoid();
							if (MapUtil.checkBattleHitSuccess(defenseUnit, attackUnit, terrainAvoid, !normalOrder))
							{
								defenseUnit.exeSkillBattleTriggerAT(2, attackUnit);
								attackUnit.exeSkillBattleTriggerReflection(2, defenseUnit);
								// Damage the defender has taken so far: both attacker hits minus
								// its first drain.
								defenseDamage2 = MapUtil.getAttackDamage(defenseUnit, attackUnit, 2, attackDamage1 + attackDamage2 - defenseDrain1, !normalOrder);
								if (MapUtil.checkBattleCriticalSuccess(defenseUnit, attackUnit, !normalOrder))
								{
									defenseCritical2 = true;
									defenseDamage2 = (int)(defenseDamage2 * 1.5f);
								}
								if (defenseDamage2 <= 0)
								{
									defenseGuard2 = true;
									defenseDamage2 = 0;
									defenseUnit.deleteAbnormalSkillBattleTriggerATList(2);
								}
								SkillMasterData.Data defenseDrainSkill2 = defenseUnit.checkSkillBattleTriggerAT(2, SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL);
								if (defenseDrainSkill2.type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL)
								{
									defenseDrain2 += defenseDamage2 * defenseDrainSkill2.param[1] / 100;
									int defenseDrainLimit2 = defenseUnit.getParamHpMax() - defenseUnit.getParamHpNow() + attackDamage1 + attackDamage2 - defenseDrain1;
									if (defenseDrainLimit2 < defenseDrain2)
									{
										defenseDrain2 = defenseDrainLimit2;
									}
								}
								if (defenseDamage1 + defenseDamage2 < attackUnit.hpNow)
								{
									defenseDrain2 += MapUtil.checkSkillReflection(defenseUnit, attackUnit, 2, defenseDamage2);
								}
								List<SkillMasterData.Data> defenseTriggerList2 = defenseUnit.getSkillBattleTriggerATList(2);
								for (int i = 0; i < defenseTriggerList2.Count; i++)
								{
									if (defenseTriggerList2[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON)
									{
										defenseAbnormal2 = DefineData.ABNORMAL_STATE_POISON;
									}
									else if (defenseTriggerList2[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN)
									{
										defenseAbnormal2 = DefineData.ABNORMAL_STATE_STAN;
										attackUnit.attackFlag = false;
									}
									else if (defenseTriggerList2[i].type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK)
									{
										defenseAbnormal2 = DefineData.ABNORMAL_STATE_DARK;
									}
									else if (defenseTriggerList2[i].type == SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN)
									{
										defenseAbnormal2 = DefineData.ABNORMAL_STATE_STAN;
										attackUnit.attackFlag = false;
									}
									else
									{
										battleManager.setSkillTriggerDefenseAT(2, defenseTriggerList2[i]);
									}
								}
							}
							else
							{
								defenseMiss2 = true;
							}
							// The attacker is killed on the defender's second hit when both
							// counters reach its hp plus all its drain.
							if (attackUnit.hpNow + attackDrain1 + attackDrain2 <= defenseDamage1 + defenseDamage2)
							{
								attackDead2 = true;
							}
							if (defenseUnit.checkSkillBattleTriggerAT(2, SkillTypeDefine.SKILL_TYPE_RANDOM_LUCK_NON_COST_ATTACK).type == SkillTypeDefine.SKILL_TYPE_NON)
							{
								int defenseWeaponType2 = defenseUnit.getEquipWeaponType();
								if (!defenseMiss2 || (defenseWeaponType2 != 1 && defenseWeaponType2 != 2 && defenseWeaponType2 != 3 && defenseWeaponType2 != 5 && defenseWeaponType2 != 10 && defenseWeaponType2 != 12 && defenseWeaponType2 != 13))
								{
									defenseUseCount++;
								}
							}
						}
						else
						{
							defenseDouble = false;
						}
					}
					// Gross totals of this exchange; drain and the kill heal are subtracted later
					// into damageAttackAll and damageDefenseAll.
					damageDefense = attackDamage1 + attackDamage2;
					damageAttack = defenseDamage1 + defenseDamage2;
					drainAttack = attackDrain1 + attackDrain2;
					drainDefense = defenseDrain1 + defenseDrain2;
					shortDrawAttack = 0;
					// The short map effect code is 1 for a miss, 2 for a guard, 3 for a critical,
					// 0 for none. Guard and miss apply only when no damage landed.
					// STATE_BATTLE_RESULT_2 maps these codes to effects.
					if (damageAttack == 0)
					{
						if (defenseGuard1 || defenseGuard2)
						{
							shortDrawAttack = 2;
						}
						else if (defenseMiss1 || defenseMiss2)
						{
							shortDrawAttack = 1;
						}
					}
					else if (defenseCritical1 || defenseCritical2)
					{
						shortDrawAttack = 3;
					}
					shortDrawDefense = 0;
					if (damageDefense == 0)
					{
						if (attackGuard1 || attackGuard2)
						{
							shortDrawDefense = 2;
						}
						else if (attackMiss1 || attackMiss2)
						{
							shortDrawDefense = 1;
						}
					}
					else if (attackCritical1 || attackCritical2)
					{
						shortDrawDefense = 3;
					}
					// HP bars get screen sides by attribute. An ATTRIBUTE_OTHER attacker is drawn
					// on the enemy side and its foe on the ally side. An OTHER defender is drawn
					// as the enemy. Otherwise the side follows the attacker's attribute. All
					// values are fractions of max HP.
					if (attackAttribute == UnitObject.ATTRIBUTE_OTHER)
					{
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ENEMY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), (float)defenseDamage1 / attackUnit.getParamHpMax(), (float)defenseDamage2 / attackUnit.getParamHpMax());
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), (float)attackDamage1 / defenseUnit.getParamHpMax(), (float)attackDamage2 / defenseUnit.getParamHpMax());
						battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ENEMY, (float)attackDrain1 / attackUnit.getParamHpMax(), (float)attackDrain2 / attackUnit.getParamHpMax());
						battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ALLY, (float)defenseDrain1 / defenseUnit.getParamHpMax(), (float)defenseDrain2 / defenseUnit.getParamHpMax());
						battleManager.setData(BattleUnitObject.ATTRIBUTE_ENEMY, attackEnable, counterEnable);
					}
					else if (defenseAttribute == UnitObject.ATTRIBUTE_OTHER)
					{
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), (float)defenseDamage1 / attackUnit.getParamHpMax(), (float)defenseDamage2 / attackUnit.getParamHpMax());
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ENEMY, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), (float)attackDamage1 / defenseUnit.getParamHpMax(), (float)attackDamage2 / defenseUnit.getParamHpMax());
						battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ALLY, (float)attackDrain1 / attackUnit.getParamHpMax(), (float)attackDrain2 / attackUnit.getParamHpMax());
						battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ENEMY, (float)defenseDrain1 / defenseUnit.getParamHpMax(), (float)defenseDrain2 / defenseUnit.getParamHpMax());
						battleManager.setData(BattleUnitObject.ATTRIBUTE_ALLY, attackEnable, counterEnable);
					}
					else if (attackAttribute == UnitObject.ATTRIBUTE_ALLY)
					{
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), (float)defenseDamage1 / attackUnit.getParamHpMax(), (float)defenseDamage2 / attackUnit.getParamHpMax());
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ENEMY, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), (float)attackDamage1 / defenseUnit.getParamHpMax(), (float)attackDamage2 / defenseUnit.getParamHpMax());
						battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ALLY, (float)attackDrain1 / attackUnit.getParamHpMax(), (float)attackDrain2 / attackUnit.getParamHpMax());
						battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ENEMY, (float)defenseDrain1 / defenseUnit.getParamHpMax(), (float)defenseDrain2 / defenseUnit.getParamHpMax());
						battleManager.setData(BattleUnitObject.ATTRIBUTE_ALLY, attackEnable, counterEnable);
					}
					else if (attackAttribute == UnitObject.ATTRIBUTE_ENEMY)
					{
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ENEMY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), (float)defenseDamage1 / attackUnit.getParamHpMax(), (float)defenseDamage2 / attackUnit.getParamHpMax());
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), (float)attackDamage1 / defenseUnit.getParamHpMax(), (float)attackDamage2 / defenseUnit.getParamHpMax());
						battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ENEMY, (float)attackDrain1 / attackUnit.getParamHpMax(), (float)attackDrain2 / attackUnit.getParamHpMax());
						battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ALLY, (float)defenseDrain1 / defenseUnit.getParamHpMax(), (float)defenseDrain2 / defenseUnit.getParamHpMax());
						battleManager.setData(BattleUnitObject.ATTRIBUTE_ENEMY, attackEnable, counterEnable);
					}
					// Background images are set only when the animation will be shown.
					if (UserSystemData.Get().battleAnimeSkipFlag == 0 || eventBattleFlag)
					{
						battleManager.setBackgroundImage(attackUnit.getNowMapChip().getBattleBgId(), defenseUnit.getNowMapChip().getBattleBgId());
					}
					battleManager.setAttackData(attackUnit.getParamClassId(), attackUnit.getParamCharaId());
					battleManager.setDefenseData(defenseUnit.getParamClassId(), defenseUnit.getParamCharaId());
					battleManager.setDoubleAttack(attackDouble, defenseDouble, attackDoubleSkill, defenseDoubleSkill);
					// In game mode 1, fights between two non-OTHER units use colour set 1.
					if (gameModeType == 1 && attackUnit.attribute != UnitObject.ATTRIBUTE_OTHER && defenseUnit.attribute != UnitObject.ATTRIBUTE_OTHER)
					{
						battleManager.setAttributeColor(1);
					}
					WeaponMasterData.Data attackWeapon = attackUnit.getEquipWeapon();
					WeaponMasterData.Data defenseWeapon = defenseUnit.getEquipWeapon();
					battleManager.setDataWeapon(attackWeapon.weaponType, defenseWeapon.weaponType, attackWeapon.imageId, defenseWeapon.imageId);
					battleManager.setDataWeaponEffect(attackWeapon.effectId, defenseWeapon.effectId);
					battleManager.setDataDead(defenseDead1, attackDead1, defenseDead2, attackDead2);
					battleManager.setDataMiss(attackMiss1, defenseMiss1, attackMiss2, defenseMiss2);
					battleManager.setDataCritical(attackCritical1, defenseCritical1, attackCritical2, defenseCritical2);
					battleManager.setDataGuard(attackGuard1, defenseGuard1, attackGuard2, defenseGuard2);
					if (firstAttackFlag)
					{
						battleManager.setFirstAttack(firstAttackSkill);
					}
					// Defender-side triggers for hits 1 and 2 are passed for both units.
					for (int hit = 1; hit <= 2; hit++)
					{
						List<SkillMasterData.Data> skillBattleTriggerDTList = attackUnit.getSkillBattleTriggerDTList(hit);
						for (int i = 0; i < skillBattleTriggerDTList.Count; i++)
						{
							battleManager.setSkillTriggerAttackDT(hit, skillBattleTriggerDTList[i]);
						}
						skillBattleTriggerDTList = defenseUnit.getSkillBattleTriggerDTList(hit);
						for (int i = 0; i < skillBattleTriggerDTList.Count; i++)
						{
							battleManager.setSkillTriggerDefenseDT(hit, skillBattleTriggerDTList[i]);
						}
					}
					battleManager.setAbnormalState(attackAbnormal1, defenseAbnormal1, attackAbnormal2, defenseAbnormal2);
					// dataCommit comes after every setter, so the stored battle is complete before
					// loading starts.
					battleManager.dataCommit();
				}
				else
				{
					// Heal path: one use is counted for the healer. Only the HP-heal type computes
					// a value.
					attackUnit.exeSkillBattleTriggerHeal(defenseUnit);
					attackUseCount++;
					if (itemResultType == DefineData.ITEM_RESULT_USE_HEAL_1)
					{
						itemResultValue = MapUtil.getHealValue(actionUnit, attackTargetUnit);
						SkillMasterData.Data healUpSkill = attackUnit.checkSkillBattleTriggerHeal(SkillTypeDefine.SKILL_TYPE_RANDOM_ALLY_UP_HEAL);
						if (healUpSkill.type == SkillTypeDefine.SKILL_TYPE_RANDOM_ALLY_UP_HEAL)
						{
							// A heal-up skill adds param[1] percent, so 20 with 50% becomes 30.
							itemResultValue += itemResultValue * healUpSkill.param[1] / 100;
						}
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), (float)damageAttack / attackUnit.getParamHpMax(), 0f);
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY_HEAL, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), (float)itemResultValue / defenseUnit.getParamHpMax(), 0f);
					}
					else
					{
						itemResultValue = 0;
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), (float)damageAttack / attackUnit.getParamHpMax(), 0f);
						battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY_HEAL, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), 0f, 0f);
					}
					List<SkillMasterData.Data> skillBattleTriggerHealList = attackUnit.getSkillBattleTriggerHealList();
					for (int i = 0; i < skillBattleTriggerHealList.Count; i++)
					{
						battleManager.setSkillTriggerAttackAT(1, skillBattleTriggerHealList[i]);
					}
					if (UserSystemData.Get().battleAnimeSkipFlag == 0 || eventBattleFlag)
					{
						battleManager.setBackgroundImage(attackUnit.getNowMapChip().getBattleBgId(), defenseUnit.getNowMapChip().getBattleBgId());
					}
					if (gameModeType == 1 && attackUnit.attribute != UnitObject.ATTRIBUTE_OTHER && defenseUnit.attribute != UnitObject.ATTRIBUTE_OTHER)
					{
						battleManager.setAttributeColor(1);
					}
					battleManager.setDataHeal(attackUnit.attribute);
					battleManager.setAttackData(attackUnit.getParamClassId(), attackUnit.getParamCharaId());
					battleManager.setDefenseData(defenseUnit.getParamClassId(), defenseUnit.getParamCharaId());
					battleManager.setDataWeapon(attackUnit.getEquipWeaponType(), defenseUnit.getEquipWeaponType(), attackUnit.getEquipWeaponImageId(), defenseUnit.getEquipWeaponImageId());
					battleManager.dataCommit();
				}
				// For allies, when this battle's uses reach the weapon's remaining counter,
				// weaponZeroFlag is set: 2 for heal-effect weapons, 1 for the rest. A defender
				// match, checked second, overwrites the attacker's value.
				if (0 < attackUseCount && 0 < attackUnit.getEquipWeaponCounter() && attackUnit.getEquipWeaponCounter() <= attackUseCount && attackUnit.attribute == UnitObject.ATTRIBUTE_ALLY)
				{
					if (attackUnit.getEquipWeaponEffectType() == DefineData.WEAPON_EFFECT_TYPE_HEAL)
					{
						weaponZeroFlag = 2;
					}
					else
					{
						weaponZeroFlag = 1;
					}
				}
				if (0 < defenseUseCount && 0 < defenseUnit.getEquipWeaponCounter() && defenseUnit.getEquipWeaponCounter() <= defenseUseCount && defenseUnit.attribute == UnitObject.ATTRIBUTE_ALLY)
				{
					if (defenseUnit.getEquipWeaponEffectType() == DefineData.WEAPON_EFFECT_TYPE_HEAL)
					{
						weaponZeroFlag = 2;
					}
					else
					{
						weaponZeroFlag = 1;
					}
				}
				// Each counted use is spent on the equipped slot, then attack ranges are refreshed
				// for the weapons left.
				for (int i = 0; i < attackUseCount; i++)
				{
					attackUnit.useHandItem(attackUnit.getEquipWeaponIndex());
				}
				for (int i = 0; i < defenseUseCount; i++)
				{
					defenseUnit.useHandItem(defenseUnit.getEquipWeaponIndex());
				}
				attackUnit.updateAttackRange();
				defenseUnit.updateAttackRange();
				if (!battleHealFlag)
				{
					// Net damage is gross damage minus drain minus the kill heal. For example 20 -
					// 5 - 0 = 15. A negative net becomes a heal in STATE_BATTLE_RESULT_2.
					damageAttackAll = damageAttack - drainAttack - attackUnit.battleFinishHealValue;
					damageDefenseAll = damageDefense - drainDefense - defenseUnit.battleFinishHealValue;
				}
				// The resurrection flag and the interrupt data are saved with the results already
				// settled.
				saveResurrectionFlag(false);
				saveInterruptData(1, false);
			}
			else
			{
				interruptFlag = 99;
			}
			// Animated battles load asset bundles next; skipped ones go straight to the battle
			// manager's skip.
			if (UserSystemData.Get().battleAnimeSkipFlag == 0 || eventBattleFlag)
			{
				battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
			}
			else
			{
				battleManager.setSkip();
			}
		}
		else if (state == STATE_BATTLE_START_WINDOW)
		{
			waitTime = WaitTimeObject.startTime(0.4f / GlobalData.Get().gameSpeed);
			if (GlobalData.Get().iPadFlag)
			{
				uiActWindow.setActiveText(false);
			}
			// Both battle cameras start with height 0 and cleared scale.
			battleWindowOpenHeight = 0f;
			cameraBattle.clearClipScale();
			cameraBattle.setClipHeight(battleWindowOpenHeight);
			cameraBattleEffect3D.clearClipScale();
			cameraBattleEffect3D.setClipHeight(battleWindowOpenHeight);
			// The attribute plate receives the ally's attribute first when the actor is an ally;
			// otherwise the order is reversed.
			if (actionUnit.attribute == UnitObject.ATTRIBUTE_ALLY)
			{
				battleWindow.setAttributePlate(actionUnit.attribute, attackTargetUnit.attribute);
			}
			else
			{
				battleWindow.setAttributePlate(attackTargetUnit.attribute, actionUnit.attribute);
			}
			if (eventBattleFlag)
			{
				battleWindow.open(eventBattleSkipFlag);
			}
			else
			{
				battleWindow.open(true);
			}
			deadUnit = null;
			deadMessageUnit = null;
			fade.fadeIn();
			// Heals use the heal track. The skip order keeps the field music. An enemy, checked as
			// actor first and then as target, uses its own battleBgm or keeps the field music when
			// that is negative. Everything else uses the normal battle track.
			battleBgmId = -1;
			int bgmId = SoundManager.BGM_BATTLE;
			if (battleHealFlag)
			{
				bgmId = SoundManager.BGM_BATTLE_HEAL;
			}
			else if (battleBgmSkipOrder)
			{
				battleBgmSkipFlag = true;
			}
			else if (actionUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
			{
				if (actionUnit.battleBgm < 0)
				{
					battleBgmSkipFlag = true;
				}
				else
				{
					bgmId = actionUnit.battleBgm;
					battleBgmSkipFlag = false;
				}
			}
			else if (attackTargetUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
			{
				if (attackTargetUnit.battleBgm < 0)
				{
					battleBgmSkipFlag = true;
				}
				else
				{
					bgmId = attackTargetUnit.battleBgm;
					battleBgmSkipFlag = false;
				}
			}
			else
			{
				battleBgmSkipFlag = false;
			}
			// When a track plays, the start wait is lengthened to 0.6 / gameSpeed seconds.
			if (!battleBgmSkipFlag)
			{
				battleBgmId = bgmId;
				waitTime = WaitTimeObject.startTime(0.6f / GlobalData.Get().gameSpeed);
			}
			battleManager.setState(BattleManager.STATE_BATTLE);
		}
		else if (state == STATE_BATTLE_START || state == STATE_BATTLE)
		{
		}
		else if (state == STATE_BATTLE_RESULT)
		{
			expLearningUnit = null;
			// Scripted battles give no experience, and versus stages with a level cap only mark
			// healer use.
			if (eventBattleFlag)
			{
			}
			else if (0 < vsLevelCap)
			{
				if (battleHealFlag)
				{
					actionUnit.useHealFlag = true;
				}
			}
			else if (battleHealFlag)
			{
				actionUnit.useHealFlag = true;
				if (actionUnit.growFlag)
				{
					int healAmount = 0;
					int healExp = 0;
					// Heal experience scales with the HP restored. With a table value of 20 and a
					// heal of 30 on a unit missing 15, it gives 20 * 15 / 30 = 10. Status cures
					// give half the table value.
					if (itemResultType == DefineData.ITEM_RESULT_USE_HEAL_1)
					{
						healAmount = itemResultValue;
						if (attackTargetUnit.getParamHpMax() - attackTargetUnit.getParamHpNow() < healAmount)
						{
							healAmount = attackTargetUnit.getParamHpMax() - attackTargetUnit.getParamHpNow();
						}
						healExp = ExpTableMasterData.Instance.getHealExpTable(actionUnit.getParamLevel()) * healAmount / itemResultValue;
					}
					else
					{
						healExp = ExpTableMasterData.Instance.getHealExpTable(actionUnit.getParamLevel()) / 2;
					}
					// A target of lower level divides by the gap plus one. A healer at level 10
					// and a target at level 7 divide by 4.
					if (attackTargetUnit.getParamLevel() < actionUnit.getParamLevel())
					{
						int levelGap = actionUnit.getParamLevel() - attackTargetUnit.getParamLevel() + 1;
						healExp /= levelGap;
					}
					if (0 < actionUnit.getParamGetExpValue())
					{
						healExp += healExp * actionUnit.getParamGetExpValue() / 100;
					}
					SkillMasterData.Data healExpSkill = actionUnit.checkSkill(SkillTypeDefine.SKILL_TYPE_UP_EXP);
					if (healExpSkill.type == SkillTypeDefine.SKILL_TYPE_UP_EXP)
					{
						healExp += healExp * healExpSkill.param[0] / 100;
					}
					// At least 1 experience is given once the bonuses are applied.
					if (healExp <= 0)
					{
						healExp = 1;
					}
					if (!actionUnit.checkMonster())
					{
						healExp = actionUnit.getUnitData().getClassChangeConvertExp(healExp);
					}
					// Units at max level get nothing. On a skipped battle with no level-up the
					// experience is added silently; otherwise the result window shows it.
					if (!actionUnit.checkLevelMax())
					{
						if (!battleManager.getSkipFlag() || actionUnit.checkLevelUp(healExp))
						{
							uiBattleResultWindow.setActive(actionUnit, healExp, 0, false);
							Vector3 localPosition = uiActWindow.transform.localPosition;
							// The act window text is hidden when the window sits below y 465, so
							// it does not cover the result window.
							if (localPosition.y < 465f)
							{
								uiActWindow.setActiveText(false);
							}
						}
						else
						{
							actionUnit.setParamExp(actionUnit.getParamExp() + healExp);
						}
					}
				}
			}
			else if (!attackUnit.checkDead() && attackUnit.attribute == UnitObject.ATTRIBUTE_ALLY && attackUnit.growFlag)
			{
				if (0 < defenseUnit.payExp)
				{
					int attackExp = 0;
					// A kill gives payExp plus payExp scaled by the foe's hpNow before the hit.
					// payExp 40 on a foe with hpNow 25 and max HP 50 gives 20 + 40 = 60. A
					// non-lethal hit gives payExp scaled by damage dealt.
					if (defenseUnit.hpNow <= damageDefenseAll)
					{
						attackExp = defenseUnit.payExp * defenseUnit.hpNow / defenseUnit.getParamHpMax();
						attackExp += defenseUnit.payExp;
						if (attackExp <= 0)
						{
							attackExp = 1;
						}
					}
					else if (0 < damageDefenseAll)
					{
						attackExp = defenseUnit.payExp * damageDefenseAll / defenseUnit.getParamHpMax();
						if (attackExp <= 0)
						{
							attackExp = 1;
						}
					}
					// A foe that has fallen before gives a share: deadCounter 1 halves it, 2
					// thirds it, and above 2 gives nothing.
					if (0 < defenseUnit.deadCounter)
					{
						if (2 < defenseUnit.deadCounter)
						{
							attackExp = 0;
						}
						else
						{
							attackExp /= defenseUnit.deadCounter + 1;
						}
					}
					if (0 < attackUnit.getParamGetExpValue())
					{
						attackExp += attackExp * attackUnit.getParamGetExpValue() / 100;
					}
					SkillMasterData.Data attackExpSkill = attackUnit.checkSkill(SkillTypeDefine.SKILL_TYPE_UP_EXP);
					if (attackExpSkill.type == SkillTypeDefine.SKILL_TYPE_UP_EXP)
					{
						attackExp += attackExp * attackExpSkill.param[0] / 100;
					}
					if (0 < attackExp)
					{
						// A learning partner takes a share. With 30 experience it gets 10 (30 *
						// 0.3 + 1) and the fighter keeps 22 (30 * 0.7 + 1). A maxed fighter gives
						// the partner the 30% share. A maxed or same partner gets none.
						expLearningUnit = getExpLearningUnit();
						if (expLearningUnit != null)
						{
							if (attackUnit != expLearningUnit)
							{
								if (attackUnit.checkLevelMax() && expLearningUnit.checkLevelMax())
								{
									expLearningUnit = null;
								}
								else if (attackUnit.checkLevelMax())
								{
									expLearningValue = (int)(attackExp * 0.3f) + 1;
								}
								else if (expLearningUnit.checkLevelMax())
								{
									expLearningUnit = null;
								}
								else
								{
									expLearningValue = (int)(attackExp * 0.3f) + 1;
									attackExp = (int)(attackExp * 0.7f) + 1;
								}
							}
							else
							{
								expLearningUnit = null;
							}
						}
						if (!attackUnit.checkMonster())
						{
							attackExp = attackUnit.getUnitData().getClassChangeConvertExp(attackExp);
						}
						if (expLearningUnit != null && !expLearningUnit.checkMonster())
						{
							expLearningValue = expLearningUnit.getUnitData().getClassChangeConvertExp(expLearningValue);
						}
						if (!attackUnit.checkLevelMax())
						{
							if (!battleManager.getSkipFlag() || attackUnit.checkLevelUp(attackExp))
							{
								uiBattleResultWindow.setActive(attackUnit, attackExp, 0, false);
								Vector3 localPosition = uiActWindow.transform.localPosition;
								if (localPosition.y < 465f)
								{
									uiActWindow.setActiveText(false);
								}
							}
							else
							{
								attackUnit.setParamExp(attackUnit.getParamExp() + attackExp);
							}
						}
					}
				}
			}
			else if (!defenseUnit.checkDead() && defenseUnit.attribute == UnitObject.ATTRIBUTE_ALLY && defenseUnit.growFlag && 0 < attackUnit.payExp)
			{
				int defenseExp = 0;
				if (attackUnit.hpNow <= damageAttackAll)
				{
					defenseExp = attackUnit.payExp * attackUnit.hpNow / attackUnit.getParamHpMax();
					defenseExp += attackUnit.payExp;
					if (defenseExp <= 0)
					{
						defenseExp = 1;
					}
				}
				else if (0 < damageAttackAll)
				{
					defenseExp = attackUnit.payExp * damageAttackAll / attackUnit.getParamHpMax();
					if (defenseExp <= 0)
					{
						defenseExp = 1;
					}
				}
				if (0 < attackUnit.deadCounter)
				{
					if (2 < attackUnit.deadCounter)
					{
						defenseExp = 0;
					}
					else
					{
						defenseExp /= attackUnit.deadCounter + 1;
					}
				}
				if (0 < defenseUnit.getParamGetExpValue())
				{
					defenseExp += defenseExp * defenseUnit.getParamGetExpValue() / 100;
				}
				SkillMasterData.Data defenseExpSkill = defenseUnit.checkSkill(SkillTypeDefine.SKILL_TYPE_UP_EXP);
				if (defenseExpSkill.type == SkillTypeDefine.SKILL_TYPE_UP_EXP)
				{
					defenseExp += defenseExp * defenseExpSkill.param[0] / 100;
				}
				if (0 < defenseExp)
				{
					expLearningUnit = getExpLearningUnit();
					if (expLearningUnit != null)
					{
						if (defenseUnit != expLearningUnit)
						{
							if (defenseUnit.checkLevelMax() && expLearningUnit.checkLevelMax())
							{
								expLearningUnit = null;
							}
							else if (defenseUnit.checkLevelMax())
							{
								expLearningValue = (int)(defenseExp * 0.3f) + 1;
							}
							else if (expLearningUnit.checkLevelMax())
							{
								expLearningUnit = null;
							}
							else
							{
								expLearningValue = (int)(defenseExp * 0.3f) + 1;
								defenseExp = (int)(defenseExp * 0.7f) + 1;
							}
						}
						else
						{
							expLearningUnit = null;
						}
					}
					if (!defenseUnit.checkMonster())
					{
						defenseExp = defenseUnit.getUnitData().getClassChangeConvertExp(defenseExp);
					}
					if (expLearningUnit != null && !expLearningUnit.checkMonster())
					{
						expLearningValue = expLearningUnit.getUnitData().getClassChangeConvertExp(expLearningValue);
					}
					if (!defenseUnit.checkLevelMax())
					{
						if (!battleManager.getSkipFlag() || defenseUnit.checkLevelUp(defenseExp))
						{
							uiBattleResultWindow.setActive(defenseUnit, defenseExp, 0, false);
							Vector3 localPosition = uiActWindow.transform.localPosition;
							if (localPosition.y < 465f)
							{
								uiActWindow.setActiveText(false);
							}
						}
						else
						{
							defenseUnit.setParamExp(defenseUnit.getParamExp() + defenseExp);
						}
					}
				}
			}
		}
		else if (state == STATE_BATTLE_RESULT_EXP_LEARNING)
		{
			// The learning partner's share is shown with true as the last argument, or added
			// silently on a skipped battle with no level-up.
			if (!expLearningUnit.checkLevelMax())
			{
				if (!battleManager.getSkipFlag() || expLearningUnit.checkLevelUp(expLearningValue))
				{
					uiBattleResultWindow.setActive(expLearningUnit, expLearningValue, 0, true);
					Vector3 localPosition = uiActWindow.transform.localPosition;
					if (localPosition.y < 465f)
					{
						uiActWindow.setActiveText(false);
					}
				}
				else
				{
					expLearningUnit.setParamExp(expLearningUnit.getParamExp() + expLearningValue);
				}
			}
		}
		else if (state == STATE_BATTLE_DEAD)
		{
			if (GlobalData.Get().soundManager != null)
			{
				soundManager.playBgm(SoundManager.BGM_SAD_PIANO, false);
			}
			// deadMessageUnit, set elsewhere, chooses what the death window shows.
			uiBattleDeadWindow.open(deadMessageUnit);
		}
		else if (state == STATE_BATTLE_RESULT_2)
		{
			if (GlobalData.Get().iPadFlag)
			{
				uiActWindow.setActiveText(true);
			}
			attackUnit.clearShortEffectList();
			attackTargetUnit.clearShortEffectList();
			// A heal applies the stored value and shows the heal text. A cure clears poison, stun
			// and darkness, whichever are set.
			if (battleHealFlag)
			{
				if (itemResultType == DefineData.ITEM_RESULT_USE_HEAL_1)
				{
					attackTargetUnit.healing(itemResultValue);
					attackTargetUnit.addShortEffectId(UnitObject.STATE_HEAL_TEXT_EFFECT);
				}
				else if (itemResultType == DefineData.ITEM_RESULT_USE_HEAL_2)
				{
					if (attackTargetUnit.poisonFlag)
					{
						attackTargetUnit.setPoison(false);
					}
					if (attackTargetUnit.stanFlag)
					{
						attackTargetUnit.setStan(false, false);
					}
					if (attackTargetUnit.darkFlag)
					{
						attackTargetUnit.setDark(false, false);
					}
					attackTargetUnit.addShortEffectId(UnitObject.STATE_HEAL_EFFECT);
				}
			}
			else
			{
				if (shortDrawDefense == 1)
				{
					defenseUnit.addShortEffectId(UnitObject.STATE_MISS_EFFECT);
				}
				else if (shortDrawDefense == 2)
				{
					defenseUnit.addShortEffectId(UnitObject.STATE_GAUDE_EFFECT);
				}
				else if (shortDrawDefense == 3)
				{
					defenseUnit.addShortEffectId(UnitObject.STATE_CRITICAL_EFFECT);
				}
				// Net damage applies here. 15 deals 15. -4 heals 4 when the unit is below max HP.
				// 0 still calls damage(0).
				int damageValue = damageDefenseAll;
				if (0 < damageValue)
				{
					defenseUnit.damage(damageValue);
					defenseUnit.addShortEffectId(UnitObject.STATE_DAMAGE_TEXT_EFFECT);
				}
				else if (damageValue < 0)
				{
					if (defenseUnit.getParamHpNow() < defenseUnit.getParamHpMax())
					{
						defenseUnit.healing(-damageValue);
						defenseUnit.addShortEffectId(UnitObject.STATE_HEAL_TEXT_EFFECT);
					}
				}
				else
				{
					defenseUnit.damage(0);
				}
				// The learning partner is given damage(0) as well.
				if (expLearningUnit != null)
				{
					expLearningUnit.damage(0);
				}
				// The kill heal was used in the net total, so it is cleared for the next battle.
				defenseUnit.battleFinishHealValue = 0;
				damageValue = damageAttackAll;
				if (shortDrawAttack == 1)
				{
					attackUnit.addShortEffectId(UnitObject.STATE_MISS_EFFECT);
				}
				else if (shortDrawAttack == 2)
				{
					attackUnit.addShortEffectId(UnitObject.STATE_GAUDE_EFFECT);
				}
				else if (shortDrawAttack == 3)
				{
					attackUnit.addShortEffectId(UnitObject.STATE_CRITICAL_EFFECT);
				}
				if (0 < damageValue)
				{
					attackUnit.damage(damageValue);
					attackUnit.addShortEffectId(UnitObject.STATE_DAMAGE_TEXT_EFFECT);
				}
				else if (damageValue < 0)
				{
					if (attackUnit.getParamHpNow() < attackUnit.getParamHpMax())
					{
						attackUnit.healing(-damageValue);
						attackUnit.addShortEffectId(UnitObject.STATE_HEAL_TEXT_EFFECT);
					}
				}
				else
				{
					attackUnit.damage(0);
				}
				attackUnit.battleFinishHealValue = 0;
				// Statuses land only on survivors. Poison and darkness are set by each hit that
				// triggered them, so a second hit overwrites the first, but the effect shows only
				// if the status is new.
				if (0 < defenseUnit.getParamHpNow())
				{
					// stanState limits the defender to one stun roll per battle: once a hit stuns,
					// later hits skip the check.
					int stanState = 0;
					for (int hit = 1; hit <= 2; hit++)
					{
						SkillMasterData.Data attackSkill = attackUnit.checkSkillBattleTriggerAT(hit, SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON);
						if (attackSkill.type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON)
						{
							if (!defenseUnit.poisonFlag)
							{
								defenseUnit.addShortEffectId(UnitObject.STATE_POISON_EFFECT);
							}
							defenseUnit.poisonDamage = attackSkill.param[1];
							defenseUnit.poisonTurn = attackSkill.param[2];
						}
						attackSkill = attackUnit.checkSkillBattleTriggerAT(hit, SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK);
						if (attackSkill.type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK)
						{
							if (!defenseUnit.darkFlag)
							{
								defenseUnit.addShortEffectId(UnitObject.STATE_DARK_EFFECT);
							}
							defenseUnit.darkDownHit = attackSkill.param[1];
							defenseUnit.darkTurn = GlobalData.Get().getRandom(attackSkill.param[2], attackSkill.param[3] + 1);
						}
						int stanTurn = 0;
						if (stanState == 0)
						{
							attackSkill = attackUnit.checkSkillBattleTriggerAT(hit, SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN);
							if (attackSkill.type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN)
							{
								stanState = 1;
								// Stun length is getRandom(param[1], param[2] + 1) plus one. It is
								// set only if the unit is not already stunned.
								stanTurn = GlobalData.Get().getRandom(attackSkill.param[1], attackSkill.param[2] + 1) + 1;
							}
							attackSkill = attackUnit.checkSkillBattleTriggerAT(hit, SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN);
							if (attackSkill.type == SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN)
							{
								stanState = 1;
								stanTurn = GlobalData.Get().getRandom(attackSkill.param[2], attackSkill.param[3] + 1) + 1;
							}
							if (stanState == 1)
							{
								stanState = 2;
								if (!defenseUnit.stanFlag)
								{
									defenseUnit.addShortEffectId(UnitObject.STATE_STAN_EFFECT);
									defenseUnit.stanTurn = stanTurn;
								}
							}
						}
					}
				}
				if (0 < attackUnit.getParamHpNow())
				{
					// The attacker's statuses follow the same rules, except that each hit can roll
					// stun again and the last stunning hit sets the length.
					for (int hit = 1; hit <= 2; hit++)
					{
						SkillMasterData.Data defenseSkill = defenseUnit.checkSkillBattleTriggerAT(hit, SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON);
						if (defenseSkill.type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON)
						{
							if (!attackUnit.poisonFlag)
							{
								attackUnit.addShortEffectId(UnitObject.STATE_POISON_EFFECT);
							}
							attackUnit.poisonDamage = defenseSkill.param[1];
							attackUnit.poisonTurn = defenseSkill.param[2];
						}
						defenseSkill = defenseUnit.checkSkillBattleTriggerAT(hit, SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK);
						if (defenseSkill.type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK)
						{
							if (!attackUnit.darkFlag)
							{
								attackUnit.addShortEffectId(UnitObject.STATE_DARK_EFFECT);
							}
							attackUnit.darkDownHit = defenseSkill.param[1];
							attackUnit.darkTurn = GlobalData.Get().getRandom(defenseSkill.param[2], defenseSkill.param[3] + 1);
						}
						bool stanHit = false;
						int stanTurnValue = 0;
						defenseSkill = defenseUnit.checkSkillBattleTriggerAT(hit, SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN);
						if (defenseSkill.type == SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN)
						{
							stanHit = true;
							stanTurnValue = GlobalData.Get().getRandom(defenseSkill.param[1], defenseSkill.param[2] + 1) + 1;
						}
						defenseSkill = defenseUnit.checkSkillBattleTriggerAT(hit, SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN);
						if (defenseSkill.type == SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN)
						{
							stanHit = true;
							stanTurnValue = GlobalData.Get().getRandom(defenseSkill.param[2], defenseSkill.param[3] + 1) + 1;
						}
						if (stanHit && !attackUnit.stanFlag)
						{
							attackUnit.addShortEffectId(UnitObject.STATE_STAN_EFFECT);
							attackUnit.stanTurn = stanTurnValue;
						}
					}
				}
			}
			messageWindow = null;
			attackUnit.startShortEffect();
			defenseUnit.startShortEffect();
		}
		else if (state == STATE_BATTLE_END)
		{
			if (UserSystemData.Get().battleAnimeSkipFlag == 0 || eventBattleFlag)
			{
				battleWindow.close();
				if (battleAllyUnitName != null)
				{
					Object.Destroy(battleAllyUnitName.gameObject);
					battleAllyUnitName = null;
				}
				if (battleAllyUnitLevel != null)
				{
					Object.Destroy(battleAllyUnitLevel.gameObject);
					battleAllyUnitLevel = null;
				}
				if (battleEnemyUnitName != null)
				{
					Object.Destroy(battleEnemyUnitName.gameObject);
					battleEnemyUnitName = null;
				}
				if (battleEnemyUnitLevel != null)
				{
					Object.Destroy(battleEnemyUnitLevel.gameObject);
					battleEnemyUnitLevel = null;
				}
			}
		}
		else if (state == STATE_BATTLE_KEGA)
		{
			// Shows the fallen unit's message and fades in unless checkFadeIn reports the fade is
			// already in.
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, deadMessageUnit.getParamName() + "は倒れた", MessageWindow.getHeight(1), false);
			if (fade.checkFadeIn())
			{
				fade.fadeIn();
			}
		}
		else if (state == STATE_BATTLE_KEGA_2)
		{
			// A stage lose message takes precedence. A text equal to the fixed string in the
			// comparison shows nothing, a character id adds a portrait and name, and anything else
			// shows only the text. Without one, gameOverSayId is used if set.
			if (0 <= uniqueLoseMessageSetId)
			{
				string text = GlobalData.Get().stageData.strList[uniqueLoseMessageSetId];
				if (text.CompareTo("無し") == 0)
				{
				}
				else if (0 <= uniqueLoseCharaSetId)
				{
					string str = GlobalData.Get().stageData.strList[uniqueLoseNameSetId];
					uiBattleDeadWindow.open(uniqueLoseCharaSetId, str, text);
				}
				else
				{
					uiBattleDeadWindow.open(text);
				}
			}
			else if (0 <= gameOverSayId)
			{
				uiBattleDeadWindow.open(gameOverSayId);
			}
			fade.fadeIn();
		}
		else if (state == STATE_UNIT_END)
		{
			// battleEndInit runs for both units whether or not they fought.
			if (actionUnit != null)
			{
				actionUnit.battleEndInit();
			}
			if (attackTargetUnit != null)
			{
				attackTargetUnit.battleEndInit();
			}
			// Wrap-up runs once per action: a unit whose actionFlag or doFlag is already set skips
			// it.
			if (actionUnit != null && !actionUnit.actionFlag && !actionUnit.doFlag)
			{
				if (actionUnit.attribute == UnitObject.ATTRIBUTE_ALLY)
				{
					// An ally ending its action at a chip releases the AI wait areas that cover
					// that position.
					MapChipObject actionChip = actionUnit.getNowMapChip();
					checkAiWaitReleaseArea(actionChip.posX, actionChip.posY);
				}
				if (!actionUnit.checkDead())
				{
					uiActiveBattleWindow.unitActionFinish(actionUnit.getUiActiveBattleIcon());
				}
				actionUnit.actionFlag = true;
				actionUnit.setActionOrderValue(0);
				actionUnit.actionEndInit();
				actionUnit.setNonMoveSkill(true);
			}
			updataUnitSkillParam(false);
			drawSkillAll();
			setMapChipDamageEffect(actionUnit);
			// A unit standing on its current patrol chip advances to the next one.
			if (actionUnit != null && actionUnit.getPatrolRoute() == actionUnit.getNowMapChip())
			{
				actionUnit.setNextPatrolRoute();
			}
		}
		else if (state == STATE_UNIT_END_CHECK)
		{
		}
		else if (state == STATE_UNIT_DEAD || state == STATE_UNIT_DEAD_EVENT)
		{
			deadUnit.dead();
			if (GlobalData.Get().soundManager != null)
			{
				// A unit dead in STATE_DEAD_3 plays the armour sound; all others play the vanish
				// sound.
				if (deadUnit.state == UnitObject.STATE_DEAD_3)
				{
					GlobalData.Get().soundManager.playSe(SoundManager.SE_HEAVYARMOR_FIELDWALK_2, 0f, 0f, 1f, 0f, 0);
				}
				else
				{
					GlobalData.Get().soundManager.playSe(SoundManager.SE_DISAPPEAR, 0f, 0f, 1f, 0f, 0);
				}
			}
		}
		else if (state == STATE_UNIT_GET_UP)
		{
			if (GlobalData.Get().soundManager != null)
			{
				GlobalData.Get().soundManager.playSe(SoundManager.SE_EXCLAMATION_MARK, 0f, 0f, 1f, 0f, 0);
			}
			actionUnit.setSleep(false);
			actionUnit.setState(UnitObject.STATE_GET_UP_EFFECT);
		}
		else if (state == STATE_UNIT_ITEM_EFFECT)
		{
			// Item effects wait 1 second, or 0.3 seconds for result types with no effect. HP heal
			// and cure each set their effect state, and repair fixes every weapon.
			if (itemResultType == DefineData.ITEM_RESULT_USE_HEAL_1)
			{
				waitTime = WaitTimeObject.startTime(1f);
				itemResultTargetUnit.healing(itemResultValue);
				itemResultTargetUnit.setState(UnitObject.STATE_HEAL_TEXT_EFFECT);
			}
			else if (itemResultType == DefineData.ITEM_RESULT_USE_HEAL_2)
			{
				waitTime = WaitTimeObject.startTime(1f);
				itemResultTargetUnit.setPoison(false);
				itemResultTargetUnit.setState(UnitObject.STATE_HEAL_EFFECT);
			}
			else if (itemResultType == DefineData.ITEM_RESULT_USE_REPAIR)
			{
				waitTime = WaitTimeObject.startTime(1f);
				itemResultTargetUnit.repairAllWeapon();
				itemResultTargetUnit.setState(UnitObject.STATE_HEAL_EFFECT);
			}
			else
			{
				waitTime = WaitTimeObject.startTime(0.3f);
			}
			messageWindow = null;
		}
		else if (state == STATE_UNIT_OPEN_CHEST || state == STATE_UNIT_ITEM_DROP_CHECK)
		{
		}
		else if (state == STATE_UNIT_ITEM_DROP)
		{
			// A drop comes from a treasure id or from a direct item type. Both are reset once
			// read, so each drop is handled only once.
			if (0 <= dropItemTreasureId || dropItemItemType != 0)
			{
				TreasureData treasureData = null;
				if (0 <= dropItemTreasureId)
				{
					treasureData = treasureManager.getTreasureData(dropItemTreasureId);
					dropItemTreasureId = -1;
				}
				else if (dropItemItemType != 0)
				{
					treasureData = new TreasureData();
					treasureData.itemType = dropItemItemType;
					treasureData.itemId = dropItemItemId;
					dropItemItemType = 0;
				}
				if (treasureData != null)
				{
					// Type 3 adds silver to the hand. An enemy drop picked up by a unit with the
					// money skill adds param[0] percent: 100 with 20% gives 120.
					if (treasureData.itemType == 3)
					{
						if (GlobalData.Get().soundManager != null)
						{
							GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
						}
						int number = treasureData.getNumber;
						if (treasureEnemyDropFlag)
						{
							SkillMasterData.Data moneySkill = treasureUnit.checkSkill(SkillTypeDefine.SKILL_TYPE_GET_MONEY_UP);
							if (moneySkill.type == SkillTypeDefine.SKILL_TYPE_GET_MONEY_UP)
							{
								number += number * moneySkill.param[0] / 100;
							}
						}
						UserLegionData.Get().getMoneyHand(number);
						itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, "銀貨を" + number + "枚手に入れた", 180);
						itemGetWindow.setSoundMuteFlag(true);
						itemGetWindow.Open();
						UserLegionData.Get().logAddGetItem(1, treasureData.itemType, treasureData.itemId, null);
					}
					else if (checkWinConditionItem(treasureData.itemType, treasureData.itemId))
					{
						if (GlobalData.Get().soundManager != null)
						{
							GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
						}
						int conditionIndex = -1;
						if (winConditionItemId != null && 0 < winConditionItemId.Count)
						{
							for (int i = 0; i < winConditionItemId.Count; i++)
							{
								if (winConditionItemId[i] == treasureData.itemId)
								{
									conditionIndex = i;
									break;
								}
							}
						}
						winConditionItemCounter[conditionIndex]++;
						string itemName = string.Empty;
						ItemMasterData.Data conditionItemData = ItemMasterData.Get(treasureData.itemId);
						itemName = conditionItemData.name;
						itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, itemName + "を手に入れた", 180);
						itemGetWindow.setSoundMuteFlag(true);
						itemGetWindow.Open();
					}
					else if (treasureData.itemType == 2 && (ItemMasterData.Get(treasureData.itemId).resultType == DefineData.ITEM_RESULT_MATERIAL || ItemMasterData.Get(treasureData.itemId).resultType == DefineData.ITEM_RESULT_EVENT))
					{
						if (GlobalData.Get().soundManager != null)
						{
							GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
						}
						UserLegionData.Get().addTempItemData(2, treasureData.itemId);
						string materialName = string.Empty;
						ItemMasterData.Data materialItemData = ItemMasterData.Get(treasureData.itemId);
						materialName = materialItemData.name;
						itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, materialName + "を手に入れた\n※素材のため倉庫へ送ります", 180);
						itemGetWindow.setSoundMuteFlag(true);
						itemGetWindow.Open();
						UserLegionData.Get().logAddGetItem(1, treasureData.itemType, treasureData.itemId, null);
						// The three item ids checked here are stored in getCrystalBone.
						if (treasureData.itemType == 2)
						{
							if (treasureData.itemId == 100005)
							{
								GlobalData.Get().getCrystalBone = treasureData.itemId;
							}
							else if (treasureData.itemId == 100006)
							{
								GlobalData.Get().getCrystalBone = treasureData.itemId;
							}
							else if (treasureData.itemId == 100007)
							{
								GlobalData.Get().getCrystalBone = treasureData.itemId;
							}
						}
					}
					else if (treasureData.itemType == 8)
					{
						if (GlobalData.Get().soundManager != null)
						{
							GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
						}
						UserLegionData.Get().addTempItemData(8, treasureData.itemId);
						string strengthMaterialName = string.Empty;
						WeaponStrengthMaterialMasterData.Data strengthMaterialData = WeaponStrengthMaterialMasterData.Get(treasureData.itemId);
						strengthMaterialName = strengthMaterialData.name;
						itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, strengthMaterialName + "を手に入れた\n※素材のため倉庫へ送ります", 180);
						itemGetWindow.setSoundMuteFlag(true);
						// Strength materials show the new badge only if they are not collected,
						// not held, and not already in temporary storage.
						if (!MaterialCollectionData.checkMaterialId(treasureData.itemId) && UserLegionData.Get().getBothAllItemCounter(treasureData.itemType, treasureData.itemId) == 0 && UserLegionData.Get().getTempStrorageHasNum(treasureData.itemType, treasureData.itemId) == 0)
						{
							itemGetWindow.setNew(true);
						}
						itemGetWindow.Open();
						UserLegionData.Get().logAddGetItem(1, treasureData.itemType, treasureData.itemId, null);
					}
					else if (treasureData.itemType == 2 && ItemMasterData.Get(treasureData.itemId).resultType == DefineData.ITEM_TYPE_AP_RECOVERY)
					{
						if (GlobalData.Get().soundManager != null)
						{
							GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
						}
						// AP recovery items add to apRecoveryItemCounter, which the stage-clear
						// connection reports.
						apRecoveryItemCounter.Value += ItemMasterData.Get(treasureData.itemId).resultValue;
						string recoveryItemName = string.Empty;
						ItemMasterData.Data recoveryItemData = ItemMasterData.Get(treasureData.itemId);
						recoveryItemName = recoveryItemData.name;
						itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, recoveryItemName + "を手に入れた", 180);
						itemGetWindow.setSoundMuteFlag(true);
						itemGetWindow.Open();
						UserLegionData.Get().logAddGetItem(1, treasureData.itemType, treasureData.itemId, null);
					}
					else if (treasureUnit == null)
					{
						string storageItemName = string.Empty;
						if (treasureData.itemType == 1)
						{
							if (GlobalData.Get().soundManager != null)
							{
								GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_PARTY, false);
							}
							UserLegionData.Get().addTempItemData(1, treasureData.itemId);
							WeaponMasterData.Data storageWeaponData = WeaponMasterData.Get(treasureData.itemId);
							storageItemName = storageWeaponData.name;
							itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, storageItemName + "を手に入れた\n※倉庫へ送ります", 180);
							itemGetWindow.setSoundMuteFlag(true);
							itemGetWindow.Open();
							UserLegionData.Get().logAddGetItem(1, treasureData.itemType, treasureData.itemId, null);
						}
						else if (treasureData.itemType == 2)
						{
							if (GlobalData.Get().soundManager != null)
							{
								GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
							}
							UserLegionData.Get().addTempItemData(2, treasureData.itemId);
							ItemMasterData.Data storageItemData = ItemMasterData.Get(treasureData.itemId);
							storageItemName = storageItemData.name;
							itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, storageItemName + "を手に入れた\n※倉庫へ送ります", 180);
							itemGetWindow.setSoundMuteFlag(true);
							itemGetWindow.Open();
							UserLegionData.Get().logAddGetItem(1, treasureData.itemType, treasureData.itemId, null);
						}
						else if (treasureData.itemType == 8)
						{
							if (GlobalData.Get().soundManager != null)
							{
								GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
							}
							UserLegionData.Get().addTempItemData(8, treasureData.itemId);
							storageItemName = WeaponStrengthMaterialMasterData.Get(treasureData.itemId).name;
							itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, storageItemName + "を手に入れた\n※倉庫へ送ります", 180);
							itemGetWindow.setSoundMuteFlag(true);
							itemGetWindow.Open();
							UserLegionData.Get().logAddGetItem(1, treasureData.itemType, treasureData.itemId, null);
						}
						else
						{
							messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "何もなかった", MessageWindow.getHeight(1), false);
						}
					}
					else if (treasureData.itemType == 1 || treasureData.itemType == 2)
					{
						// With a free hand slot the item is added, and a weapon is also equipped
						// when nothing is equipped. With a full hand it is queued in sendItemList
						// at full uses, and that list is cleared at the next action start.
						int blankHandItemIndex = treasureUnit.getUnitData().getBlankHandItemIndex();
						if (0 <= blankHandItemIndex)
						{
							treasureUnit.addHandItem(treasureData.itemType, treasureData.itemId);
							if (treasureData.itemType == 1 && treasureUnit.getEquipWeaponIndex() < 0)
							{
								treasureUnit.equipWeapon();
								treasureUnit.updateAttackRange();
							}
						}
						else
						{
							int maxUseCounter = 0;
							if (treasureData.itemType == 1)
							{
								WeaponMasterData.Data sendWeaponData = WeaponMasterData.Get(treasureData.itemId);
								maxUseCounter = sendWeaponData.maxUseCounter;
							}
							else if (treasureData.itemType == 2)
							{
								ItemMasterData.Data sendItemData = ItemMasterData.Get(treasureData.itemId);
								maxUseCounter = sendItemData.maxUseCounter;
							}
							if (sendItemList == null)
							{
								sendItemList = new List<ItemData>();
							}
							ItemData sendItem = ItemData.CreateData(treasureData.itemType, treasureData.itemId, maxUseCounter, null);
							sendItemList.Add(sendItem);
						}
						string handItemName = string.Empty;
						if (treasureData.itemType == 1)
						{
							if (GlobalData.Get().soundManager != null)
							{
								GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_PARTY, false);
							}
							handItemName = WeaponMasterData.Get(treasureData.itemId).name;
						}
						else if (treasureData.itemType == 2)
						{
							if (GlobalData.Get().soundManager != null)
							{
								GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
							}
							ItemMasterData.Data handItemData = ItemMasterData.Get(treasureData.itemId);
							handItemName = handItemData.name;
						}
						itemGetWindow = ItemGetWindow.CreateObject(treasureData.itemType, treasureData.itemId, treasureUnit.getParamName() + "は\n" + handItemName + "を手に入れた", 180);
						itemGetWindow.setSoundMuteFlag(true);
						// The new badge shows for weapons not yet collected, held, or in temporary
						// storage.
						if (treasureData.itemType == 1 && !WeaponCollectionData.checkWeaponId(treasureData.itemId) && UserLegionData.Get().getBothAllItemCounter(treasureData.itemType, treasureData.itemId) == 0 && UserLegionData.Get().getTempStrorageHasNum(treasureData.itemType, treasureData.itemId) == 0)
						{
							itemGetWindow.setNew(true);
						}
						itemGetWindow.Open();
						UserLegionData.Get().logAddGetItem(1, treasureData.itemType, treasureData.itemId, treasureUnit);
					}
					else
					{
						messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "何もなかった", MessageWindow.getHeight(1), false);
					}
				}
			}
			else
			{
				messageWindow = null;
			}
		}
		else if (state == STATE_UNIT_ITEM_HAND_OVER_MESSAGE)
		{
			fade.fadeIn();
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, treasureUnit.getParamName() + "は\n持ち物がいっぱいです", MessageWindow.getHeight(2), false);
		}
		else if (state == STATE_UNIT_ITEM_HAND_OVER_MESSAGE_2)
		{
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "倉庫へ送るアイテムを選択してください", MessageWindow.getHeight(1), false);
		}
		else if (state == STATE_UNIT_ITEM_HAND_OVER_WINDOW)
		{
			nguiTitleWindow = NGUITitleWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "倉庫へ送るアイテムを選択してください");
			nguiTitleWindow.open();
			nguiTitleWindow.setFontSize(22);
			uiUnitHandItemWindow.openHandOver(treasureUnit);
		}
		else if (state == STATE_UNIT_ITEM_SEND_STORAGE)
		{
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "アイテムを倉庫へ送りました", MessageWindow.getHeight(1), true);
		}
		else if (state == STATE_DOOR_OPEN)
		{
		}
		else if (state == STATE_DOOR_GO_MOVE)
		{
			setMapMove(waitAnimationObject.getMapChipObject().posX, waitAnimationObject.getMapChipObject().posY, 1f, 0f);
		}
		else if (state == STATE_DOOR_BACK_MOVE)
		{
			// A zero waitAnimationBackX means no return position was saved; once used, the
			// position is reset to 0.
			if (waitAnimationBackX != 0)
			{
				setMapMovePosition(waitAnimationBackX, waitAnimationBackY, 1f, 0f);
				waitAnimationBackX = 0;
				waitAnimationBackY = 0;
			}
		}
		else if (state == STATE_UI_ACTIVE_ICON_WAIT)
		{
			uiActiveBattleWindow.setIconState();
			waitTime = WaitTimeObject.startTime(0.6f);
		}
		else if (state == STATE_STAGE_START)
		{
			// Stage start opens the battle windows, sorts units by speed, refreshes skills and
			// plays the start jingle.
			uiActWindow.open();
			uiActiveBattleWindow.open();
			dragArea.setState(0);
			stageClearWindow.setActive(0);
			unitListSortSpeed();
			updataUnitSkillParam(true);
			if (GlobalData.Get().soundManager != null)
			{
				GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_START, false);
			}
		}
		else if (state == STATE_STAGE_CLEAR)
		{
			// selectStageClearFlag 1 is what the clear-turn and connection states check. A
			// system_sound_set of 1 skips the jingle and keeps the field music.
			GlobalData.Get().selectStageClearFlag = 1;
			stageClearState = 1;
			dragArea.setState(0);
			stageClearWindow.setActive(1);
			if (system_sound_set != 1)
			{
				GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_STAGECLEAR, true);
				GlobalData.Get().soundManager.stopBgmField();
			}
			waitTime = WaitTimeObject.startTime(4f);
		}
		else if (state == STATE_STAGE_CLEAR_REWARD_GET)
		{
			// Section rewards apply each entry once. Items go to temporary storage, silver to the
			// hand, and unit type 6 creates a new unit. Logged reward types 4, 5 and 9 change
			// nothing here. Any entry raises section_reward_flag.
			bool storageFlag = false;
			if (UserLegionData.Get().sectionRewardList != null)
			{
				for (int i = 0; i < UserLegionData.Get().sectionRewardList.Count; i++)
				{
					int type = UserLegionData.Get().sectionRewardList[i].type;
					int id = UserLegionData.Get().sectionRewardList[i].id;
					int rewardNumber = UserLegionData.Get().sectionRewardList[i].number;
					if (type == 1)
					{
						UserLegionData.Get().addTempItemData(type, id);
						storageFlag = true;
						UserLegionData.Get().logAddGetItem(2, type, id, null);
					}
					else if (type == 2)
					{
						UserLegionData.Get().addTempItemData(type, id);
						storageFlag = true;
						UserLegionData.Get().logAddGetItem(2, type, id, null);
					}
					else if (type == 3)
					{
						UserLegionData.Get().getMoneyHand(rewardNumber);
						UserLegionData.Get().logAddGetItem(2, type, rewardNumber, null);
					}
					else if (type == 4)
					{
						UserLegionData.Get().logAddGetItem(2, type, rewardNumber, null);
					}
					else if (type == 5)
					{
						UserLegionData.Get().logAddGetItem(2, type, rewardNumber, null);
					}
					else if (type == 6)
					{
						UnitData unitData = new UnitData();
						unitData.createUnitData(id);
						UserLegionData.Get().addNewUnitData(unitData, true);
						UserLegionData.Get().logAddGetItem(2, type, id, null);
					}
					else if (type == 8)
					{
						UserLegionData.Get().addTempItemData(type, id);
						storageFlag = true;
						UserLegionData.Get().logAddGetItem(2, type, id, null);
					}
					else if (type == 9)
					{
						UserLegionData.Get().logAddGetItem(2, type, rewardNumber, null);
					}
					section_reward_flag = true;
				}
			}
			if (UserLegionData.Get().chapterRewardList != null)
			{
				for (int i = 0; i < UserLegionData.Get().chapterRewardList.Count; i++)
				{
					int type = UserLegionData.Get().chapterRewardList[i].type;
					int id = UserLegionData.Get().chapterRewardList[i].id;
					int rewardNumber = UserLegionData.Get().chapterRewardList[i].number;
					// Chapter rewards of types 1, 2 and 8 are added number times, each one logged
					// separately.
					if (type == 1 || type == 2 || type == 8)
					{
						for (int j = 0; j < UserLegionData.Get().chapterRewardList[i].number; j++)
						{
							UserLegionData.Get().addTempItemData(type, id);
							UserLegionData.Get().logAddGetItem(12, type, id, null);
						}
						storageFlag = true;
					}
					else if (type == 3)
					{
						UserLegionData.Get().getMoneyHand(rewardNumber);
						UserLegionData.Get().logAddGetItem(12, type, rewardNumber, null);
					}
					else if (type == 4)
					{
						UserLegionData.Get().logAddGetItem(12, type, rewardNumber, null);
					}
					else if (type == 5)
					{
						UserLegionData.Get().logAddGetItem(12, type, rewardNumber, null);
					}
					else if (type == 6)
					{
						UnitData unitData = new UnitData();
						unitData.createUnitData(id);
						UserLegionData.Get().addNewUnitData(unitData, true);
						UserLegionData.Get().logAddGetItem(12, type, id, null);
					}
					else if (type == 9)
					{
						UserLegionData.Get().logAddGetItem(12, type, rewardNumber, null);
					}
					chapter_reward_flag = true;
				}
			}
			// Temporary storage is saved once, after both lists, if any item was added.
			if (storageFlag)
			{
				UserLegionData.Get().addTempItemSave();
			}
		}
		else if (state == STATE_STAGE_CLEAR_TURN)
		{
			loadingObject.gameObject.SetActive(false);
			dragArea.setState(0);
			int personalBest = 0;
			int worldBest = 0;
			bool personalBestFlag = false;
			bool worldBestFlag = false;
			if (GlobalData.Get().selectQuestTypeId == 0)
			{
				QuestMainMasterData.SectionData sectionData = QuestMainMasterData.Get.GetSectionData(GlobalData.Get().selectStageId);
				QuestPlayData.QuestMainSectionSaveData mainSection = QuestPlayData.Get.GetMainSection(sectionData.id);
				personalBest = mainSection.clearTurnPersonalBest;
				worldBest = mainSection.clearTurnWorldBest;
				// A stored best of 0 means none yet. A clearTurn below a best, or any turn against
				// 0, replaces it and raises its flag: 7 turns against a best of 9 is a new best.
				if (personalBest == 0 || clearTurn < personalBest)
				{
					personalBest = clearTurn;
					personalBestFlag = true;
				}
				if (worldBest == 0 || clearTurn < worldBest)
				{
					worldBest = clearTurn;
					worldBestFlag = true;
				}
			}
			else if (GlobalData.Get().selectQuestTypeId == 1)
			{
				QuestSubMasterData.SectionData sectionData = QuestSubMasterData.Get.GetSectionData(GlobalData.Get().selectStageId);
				QuestPlayData.QuestSubSectionSaveData subSection = QuestPlayData.Get.GetSubSection(sectionData.id);
				personalBest = subSection.clearTurnPersonalBest;
				worldBest = subSection.clearTurnWorldBest;
				if (personalBest == 0 || clearTurn < personalBest)
				{
					personalBest = clearTurn;
					personalBestFlag = true;
				}
				if (worldBest == 0 || clearTurn < worldBest)
				{
					worldBest = clearTurn;
					worldBestFlag = true;
				}
			}
			// The window is shown only for real clears without the debug win flag. It plays the
			// level-up jingle when either best is beaten.
			if (!debugWinFlag && GlobalData.Get().selectStageClearFlag == 1)
			{
				if (personalBestFlag || worldBestFlag)
				{
					GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_LEVELUP, false);
				}
				else
				{
					GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
				}
				uiStageClearTurnWindow = UiStageClearTurnWindow.CreateObject(GlobalData.Get().uiPanel.gameObject);
				uiStageClearTurnWindow.open(clearTurn, personalBest, worldBest, personalBestFlag, worldBestFlag);
			}
		}
		else if (state == STATE_STAGE_CLEAR_CHECK)
		{
		}
		else if (state == STATE_STAGE_CLEAR_REWARD_CONNECT)
		{
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_SAVE, null, loadingObject, false);
		}
		else if (state == STATE_STAGE_CLEAR_REWARD_LOAD)
		{
			searchUnitRouteFlg = false;
			StartCoroutine(LoadAssetBundleRewardItem());
		}
		else if (state == STATE_STAGE_CLEAR_REWARD_WINDOW)
		{
			// Each entry shows one reward group: section rewards first, then chapter rewards. Each
			// flag is cleared when its group is shown.
			dragArea.setState(0);
			uiStageClearRewardWindow = UiStageClearRewardWindow.CreateObject(GlobalData.Get().uiPanel.gameObject);
			if (section_reward_flag)
			{
				if (system_sound_set != 1 && GlobalData.Get().soundManager != null)
				{
					GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
				}
				section_reward_flag = false;
				uiStageClearRewardWindow.open(0);
			}
			else if (chapter_reward_flag)
			{
				// Chapter rewards use the level-up jingle when any entry is a special item.
				bool specialItemFlag = false;
				for (int i = 0; i < UserLegionData.Get().chapterRewardList.Count; i++)
				{
					int type = UserLegionData.Get().chapterRewardList[i].type;
					int id = UserLegionData.Get().chapterRewardList[i].id;
					if (UiStageClearRewardWindow.checkSpecialItem(type, id))
					{
						specialItemFlag = true;
						break;
					}
				}
				if (system_sound_set != 1 && GlobalData.Get().soundManager != null)
				{
					if (specialItemFlag)
					{
						GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_LEVELUP, false);
					}
					else
					{
						GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_ITEM_GET, false);
					}
				}
				chapter_reward_flag = false;
				uiStageClearRewardWindow.open(1);
			}
		}
		else if (state == STATE_USER_RANK_UP)
		{
			if (system_sound_set != 1 && GlobalData.Get().soundManager != null)
			{
				GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_LEVELUP, false);
			}
			string rankUpText = UserLegionData.Get().getUserName() + "のランクが\nアップしました！\nRank." + GlobalData.Get().levelUpBefor + "　⇒　Rank." + GlobalData.Get().levelUpAfter;
			// apMaxNumber holds the AP maximum saved in STATE_CONNECT_STAGE_CLEAR. A larger value
			// now adds the line about the higher maximum.
			if (apMaxNumber < UserLegionData.Get().actionPowerMax.Value)
			{
				rankUpText = rankUpText + "\n\nAP上限が増えました。\nAP" + apMaxNumber + " ⇒ " + UserLegionData.Get().actionPowerMax.Value;
			}
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, rankUpText, MessageWindow.getHeight(6), false);
			messageWindow.setSoundMuteFlag(true);
		}
		else if (state == STATE_USER_RANK_UP_2)
		{
			if (system_sound_set != 1 && GlobalData.Get().soundManager != null)
			{
				GlobalData.Get().soundManager.playSe(SoundManager.SE_HEAL02_03, 0f, 0f, 1f, 0f, 0);
			}
			string apRecoveryText = "ランクアップにより\nAPが全回復しました。";
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, apRecoveryText, MessageWindow.getHeight(2), false);
			messageWindow.setSoundMuteFlag(true);
		}
		else if (state == STATE_GAMEOVER || state == STATE_GAMEOVER_2)
		{
			// Both game-over states stop field and battle music, play the game-over jingle and
			// close the battle windows.
			if (GlobalData.Get().soundManager != null)
			{
				GlobalData.Get().soundManager.stopBgmField();
				GlobalData.Get().soundManager.stopBgm();
				GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_OVER, false);
			}
			stageClearWindow.setActive(2);
			uiActWindow.close();
			uiActiveBattleWindow.close();
		}
		else if (state == STATE_GAMEOVER_WINDOW)
		{
			uiGameoverWindow = UiGameoverWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, onGameoverWindow);
			uiGameoverWindow.open(gameOverType);
			if (fade.checkFadeIn())
			{
				fade.fadeIn();
			}
		}
		else if (state == STATE_EVENT_ADV_LOAD)
		{
			// Battle cameras are reset before the adventure manager becomes active.
			battleWindowOpenHeight = 0f;
			cameraBattle.clearClipScale();
			cameraBattle.setClipHeight(battleWindowOpenHeight);
			cameraBattleEffect3D.clearClipScale();
			cameraBattleEffect3D.setClipHeight(battleWindowOpenHeight);
			advManager.setActive(true, !duringFadeFlag);
			if (0 <= advId)
			{
				advManager.startAdvLoad(advId, true);
				// Skip is hidden for unfinished stages: after a sortie overflow when not cleared,
				// or when the stage has never been sortied.
				if (sortieOverFlag)
				{
					if (!stageClearFlag)
					{
						advManager.setSkipHideFlag(true);
					}
				}
				else if (!stageClearFlag && !UserLegionData.Get().checkStageSortie(GlobalData.Get().selectQuestTypeId + 1, GlobalData.Get().selectStageId))
				{
					advManager.setSkipHideFlag(true);
				}
			}
			else
			{
				advManager.startAdvLoad(persuasionAdvData, persuasionAdvString, true);
				advManager.setSkipHideFlag(true);
				advManager.setHistoryHideFlag(true);
			}
		}
		else if (state == STATE_EVENT_ADV_START || state == STATE_EVENT_ADV)
		{
		}
		else if (state == STATE_EVENT_ADV_END)
		{
			// Finished adventures are recorded by id, and the persuasion script is dropped.
			if (0 <= advId)
			{
				finishAdvIdList.Add(advId);
			}
			persuasionAdvData = null;
			persuasionAdvString = null;
		}
		else if (state == STATE_EVENT_ADV_END_2)
		{
			waitTime = WaitTimeObject.startTime(0.3f / GlobalData.Get().gameSpeed);
		}
		else if (state == STATE_EVENT_ADV_AFTER_EVENT || state == STATE_EVENT_MAP || state == STATE_EVENT_MAP_MOVE_CAMERA)
		{
		}
		else if (state == STATE_EVENT_UNIT_POP_MOVE)
		{
			setMapMove(popUnitObject.getNowMapChip().posX, popUnitObject.getNowMapChip().posY, 1f, 0f);
		}
		else if (state == STATE_EVENT_UNIT_POP_WAIT)
		{
		}
		else if (state == STATE_EVENT_UNIT_RESURRECTION_MOVE)
		{
			setMapMove(popUnitObject.getNowMapChip().posX, popUnitObject.getNowMapChip().posY, 1f, 0f);
		}
		else if (state == STATE_EVENT_UNIT_RESURRECTION_WAIT)
		{
			// A revived unit gets its HP bar back and order icon type 2. It is sorted by speed,
			// and icons refresh only when sortieOverFlag is set.
			popUnitObject.setHpGaugeDraw(true);
			UiActiveBattleIcon uiActiveBattleIcon = uiActiveBattleWindow.createIcon(popUnitObject, 2);
			popUnitObject.setUiActiveBattleIcon(uiActiveBattleIcon);
			unitListSortSpeed();
			if (sortieOverFlag)
			{
				uiActiveBattleWindow.setIconState();
			}
			popUnitObject.setState(UnitObject.STATE_RESURRECTION_EFFECT);
		}
		else if (state == STATE_EVENT_UNIT_RESURRECTION_WAIT_2)
		{
			// The second revival form adds icon type 0, sorts by acted order, and holds the unit
			// with appearWaitFlag until STATE_TURN_START clears it.
			popUnitObject.setHpGaugeDraw(true);
			UiActiveBattleIcon uiActiveBattleIcon = uiActiveBattleWindow.createIcon(popUnitObject, 0);
			popUnitObject.setUiActiveBattleIcon(uiActiveBattleIcon);
			unitListSortActed();
			popUnitObject.setAppearWaitFlag(true);
			popUnitObject.setState(UnitObject.STATE_RESURRECTION_EFFECT);
		}
		else if (state == STATE_EVENT_MAP_WAIT_UNIT_MOVE)
		{
		}
		else if (state == STATE_EVENT_MAP_WAIT_UNIT_RETREAT)
		{
			waitTime = WaitTimeObject.startTime(1f);
			noDrawSkillAll();
		}
		else if (state == STATE_EVENT_MAP_WAIT_SCREEN_FADE_IN || state == STATE_EVENT_MAP_WAIT_SCREEN_FADE_OUT || state == STATE_EVENT_MAP_WAIT_TUTORIAL_MESSAGE)
		{
		}
		else if (state == STATE_EVENT_BATTLE_LOADING)
		{
			// Scripted battle: the outcome comes from event fields, not from a roll.
			dragArea.setState(0);
			uiActiveBattleWindow.setActive(false);
			eventBattleFlag = true;
			battleManager.setActive(true);
			attackUnit = getMapUnitIdObject(eventBattleAllyUnitId);
			defenseUnit = getMapUnitIdObject(eventBattleEnemyUnitId);
			int eventAttackAttribute = attackUnit.attribute;
			actionUnit = attackUnit;
			attackTargetUnit = defenseUnit;
			if (!battleHealFlag)
			{
				bool eventAttackEnable = true;
				bool eventCounterEnable = true;
				bool eventDefenseDead1 = false;
				bool eventAttackDead1 = false;
				bool eventDefenseDead2 = false;
				bool eventAttackDead2 = false;
				bool eventAttackMiss1 = false;
				bool eventDefenseMiss1 = false;
				bool eventAttackMiss2 = false;
				bool eventDefenseMiss2 = false;
				bool eventAttackCritical1 = false;
				bool eventDefenseCritical1 = false;
				bool eventAttackCritical2 = false;
				bool eventDefenseCritical2 = false;
				bool eventAttackGuard1 = false;
				bool eventDefenseGuard1 = false;
				bool eventAttackGuard2 = false;
				bool eventDefenseGuard2 = false;
				// Ally attack type 1 or less is a miss, 2 a normal hit and above 2 a critical.
				// Enemy type 0 means no counter, 1 a miss, 2 a normal hit and above 2 a critical.
				if (eventBattleAllyAttackType <= 1)
				{
					eventAttackMiss1 = true;
					eventBattleAllyDamage = 0;
				}
				else if (eventBattleAllyAttackType != 2)
				{
					eventAttackCritical1 = true;
				}
				if (eventBattleEnemyAttackType == 0)
				{
					eventCounterEnable = false;
					eventBattleEnemyDamage = 0;
				}
				else if (eventBattleEnemyAttackType == 1)
				{
					eventDefenseMiss1 = true;
					eventBattleEnemyDamage = 0;
				}
				else if (eventBattleEnemyAttackType != 2)
				{
					eventDefenseCritical1 = true;
				}
				// A hit that lands with 0 damage is shown as a guard.
				if (!eventAttackMiss1 && eventBattleAllyDamage == 0)
				{
					eventAttackGuard1 = true;
				}
				if (!eventDefenseMiss1 && eventBattleEnemyDamage == 0)
				{
					eventDefenseGuard1 = true;
				}
				// Damages are percentages of max HP, so 100 or more kills, and an ally kill also
				// cancels the counter.
				if (100 <= eventBattleAllyDamage)
				{
					eventDefenseDead1 = true;
					eventCounterEnable = false;
				}
				if (100 <= eventBattleEnemyDamage)
				{
					eventAttackDead1 = true;
				}
				// Max HP 80 and 25% give damageDefense 20. Net totals equal gross damage because
				// scripted battles have no drain.
				damageDefense = defenseUnit.getParamHpMax() * eventBattleAllyDamage / 100;
				damageAttack = attackUnit.getParamHpMax() * eventBattleEnemyDamage / 100;
				damageAttackAll = damageAttack;
				damageDefenseAll = damageDefense;
				shortDrawAttack = 0;
				shortDrawDefense = 0;
				if (eventAttackAttribute == BattleUnitObject.ATTRIBUTE_ALLY)
				{
					battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), eventBattleEnemyDamage / 100f, 0f);
					battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ENEMY, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), eventBattleAllyDamage / 100f, 0f);
					battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ALLY, 0f, 0f);
					battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ENEMY, 0f, 0f);
				}
				else if (eventAttackAttribute == BattleUnitObject.ATTRIBUTE_ENEMY)
				{
					battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ENEMY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), eventBattleEnemyDamage / 100f, 0f);
					battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), eventBattleAllyDamage / 100f, 0f);
					battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ENEMY, 0f, 0f);
					battleManager.setHpDrain(BattleUnitObject.ATTRIBUTE_ALLY, 0f, 0f);
				}
				battleManager.setData(attackUnit.attribute, eventAttackEnable, eventCounterEnable);
				battleManager.setBackgroundImage(attackUnit.getNowMapChip().getBattleBgId(), defenseUnit.getNowMapChip().getBattleBgId());
				battleManager.setAttackData(attackUnit.getParamClassId(), attackUnit.getParamCharaId());
				battleManager.setDefenseData(defenseUnit.getParamClassId(), defenseUnit.getParamCharaId());
				battleManager.setDefenseData(defenseUnit.getParamClassId(), defenseUnit.getParamCharaId());
				SkillMasterData.Data noSkill = SkillMasterData.Get(0);
				battleManager.setDoubleAttack(false, false, noSkill, noSkill);
				// Same-side scripted battles use colour 1 for allies and 2 for enemies.
				if (attackUnit.attribute == UnitObject.ATTRIBUTE_ALLY && defenseUnit.attribute == UnitObject.ATTRIBUTE_ALLY)
				{
					battleManager.setAttributeColor(1);
				}
				else if (attackUnit.attribute == UnitObject.ATTRIBUTE_ENEMY && defenseUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
				{
					battleManager.setAttributeColor(2);
				}
				WeaponMasterData.Data attackWeapon = attackUnit.getEquipWeapon();
				WeaponMasterData.Data defenseWeapon = defenseUnit.getEquipWeapon();
				battleManager.setDataWeapon(attackWeapon.weaponType, defenseWeapon.weaponType, attackWeapon.imageId, defenseWeapon.imageId);
				battleManager.setDataWeaponEffect(attackWeapon.effectId, defenseWeapon.effectId);
				battleManager.setDataDead(eventDefenseDead1, eventAttackDead1, eventDefenseDead2, eventAttackDead2);
				battleManager.setDataMiss(eventAttackMiss1, eventDefenseMiss1, eventAttackMiss2, eventDefenseMiss2);
				battleManager.setDataCritical(eventAttackCritical1, eventDefenseCritical1, eventAttackCritical2, eventDefenseCritical2);
				battleManager.setDataGuard(eventAttackGuard1, eventDefenseGuard1, eventAttackGuard2, eventDefenseGuard2);
				battleManager.dataCommit();
			}
			else
			{
				// Scripted heals pass both percentages straight to the HP bars.
				battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY, (float)attackUnit.hpNow / attackUnit.getParamHpMax(), eventBattleAllyDamage / 100f, 0f);
				battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY_HEAL, (float)defenseUnit.hpNow / defenseUnit.getParamHpMax(), eventBattleEnemyDamage / 100f, 0f);
				battleManager.setBackgroundImage(attackUnit.getNowMapChip().getBattleBgId(), defenseUnit.getNowMapChip().getBattleBgId());
				battleManager.setDataHeal(attackUnit.attribute);
				battleManager.setAttackData(attackUnit.getParamClassId(), attackUnit.getParamCharaId());
				battleManager.setDefenseData(defenseUnit.getParamClassId(), defenseUnit.getParamCharaId());
				battleManager.setDataWeapon(attackUnit.getEquipWeaponType(), defenseUnit.getEquipWeaponType(), attackUnit.getEquipWeaponImageId(), defenseUnit.getEquipWeaponImageId());
				battleManager.dataCommit();
			}
			battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
		}
		else if (state == STATE_EVENT_PERSUASION_WINDOW)
		{
			// Base odds plus charm divided by 2 + level / 2. With 30% base, charm 12 and level 10
			// the result is 30 + 12 / 7 = 31.
			int persuasionPercent = persuasionData.persuasionEventParcent + actionUnit.getParamCharm() / (2 + actionUnit.getParamLevel() / 2);
			// A set changeParcentUnitId overrides the odds when the legion has that unit but not
			// the target.
			if (0 <= persuasionData.changeParcentUnitId && UserLegionData.Get().checkUnitId(persuasionData.changeParcentUnitId) && !UserLegionData.Get().checkUnitId(persuasionUnit.getParamUnitId()))
			{
				persuasionPercent = persuasionData.changeParcent;
			}
			// Odds scale up as the target loses HP, then cap at 100. At 40% HP, 31 * 160 / 100
			// gives 49.
			persuasionPercent = persuasionPercent * (100 + (100 - (int)persuasionUnit.getParamHpNowPercent())) / 100;
			if (100 < persuasionPercent)
			{
				persuasionPercent = 100;
			}
			uiPersuasionWindow.open(actionUnit, persuasionUnit, persuasionPercent, 0);
			MapChipObject actionChip = actionUnit.getNowMapChip();
			setMapMove(actionChip.posX, actionChip.posY + 2, 1f, 0f);
			actionUnit.setMapChipFlash(3, 0f);
			persuasionUnit.setMapChipFlash(1, 0f);
			if (actionUnit.getNowMapChip().posX < persuasionUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionRight();
				persuasionUnit.setDirectionLeft();
			}
			else if (actionUnit.getNowMapChip().posX > persuasionUnit.getNowMapChip().posX)
			{
				actionUnit.setDirectionLeft();
				persuasionUnit.setDirectionRight();
			}
		}
		else if (state == STATE_EVENT_PERSUASION_START)
		{
			// Persuasion wakes a sleeping target.
			if (persuasionUnit.sleepFlag)
			{
				persuasionUnit.setSleep(false);
			}
		}
		else if (state == STATE_EVENT_PERSUASION_SUCCESS)
		{
			GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_PARTY, true);
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, persuasionUnit.getParamName() + "が\n仲間になった", MessageWindow.getHeight(2), true);
			// The target joins the legion and is logged, and its persuasion event is removed
			// before the reference is cleared.
			persuasionUnit.getFellow();
			UserLegionData.Get().logAddGetItem(11, 6, persuasionUnit.getParamUnitId(), null);
			persuasionUnit.deletePersuasionEvent(persuasionData);
			persuasionUnit = null;
		}
		else if (state == STATE_EVENT_PERSUASION_FAIL_1)
		{
		}
		else if (state == STATE_EVENT_PERSUASION_FAIL_2)
		{
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, persuasionUnit.getParamName() + "は怒って\n襲いかかってきた！", MessageWindow.getHeight(2), true);
		}
		else if (state == STATE_EVENT_PERSUASION_FAIL_3)
		{
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, persuasionUnit.getParamName() + "の\n説得に失敗した", MessageWindow.getHeight(2), true);
		}
		else if (state == STATE_EVENT_PERSUASION_FAIL_4)
		{
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, persuasionUnit.getParamName() + "は\n襲いかかってきた！", MessageWindow.getHeight(2), true);
		}
		else if (state == STATE_EVENT_PERSUASION_LEAVE)
		{
			// The target retreats, and a 1 second wait is armed.
			persuasionUnit.setState(UnitObject.STATE_RETREAT);
			waitTime = WaitTimeObject.startTime(1f);
		}
		else if (state == STATE_EVENT_PERSUASION_SELECT_TARGET)
		{
			titleWindow.setTextTitle("誰を説得しますか？");
			titleWindow.open();
			goUnitCamera(actionUnit);
			// Every gathered target flashes and gets a collider so it can be tapped.
			for (int i = 0; i < persuasionUnitList.Count; i++)
			{
				persuasionUnitList[i].setMapChipFlash(1, 0f);
				persuasionUnitList[i].setUnitMapChipCollider();
			}
			cancelButton = UiUnitCommandButton.CreateObject(base.gameObject, 3, 40f, 0f - GlobalData.Get().screenHeight / 2f + 50f);
			MyEventListener.Get(cancelButton.gameObject).onUp = onCancelButton;
			cancelButton.open(0f);
		}
		else if (state == STATE_EVENT_DIALOG_STAGE_CONTINUE_1)
		{
			uiSelectNextStageWindow = UiSelectNextStageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, onSelectNextStage);
			uiSelectNextStageWindow.open(winStepType);
			if (fade.checkFadeIn())
			{
				fade.fadeIn();
			}
		}
		else if (state == STATE_EVENT_DIALOG_STAGE_CONTINUE_2)
		{
		}
		else if (state == STATE_STAGE_CLEAR_CONDITION)
		{
			// Victory text comes from fixed stage strings when given; otherwise it is built from
			// each condition.
			uiVictoryCondition = UiVictoryCondition.CreateObject(layerUi);
			if (winConditionText != null)
			{
				for (int i = 0; i < winConditionText.Count; i++)
				{
					uiVictoryCondition.addWinText(GlobalData.Get().stageData.strList[winConditionText[i]]);
				}
			}
			else
			{
				bool defaultWinFlag = true;
				if (winConditionsTarget != null && 0 < winConditionsTarget.Count)
				{
					for (int i = 0; i < winConditionsTarget.Count; i++)
					{
						UnitObject winTargetUnit = getMapUnitIdObject(winConditionsTarget[i]);
						if (winTargetUnit != null)
						{
							if (winTargetUnit.checkObject())
							{
								uiVictoryCondition.addWinText("・" + winTargetUnit.getParamName() + "を壊す");
							}
							else
							{
								uiVictoryCondition.addWinText("・" + winTargetUnit.getParamName() + "を倒す");
							}
						}
					}
					defaultWinFlag = false;
				}
				if (winConditionsArrive != null && 0 < winConditionsArrive.Count)
				{
					for (int i = 0; i < winConditionsArrive.Count; i++)
					{
						ConditionsArriveData winArriveData = winConditionsArrive[i];
						// An arrival id below 0 or 999 uses the generic arrival text instead of a
						// unit name.
						if (winArriveData.id < 0 || winArriveData.id == 999)
						{
							uiVictoryCondition.addWinText("・味方が勝利パネルに到達する");
							continue;
						}
						UnitObject winArriveUnit = getMapUnitIdObject(winConditionsArrive[i].id);
						if (winArriveUnit != null)
						{
							uiVictoryCondition.addWinText("・" + winArriveUnit.getParamName() + "が勝利パネルに到達する");
						}
					}
					defaultWinFlag = false;
				}
				if (winConditionStep)
				{
					if (winStepTargetUnitMapId < 0)
					{
						// winStepType modulo 10 below 2 uses the first arrival text, otherwise the
						// second: 11 gives 1, 12 gives 2.
						if (winStepType % 10 < 2)
						{
							uiVictoryCondition.addWinText("・階段に到達する");
						}
						else
						{
							uiVictoryCondition.addWinText("・NEXTに到達する");
						}
					}
					else
					{
						UnitObject unitObjectTargetMapUnitId = getUnitObjectTargetMapUnitId(winStepTargetUnitMapId);
						if (unitObjectTargetMapUnitId != null)
						{
							if (winStepType % 10 < 2)
							{
								uiVictoryCondition.addWinText("・" + unitObjectTargetMapUnitId.getParamName() + "が階段に到達する");
							}
							else
							{
								uiVictoryCondition.addWinText("・" + unitObjectTargetMapUnitId.getParamName() + "がNEXTに到達する");
							}
						}
					}
					defaultWinFlag = false;
				}
				if (0 < winConditionsTurn)
				{
					uiVictoryCondition.addWinText("・" + winConditionsTurn + "ターン経過する");
					defaultWinFlag = false;
				}
				if (0 <= winConditionTalkTargetMapUnitId)
				{
					string talkText = null;
					UnitObject talkPartnerUnit = getMapUnitIdObject(winConditionTalkTargetMapUnitId);
					if (talkPartnerUnit != null)
					{
						if (0 <= winConditionTalkUnitId)
						{
							talkText = "・" + UnitMasterData.Get(winConditionTalkUnitId).name + "と" + talkPartnerUnit.getParamName() + "が会話する";
						}
						else
						{
							talkText = "・" + talkPartnerUnit.getParamName() + "と会話する";
						}
						uiVictoryCondition.addWinText(talkText);
						defaultWinFlag = false;
					}
				}
				if (winConditionItemId != null && 0 < winConditionItemId.Count)
				{
					string itemText = string.Empty;
					for (int i = 0; i < winConditionItemId.Count; i++)
					{
						string name = ItemMasterData.Get(winConditionItemId[i]).name;
						// Each goal item lists its required count and progress, such as 2 / 5.
						itemText = itemText + "・" + name + "を\n   " + winConditionItemMax[i] + "個集める";
						itemText = itemText + "（" + winConditionItemCounter[i] + " / " + winConditionItemMax[i] + "）\n";
					}
					uiVictoryCondition.addWinText(itemText);
					defaultWinFlag = false;
				}
				if (0 < vsWinPoint)
				{
					uiVictoryCondition.addWinText("・自軍の勝利ポイント " + vsWinPoint);
					defaultWinFlag = false;
				}
				if (winConditionTrigger)
				{
					defaultWinFlag = false;
				}
				// The default win text appears when no other condition was added, or when
				// winConditionEnemyAllDeadFlag is set.
				if (defaultWinFlag || winConditionEnemyAllDeadFlag)
				{
					uiVictoryCondition.addWinText("・敵を全滅させる");
				}
			}
			if (loseConditionText != null)
			{
				for (int i = 0; i < loseConditionText.Count; i++)
				{
					uiVictoryCondition.addLoseText(GlobalData.Get().stageData.strList[loseConditionText[i]]);
				}
			}
			else
			{
				bool defaultLoseFlag = true;
				// Lose targets listed by map unit id keep defaultLoseFlag; the list by unit id
				// clears it.
				if (loseConditionsTarget != null && 0 < loseConditionsTarget.Count)
				{
					for (int i = 0; i < loseConditionsTarget.Count; i++)
					{
						UnitObject loseTargetUnit = getMapUnitIdObject(loseConditionsTarget[i]);
						if (loseTargetUnit != null)
						{
							if (loseTargetUnit.checkObject())
							{
								uiVictoryCondition.addLoseText("・" + loseTargetUnit.getParamName() + "が壊される");
							}
							else
							{
								uiVictoryCondition.addLoseText("・" + loseTargetUnit.getParamName() + "が倒れる");
							}
						}
					}
				}
				if (loseConditionsTargetUnitId != null && 0 < loseConditionsTargetUnitId.Count)
				{
					for (int i = 0; i < loseConditionsTargetUnitId.Count; i++)
					{
						string loseUnitName = UnitMasterData.Get(loseConditionsTargetUnitId[i]).name;
						uiVictoryCondition.addLoseText("・" + loseUnitName + "が倒れる");
						defaultLoseFlag = false;
					}
				}
				if (loseConditionsArrive != null && 0 < loseConditionsArrive.Count)
				{
					for (int i = 0; i < loseConditionsArrive.Count; i++)
					{
						ConditionsArriveData loseArriveData = loseConditionsArrive[i];
						// A lose arrival id below 0 or 1000 uses the generic text.
						if (loseArriveData.id < 0 || loseArriveData.id == 1000)
						{
							uiVictoryCondition.addLoseText("・敵が敗北パネルに到達する");
							continue;
						}
						UnitObject loseArriveUnit = getMapUnitIdObject(loseConditionsArrive[i].id);
						if (loseArriveUnit != null)
						{
							uiVictoryCondition.addLoseText("・" + loseArriveUnit.getParamName() + "が敗北パネルに到達する");
						}
					}
				}
				// Only one turn limit is shown: the fixed limit, or else the remaining-turn count.
				if (0 < loseConditionsTurn)
				{
					uiVictoryCondition.addLoseText("・" + loseConditionsTurn + "ターン経過する");
				}
				else if (0 < loseConditionsCourseTurn)
				{
					uiVictoryCondition.addLoseText("・残り" + loseConditionsCourseTurn + "ターン経過する");
				}
				if (loseConditionOneDeadFlag)
				{
					uiVictoryCondition.addLoseText("・味方が一人でも倒れる");
					defaultLoseFlag = false;
				}
				if (0 < vsWinPoint)
				{
					uiVictoryCondition.addLoseText("・敵軍の勝利ポイント " + vsWinPoint);
					defaultLoseFlag = false;
				}
				if (defaultLoseFlag)
				{
					uiVictoryCondition.addLoseText("・味方が全滅する");
				}
			}
		}
		else if (state == STATE_CONTIUNE_DIALOG_1)
		{
			GlobalData.Get().fade.fadeStop();
			// The revive dialog shows cost 1 and the held amount after stopping the global fade.
			selectPayJemWindow = SelectPayJemWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, string.Empty + deadMessageUnit.getParamName() + "を復活させますか？\n" + UserLegionData.getChargeMoneyText(1) + "（所持　" + UserLegionData.getChargeMoneyText(UserLegionData.Get().getChargeMoneyHand()) + "）", false);
		}
		else if (state == STATE_CONTIUNE_DIALOG_2)
		{
			GlobalData.Get().fade.fadeStop();
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, string.Empty + deadMessageUnit.getParamName() + "を復活させるには\n金塊が足りません\n" + UserLegionData.getChargeMoneyText(1) + "（所持　" + UserLegionData.getChargeMoneyText(UserLegionData.Get().getChargeMoneyHand()) + "）\n金塊を購入しますか？", SelectWindow.getHeight(4), false);
		}
		else if (state == STATE_CONTIUNE_EFFECT)
		{
			// Revival resets deadCounter and resurrectionTurnCounter, undoes the logged loss, then
			// starts the revive effect.
			deadUnit.deadCounter = 0;
			deadUnit.resurrectionTurnCounter = -1;
			deadUnit.getUnitData().backLogLose();
			deadUnit.setState(UnitObject.STATE_RESURRECTION);
		}
		else if (state == STATE_GAMEOVER_CONTINUE_DIALOG)
		{
			GlobalData.Get().fade.fadeStop();
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "退却するとステージ終了まで\n復活出来ません。\n倒れたユニットを退却させて\n戦闘を続けますか？", SelectWindow.getHeight(4), false);
		}
		else if (state == STATE_GAMEOVER_GIVEUP_DIALOG)
		{
			GlobalData.Get().fade.fadeStop();
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "ワールドマップへ戻りますか？\n※このステージで手に入れた\nアイテム、経験値、仲間にした\nユニットを全て失います", SelectWindow.getHeight(4), false);
		}
		else if (state == STATE_CONNECT_STAGE_CLEAR)
		{
			if (loadingObject == null)
			{
				loadingObject = Loading.CreateObject(GlobalData.Get().uiPanel.gameObject);
			}
			loadingObject.gameObject.SetActive(true);
			// A first-stage value of -1 is changed to 1.
			int param = GeneralParamData.Get.GetParam(GeneralParamData.ParamKey.FIRST_STAGE_STATE);
			if (param == -1)
			{
				GeneralParamData.Get.SetParam(GeneralParamData.ParamKey.FIRST_STAGE_STATE, 1);
			}
			section_reward_flag = false;
			chapter_reward_flag = false;
			// Saves the AP maximum for the rank-up message, and sets userRankMaxFlag from the user
			// level.
			apMaxNumber = UserLegionData.Get().actionPowerMax.Value;
			if (UserLegionData.Get().userLevel < DefineData.MAX_USER_LEVEL)
			{
				UserLegionData.Get().userRankMaxFlag = false;
			}
			else
			{
				UserLegionData.Get().userRankMaxFlag = true;
			}
			// record_3 reports AP recovery items only on a clear. record_2 reports clearTurn on a
			// clear without the debug win, and 0 otherwise.
			if (GlobalData.Get().selectStageClearFlag == 1 && 0 < apRecoveryItemCounter.Value)
			{
				ConnectObject.record_3 = apRecoveryItemCounter.Value;
			}
			else
			{
				ConnectObject.record_3 = 0;
			}
			if (GlobalData.Get().selectStageClearFlag == 1)
			{
				if (debugWinFlag)
				{
					ConnectObject.record_2 = 0;
				}
				else
				{
					ConnectObject.record_2 = clearTurn;
				}
			}
			else
			{
				ConnectObject.record_2 = 0;
			}
			ConnectObject.exec_item_use_turn_num = ConnectObject.record_2;
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_STAGE_CLEAR, null, loadingObject, false);
		}
		else if (state == STATE_CONNECT_STAGE_CLEAR_2 || state == STATE_CONNECT_STAGE_CLEAR_3)
		{
			if (loadingObject == null)
			{
				loadingObject = Loading.CreateObject(GlobalData.Get().uiPanel.gameObject);
			}
			loadingObject.gameObject.SetActive(true);
			// The continued clear reports continueStageCounter and clearTurn with no item count.
			ConnectObject.record_1 = continueStageCounter;
			ConnectObject.record_2 = clearTurn;
			ConnectObject.record_3 = 0;
			ConnectObject.exec_item_use_turn_num = clearTurn;
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_STAGE_CLEAR, null, loadingObject, false);
		}
		else if (state == STATE_CONNECT_CONTINUE)
		{
			// The revive connection sends the coins used, item 2, the turn and the fallen unit's
			// id.
			saveResurrectionFlag(true);
			ConnectObject.exec_gold_value = usedCoinCounter;
			ConnectObject.exec_item_use_item = 2;
			ConnectObject.exec_item_use_turn_num = turn;
			ConnectObject.exec_item_use_dead_unit_id = deadUnit.getParamUnitId();
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_ITEM_USE_GOLD, null, loadingObject, false);
		}
		else if (state == STATE_CONNECT_PERSUATION_GOLD_USE)
		{
			ConnectObject.exec_persuade_target_unit_id = persuasionUnit.getParamUnitId();
			ConnectObject.exec_persuade_price_id = uiPersuasionWindow.persuationMoney;
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_PERSUADE, null, loadingObject, false);
		}
		else if (state == STATE_CONNECT_ACT_PAY)
		{
			// This turn's AP cost is moved into payActPost. At least one earlier connection runs
			// in the foreground with input blocked. Otherwise AP is paid locally, or interruptFlag
			// 2 becomes 99 instead, and the connection runs in the background. testStateFlag sends
			// action 1 and value 1.
			payActPost += payActTemp;
			payActTemp = 0;
			if (1 <= payActConnectCounter)
			{
				dragArea.setState(0);
				uiActiveBattleWindow.setActive(false);
				payActBackgroundFlag = false;
				ConnectObject.exec_stamina_action = 11;
				ConnectObject.exec_stamina_value = payActPost;
				if (testStateFlag)
				{
					ConnectObject.exec_stamina_action = 1;
					ConnectObject.exec_stamina_value = 1;
				}
				connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_STAMINA_USE_SETTING, null, null, false);
			}
			else
			{
				if (interruptFlag == 2)
				{
					interruptFlag = 99;
				}
				else
				{
					UserLegionData.Get().payActionPower(UserLegionData.Get().oneActionAct.Value);
				}
				payActBackgroundFlag = true;
				payActFlag = true;
				ConnectObject.exec_stamina_action = 11;
				ConnectObject.exec_stamina_value = payActPost;
				if (testStateFlag)
				{
					ConnectObject.exec_stamina_action = 1;
					ConnectObject.exec_stamina_value = 1;
				}
				connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_STAMINA_USE_SETTING, null, null, true);
			}
		}
		else if (state == STATE_CONNECT_ACT_RECOVERY)
		{
			// AP recovery sends the coins used, item 1 and the fade object.
			ConnectObject.exec_gold_value = usedCoinCounter;
			ConnectObject.exec_item_use_item = 1;
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_ITEM_USE_GOLD, fade, null, false);
		}
		else if (state == STATE_CONNECT_ACT_PAY_SCENE_END)
		{
			// Scene end sends all AP paid so far in one background connection.
			payActPost += payActTemp;
			payActTemp = 0;
			ConnectObject.exec_stamina_action = 11;
			ConnectObject.exec_stamina_value = payActPost;
			if (testStateFlag)
			{
				ConnectObject.exec_stamina_action = 1;
				ConnectObject.exec_stamina_value = 1;
			}
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_STAMINA_USE_SETTING, null, null, true);
		}
		else if (state == STATE_ACT_NOT_ENOUGH)
		{
			dragArea.setState(0);
			uiActiveBattleWindow.setActive(false);
			// The ad-movie window opens only for flag values 1 or 3.
			if (DefineData.FLAG_USE_AD_MOVIE == 1 || DefineData.FLAG_USE_AD_MOVIE == 3)
			{
				string apShortText = "APが不足しています（消費AP：" + UserLegionData.Get().oneActionAct.Value + "）\n";
				// Time to full AP is missing AP times the recovery time, divided by 60. With max
				// 50, current 10 and 180 it gives 120.
				apShortText = apShortText + "AP全回復まで " + (UserLegionData.Get().getActionPowerMax() - UserLegionData.Get().getActionPowerNow()) * UserLegionData.Get().oneActionRecoveryTime.Value / 60 + "分\n";
				apRecoverySelectWindow = ApRecoverySelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, apShortText, ApRecoverySelectWindow.getHeight(6), true);
			}
		}
		else if (state == STATE_ACT_NOT_ENOUGH_DIALOG_1)
		{
			string useGoldText = "APが不足しています（消費AP：" + UserLegionData.Get().oneActionAct.Value + "）\n";
			useGoldText = useGoldText + "AP全回復まで " + (UserLegionData.Get().getActionPowerMax() - UserLegionData.Get().getActionPowerNow()) * UserLegionData.Get().oneActionRecoveryTime.Value / 60 + "分\n";
			useGoldText = useGoldText + "金塊を使って、APを全回復しますか？\nAP全回復：" + UserLegionData.getChargeMoneyText(GlobalData.Get().apRecoveryGold) + "（所持" + UserLegionData.getChargeMoneyText(UserLegionData.Get().getChargeMoneyHand()) + "）";
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, useGoldText, SelectWindow.getHeight(4), true);
		}
		else if (state == STATE_ACT_NOT_ENOUGH_DIALOG_2)
		{
			string buyGoldText = "APが不足しています（消費AP：" + UserLegionData.Get().oneActionAct.Value + "）\n";
			buyGoldText = buyGoldText + "AP全回復まで " + (UserLegionData.Get().getActionPowerMax() - UserLegionData.Get().getActionPowerNow()) * UserLegionData.Get().oneActionRecoveryTime.Value / 60 + "分\n";
			buyGoldText += "APを全回復するには金塊が足りません";
			buyGoldText = buyGoldText + "\nAP全回復：" + UserLegionData.getChargeMoneyText(GlobalData.Get().apRecoveryGold) + "（所持" + UserLegionData.getChargeMoneyText(UserLegionData.Get().getChargeMoneyHand()) + "）\n";
			buyGoldText += "金塊を購入しますか？";
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, buyGoldText, SelectWindow.getHeight(5), true);
		}
		else if (state == STATE_ACT_NOT_ENOUGH_USE_GOLD_DIALOG)
		{
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "金塊を消費しますがよろしいですか？", SelectWindow.getHeight(1), true);
		}
		else if (state == STATE_AD_MOVIE_WINDOW)
		{
			myAdMovieManager.open(1);
		}
		else if (state == STATE_DIALOG_INTERRUPT)
		{
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "ゲームを中断して\nタイトル画面へ戻りますか？\n\n中断したところから、\nゲームを再開することが出来ます。", SelectWindow.getHeight(5), true);
		}
		else if (state == STATE_MESSAGE_INTERRUPT)
		{
			messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "中断セーブしました。\nタイトル画面へ戻ります。", MessageWindow.getHeight(2), false);
		}
		else if (state == STATE_JEM_BUY)
		{
			jemBuyListWindow = JemBuyListWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, null, true);
			jemBuyListWindow.SetStart(false);
		}
		else if (state == STATE_WAIT_MAP_OBJECT_INFO_WINDOW)
		{
			dragArea.setState(0);
			uiActiveBattleWindow.setActive(false);
		}
		else if (state == STATE_RESUME_CONNECT_START)
		{
			ConnectObject.exec_stamina_action = 11;
			ConnectObject.exec_stamina_value = payActPost;
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_STAMINA_USE_SETTING, null, null, false);
		}
		else if (state == STATE_RESUME_CONNECT_RETRY)
		{
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "通信エラーが発生しました\n再通信を行いますか？\n\n※再通信を行わない場合\nタイトル画面へ戻ります", SelectWindow.getHeight(5), true);
		}
		else if (state == STATE_MAP_SHAKE)
		{
			// The map's y is saved before shaking.
			cameraYNow = panelMap.transform.localPosition.y;
		}
		else if (state == STATE_UNIT_MAP_REPAIR_CAMERA_MOVE)
		{
			if (actionUnit != null)
			{
				goUnitCamera(actionUnit);
			}
		}
		else if (state == STATE_UNIT_MAP_WARP_CAMERA_MOVE)
		{
			if (actionUnit != null)
			{
				goUnitCamera(actionUnit);
			}
		}
		else if (state == STATE_UNIT_MAP_WARP_START)
		{
			actionUnit.setState(UnitObject.STATE_WARP_START_EFFECT);
		}
		else if (state == STATE_UNIT_MAP_WARP_END)
		{
			actionUnit.setState(UnitObject.STATE_WARP_END_EFFECT);
		}
		else if (state == STATE_UNIT_DEAD_CONTINUE)
		{
		}
		else if (state == STATE_UNIT_TRAP_ON)
		{
			// Each trap type sets its effect and arms a 1.4 / gameSpeed wait. The trap is deleted
			// once fired, and no trap means no wait.
			TrapObject trapObject = actionUnit.getNowMapChip().getTrapObject();
			if (trapObject != null)
			{
				if (trapObject.trapType == TrapObject.TRAP_TYPE_EXPLOSION)
				{
					actionUnit.damageOnMap(trapObject.explosionDamage, 0);
					actionUnit.setState(UnitObject.STATE_EXPLOSION_EFFECT);
					waitTime = WaitTimeObject.startTime(1.4f / GlobalData.Get().gameSpeed);
				}
				else if (trapObject.trapType == TrapObject.TRAP_TYPE_POISON)
				{
					actionUnit.setState(UnitObject.STATE_POISON_EFFECT);
					actionUnit.poisonDamage = trapObject.poisonDamage;
					actionUnit.poisonTurn = trapObject.poisonTurn;
					waitTime = WaitTimeObject.startTime(1.4f / GlobalData.Get().gameSpeed);
				}
				else if (trapObject.trapType == TrapObject.TRAP_TYPE_DARK)
				{
					actionUnit.setState(UnitObject.STATE_DARK_EFFECT);
					actionUnit.darkDownHit = trapObject.darkDownHit;
					actionUnit.darkTurn = trapObject.darkTurn;
					waitTime = WaitTimeObject.startTime(1.4f / GlobalData.Get().gameSpeed);
				}
				else if (trapObject.trapType == TrapObject.TRAP_TYPE_STAN)
				{
					actionUnit.setState(UnitObject.STATE_STAN_EFFECT);
					actionUnit.stanTurn = trapObject.stanTurn;
					waitTime = WaitTimeObject.startTime(1.4f / GlobalData.Get().gameSpeed);
				}
				actionUnit.getNowMapChip().deleteTrapObject();
			}
			else
			{
				waitTime = null;
			}
		}
		else if (state == STATE_DRAW_BATTLE_SKIP)
		{
			deadUnit = null;
			deadMessageUnit = null;
			battleAnimeSkipEffect.setActive();
			fade.fadeIn();
		}
		else if (state == STATE_DIALOG_TURN_END)
		{
			// The turn-end dialog blocks input, clears flashes and skills, and moves the icons to
			// the actor.
			dragArea.setState(0);
			offFlashMapChipAll();
			noDrawSkillAll();
			uiActiveBattleWindow.setActiveIconPosition(actionUnit);
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "味方ユニットのターンを終了しますか？", SelectWindow.getHeight(1), true);
		}
		else if (state == STATE_WAIT_TURN_END)
		{
		}
		else if (state == STATE_DEMO_START)
		{
			demoManager.Open();
			uiActiveBattleWindow.close();
			uiActWindow.close();
		}
		else if (state == STATE_DEMO_END)
		{
			demoManager.Close();
		}
		else if (state == STATE_ADV_START_MESSAGE_ONLY)
		{
			advManager.setActive(true, false);
			advManager.startAdvMessageOnly(advId);
			advManager.setSkipHideFlag(true);
		}
		else if (state == STATE_TRIGGER_EVENT)
		{
		}
		else if (state == STATE_CONNECT_ERROR)
		{
			selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "通信エラーが発生しました\n再通信を行いますか？\n\n※再通信を行わない場合\nタイトル画面へ戻ります", SelectWindow.getHeight(5), true);
		}
		else if (state == STATE_QUEST_STATUS_NG_RESET)
		{
			// The user data is reloaded from the saved copy and saved again, and both logs are
			// cleared.
			UserLegionData.Get().Load(false);
			UserLegionData.Get().Save(false);
			UserLegionData.Get().logClearGetItem();
			UserLegionData.Get().logClearDeleteItem();
		}
		else if (state == STATE_QUEST_STATUS_NG_SAVE)
		{
			// Temporary storage and the user data are saved before the save connection.
			UserLegionData.Get().addTempItemSave();
			UserLegionData.Get().Save(false);
			connectObject = ConnectObject.createObject(base.gameObject, ConnectObject.CONNECT_ID_EXEC_SAVE, null, loadingObject, false);
		}
		else if (state == STATE_WAIT_LOAD_CONTINUE)
		{
		}
		else if (state == STATE_WAIT_LOAD_ALLY_MAP_UNIT)
		{
			assetbundleLoadFlg = false;
			StartCoroutine(LoadAssetBundleMapAllyUnit());
		}
		else if (state == STATE_WAIT_LOAD_ALLY_BATTLE_UNIT)
		{
			assetbundleLoadFlg = false;
			StartCoroutine(LoadAssetBundleBattleAllyUnit());
			waitTime = WaitTimeObject.startTime(0.3f);
		}
		else if (state == STATE_WAIT_SCENE_OUT)
		{
			// The scene-out fade starts fully in and lasts 0.8 seconds, with a matching wait.
			UserLegionData.Get().sortieBefor();
			UserLegionData.Get().stageTokenId = string.Empty;
			ConnectObject.exec_gold_value = 0;
			fade.alpha_in = 1f;
			fade.time = 0.8f;
			fade.fadeIn();
			waitTime = WaitTimeObject.startTime(0.8f);
		}
		else if (state == STATE_RANKING_DRAW)
		{
			uiRankingDataWindow = UiRankingDataWindow.CreateObject(GlobalData.Get().uiPanel.gameObject);
			// Ranking type 1 shows clear, turn, kill and damage scores; every other type shows the
			// point score.
			if (GlobalData.Get().rankingStageType == 1)
			{
				uiRankingDataWindow.rankingType = 1;
				uiRankingDataWindow.rankingClearStageCounter = rankingClearStageCounter;
				uiRankingDataWindow.rankingAllTurn = rankingAllTurn;
				uiRankingDataWindow.rankingEnemyKillCounter = rankingEnemyKillCounter;
				uiRankingDataWindow.rankingDamageScore = rankingDamageScore;
			}
			else
			{
				uiRankingDataWindow.rankingType = 2;
				uiRankingDataWindow.rankingPoint = rankingPoint;
				uiRankingDataWindow.rankingPointItemId = rankingPointItemId;
			}
		}
		// Tutorials are walked back to front so Remove cannot skip one. state may already reflect
		// a nested setState call.
		for (int tutorialIndex = tutorialList.Count - 1; 0 <= tutorialIndex; tutorialIndex--)
		{
			bool tutorialFlag = false;
			if (tutorialList[tutorialIndex].tutorialState == state)
			{
				// An attack tutorial marked other 1 waits until there are attack targets. The
				// break ends the whole loop.
				if (state == STATE_COMMAND_ATTACK && tutorialList[tutorialIndex].other == 1 && (attackTargetList == null || attackTargetList.Count <= 0))
				{
					break;
				}
				tutorialFlag = true;
			}
			// Counter selection also fires weapon-select tutorials marked other 1 when either unit
			// has id 0.
			if (state == STATE_UNIT_COUNTER_SELECT && tutorialList[tutorialIndex].tutorialState == STATE_UNIT_WEAPON_SELECT && tutorialList[tutorialIndex].other == 1 && (actionUnit.checkUnitId(0) || targetAttackEnemy.checkUnitId(0)))
			{
				tutorialFlag = true;
			}
			if (tutorialFlag)
			{
				// The tutorial key is the stage data id, a hyphen and the tutorial id, such as
				// 12-3.
				openTutorial(GlobalData.Get().selectStageDataId + "-" + tutorialList[tutorialIndex].tutorialId);
				tutorialList.Remove(tutorialList[tutorialIndex]);
			}
		}
	}
}
