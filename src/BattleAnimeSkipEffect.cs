using UnityEngine;

/// <summary>
/// 戦闘アニメをスキップしたときの演出: shown for a moment in place of the battle.
/// </summary>
public class BattleAnimeSkipEffect : MonoBehaviour
{
	const float EFFECT_TIME = 0.8f;

	float time;

	void Update()
	{
		time -= Time.deltaTime;
	}

	public void setActive()
	{
		gameObject.SetActive(true);
		time = EFFECT_TIME;
	}

	public bool checkFinish()
	{
		if (time <= 0f)
		{
			gameObject.SetActive(false);
			return true;
		}
		return false;
	}
}
