using UnityEngine;

/// <summary>
/// ゲーム管理クラス: ゲームオーバーの選択、中断、会話、次のステージ
/// </summary>
public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// The game over window's choice: 0 gives up, 1 revives the fallen unit for a gold bar (with
	/// too few, the offer to buy some), 2 lets it retreat and the battle go on.
	/// </summary>
	private void onGameoverWindow(int _button)
	{
		if(_button == 1)
		{
			setState(UserLegionData.Get().getChargeMoneyHand() < 1 ? STATE_CONTIUNE_DIALOG_2 : STATE_CONTIUNE_DIALOG_1);
		}
		else if(_button == 2)
		{
			setState(STATE_GAMEOVER_CONTINUE_DIALOG);
		}
		else
		{
			setState(STATE_GAMEOVER_GIVEUP_DIALOG);
		}
	}

	/// <summary>
	/// The option window's interrupt: once the player agrees, the stage is saved and the game
	/// goes back to the title (STATE_DIALOG_INTERRUPT); otherwise the pause ends.
	/// </summary>
	private void onButtonInterrupt(GameObject _go)
	{
		if(state == STATE_OPTION)
		{
			setState(STATE_DIALOG_INTERRUPT);
		}
	}

	/// <summary>
	/// The unit the talk command talks to (the one whose talk the command window offered).
	/// </summary>
	UnitObject talkTargetUnit;

	/// <summary>
	/// The talk command: the talk scene plays and the unit's action ends; the talk the stage asks
	/// for (its unit to its map unit) meets the win condition.
	/// </summary>
	private void startTalk()
	{
		if(actionUnit.checkUnitId(winConditionTalkUnitId) == true && talkTargetUnit.getMapUnitId() == winConditionTalkTargetMapUnitId)
		{
			winConditionTalkFlag = true;
		}
		advId = talkAdvId;
		actionUnit.deleteTalkEvent(talkTargetUnit.getMapUnitId());
		mapEventFinishState = STATE_UNIT_END;
		setBackState(STATE_UNIT_END);
		setState(STATE_EVENT_ADV_LOAD);
	}

	/// <summary>
	/// The stairs (or NEXT) window's choice: going on reaches the step (the win condition) and ends
	/// the unit's action; staying goes back to where the window was opened from.
	/// </summary>
	private void onSelectNextStage(int _select)
	{
		int tmpBackState = getBackState();
		if(_select == 0)
		{
			winStepFlag = true;
			setState(STATE_UNIT_END);
		}
		else
		{
			setState(tmpBackState);
		}
	}
}
