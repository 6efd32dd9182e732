using UnityEngine;

/// <summary>
/// ゲーム管理クラス: 反撃の武器選択
/// </summary>
public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// The weapon window's buttons while the player's unit answers an attack
	/// (STATE_UNIT_COUNTER_SELECT): the chosen weapon stays equipped and the fight begins.
	/// </summary>
	private void onCounterSelect(GameObject _go)
	{
		if(state != STATE_UNIT_COUNTER_SELECT)
		{
			return;
		}
		battleHealFlag = false;
		setState(STATE_NPC_BATTLE_WAIT);
	}
}
