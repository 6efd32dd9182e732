using UnityEngine;

/// <summary>
/// 戦果ウインドウ: shows the experience a unit gets from the battle, adds it, and closes on a
/// touch or after a while.
/// </summary>
public class UiBattleResultWindow : MonoBehaviour
{
	const float SHOW_TIME = 2f;

	float time;
	bool finishFlag = true;

	void Update()
	{
		time -= Time.deltaTime;
		if (time <= 0f)
		{
			close();
		}
	}

	void OnClick()
	{
		close();
	}

	// _unitが_expの経験値を得る（_learningFlag: 経験値学習による分）
	public void setActive(UnitObject _unit, int _exp, int _wait, bool _learningFlag)
	{
		bool levelUp = _unit.checkLevelUp(_exp);
		_unit.setParamExp(_unit.getParamExp() + _exp);
		gameObject.SetActive(true);
		transform.Find("result_text").GetComponent<UILabel>().text = _unit.getParamName() + (_learningFlag ? "\n経験値学習 +" : "\n経験値 +") + _exp + (levelUp ? "\nレベルアップ" : "");
		if (levelUp && GlobalData.Get().soundManager != null)
		{
			GlobalData.Get().soundManager.playJingle(SoundManager.JINGLE_LEVELUP, false);
		}
		time = SHOW_TIME + _wait;
		finishFlag = false;
	}

	void close()
	{
		finishFlag = true;
		gameObject.SetActive(false);
	}

	public bool chechFinish()
	{
		return finishFlag;
	}
}
