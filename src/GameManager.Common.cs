using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス: 戻り先、時間待ち、マップの移動、行動順、スキルと床の表示、イベントスクリプト
/// </summary>
public partial class GameManager : MonoBehaviour
{
	// マップ移動中のコルーチン
	IEnumerator mapMoveRoutine;
	// スキル表示中
	bool skillDrawFlag;

	//======================================================================
	//	戻り先（スタック）
	//======================================================================
	/// <summary>
	/// Pushes the state to come back to. The same state twice in a row is kept once.
	/// </summary>
	private void setBackState(int _state)
	{
		if(backState.Count == 0 || backState[backState.Count - 1] != _state)
		{
			backState.Add(_state);
		}
	}

	/// <summary>
	/// Takes the last pushed state off; -1 when there is none.
	/// </summary>
	private int getBackState()
	{
		int tmpState = checkBackState();
		if(0 < backState.Count)
		{
			backState.RemoveAt(backState.Count - 1);
		}
		return tmpState;
	}

	/// <summary>
	/// The last pushed state, left in place; -1 when there is none.
	/// </summary>
	private int checkBackState()
	{
		if(backState.Count == 0)
		{
			return -1;
		}
		return backState[backState.Count - 1];
	}

	private void clearBackState()
	{
		backState.Clear();
	}

	/// <summary>
	/// Goes to _nextState after _time seconds (STATE_WAIT_TIME).
	/// </summary>
	private void setWaitTimeState(int _nextState, float _time)
	{
		waitTimeNextState = _nextState;
		waitTime = WaitTimeObject.startTime(_time);
		setState(STATE_WAIT_TIME);
	}

	//======================================================================
	//	マップの移動
	//======================================================================
	/// <summary>
	/// The map panel's position that shows chip (_x, _y) in the middle of the screen, kept inside
	/// the area the map may be scrolled to.
	/// </summary>
	private Vector2 getMapPosition(int _x, int _y)
	{
		return clampMapPosition(-_x * DefineData.MAP_CHIP_SIZE, _y * DefineData.MAP_CHIP_SIZE);
	}

	private Vector2 clampMapPosition(float _x, float _y)
	{
		float size = DefineData.MAP_CHIP_SIZE;
		float halfW = GlobalData.Get().screenWidth / 2f;
		float halfH = GlobalData.Get().screenHeight / 2f;
		float left = (GlobalData.Get().mapMovePossible_x - GlobalData.Get().cameraMoveArea_x) * size - size / 2f;
		float right = (GlobalData.Get().mapMovePossible_w + GlobalData.Get().cameraMoveArea_w) * size - size / 2f;
		float top = -(GlobalData.Get().mapMovePossible_y - GlobalData.Get().cameraMoveArea_y) * size + size / 2f;
		float bottom = -(GlobalData.Get().mapMovePossible_h + GlobalData.Get().cameraMoveArea_h) * size + size / 2f;
		// An area narrower than the screen stays centred.
		float x = (right - left < halfW * 2f) ? -(left + right) / 2f : Mathf.Clamp(_x, halfW - right, -left - halfW);
		float y = (top - bottom < halfH * 2f) ? -(top + bottom) / 2f : Mathf.Clamp(_y, -top + halfH, -bottom - halfH);
		return new Vector2(x, y);
	}

	/// <summary>
	/// Shows chip (_x, _y) at once.
	/// </summary>
	private void setMapXY(int _x, int _y)
	{
		stopMapMove();
		Vector2 tmpPos = getMapPosition(_x, _y);
		Util.set_xy(panelMap, tmpPos.x, tmpPos.y);
	}

	/// <summary>
	/// Scrolls to show chip (_x, _y) over _time seconds after _delay; mapMoveFlag stays true
	/// until it is there.
	/// </summary>
	private void setMapMove(int _x, int _y, float _time, float _delay = 0f)
	{
		Vector2 tmpPos = getMapPosition(_x, _y);
		setMapMovePosition(tmpPos.x, tmpPos.y, _time, _delay);
	}

	/// <summary>
	/// Scrolls the map panel to the position (_x, _y), such as one saved before.
	/// </summary>
	private void setMapMovePosition(float _x, float _y, float _time, float _delay = 0f)
	{
		stopMapMove();
		mapMoveFlag = true;
		mapMoveRoutine = mapMove(new Vector2(_x, _y), _time, _delay);
		StartCoroutine(mapMoveRoutine);
	}

	private void stopMapMove()
	{
		if(mapMoveRoutine != null)
		{
			StopCoroutine(mapMoveRoutine);
			mapMoveRoutine = null;
		}
		mapMoveFlag = false;
	}

	private IEnumerator mapMove(Vector2 _to, float _time, float _delay)
	{
		if(0f < _delay)
		{
			yield return new WaitForSeconds(_delay);
		}
		Vector3 tmpFrom = panelMap.transform.localPosition;
		for(float t = 0f;t < _time;t += Time.deltaTime)
		{
			Util.set_xy(panelMap, Mathf.Lerp(tmpFrom.x, _to.x, t / _time), Mathf.Lerp(tmpFrom.y, _to.y, t / _time));
			yield return null;
		}
		Util.set_xy(panelMap, _to.x, _to.y);
		mapMoveRoutine = null;
		mapMoveFlag = false;
	}

	/// <summary>
	/// Brings the unit into view.
	/// </summary>
	private void goUnitCamera(UnitObject _unit)
	{
		setMapMove(_unit.getNowMapChip().posX, _unit.getNowMapChip().posY, 0.3f / GlobalData.Get().gameSpeed, 0f);
	}

	//======================================================================
	//	行動順
	//======================================================================
	/// <summary>
	/// The turn order: faster units first; equal speed keeps the order they had.
	/// </summary>
	private void unitListSortSpeed()
	{
		List<UnitObject> tmpBefore = new List<UnitObject>(unitList);
		unitListComparison = (a, b) => (a.getParamSpeed() != b.getParamSpeed()) ? b.getParamSpeed() - a.getParamSpeed() : tmpBefore.IndexOf(a) - tmpBefore.IndexOf(b);
		unitList.Sort(unitListComparison);
	}

	/// <summary>
	/// Within a turn: the units that have acted come first, the rest keep the order they have now
	/// (an order change or a unit brought in mid-turn).
	/// </summary>
	private void unitListSortActed()
	{
		List<UnitObject> tmpBefore = new List<UnitObject>(unitList);
		unitListComparison = (a, b) => (a.doFlag != b.doFlag) ? (a.doFlag ? -1 : 1) : tmpBefore.IndexOf(a) - tmpBefore.IndexOf(b);
		unitList.Sort(unitListComparison);
	}

	//======================================================================
	//	スキルと床
	//======================================================================
	/// <summary>
	/// Counts every unit's skills again (from its class and hand items) and where its weapons
	/// reach.
	/// </summary>
	private void updataUnitSkillParam(bool _flag)
	{
		for(int i = 0;i < unitList.Count;i++)
		{
			unitList[i].updataSkillIdList(_flag);
			unitList[i].updateAttackRange();
		}
	}

	/// <summary>
	/// Shows on the map the units whose skill reaches their neighbours (area heal).
	/// </summary>
	private void drawSkillAll()
	{
		skillDrawFlag = true;
		for(int i = 0;i < unitList.Count;i++)
		{
			setUnitMapColor(unitList[i]);
		}
	}

	private void noDrawSkillAll()
	{
		skillDrawFlag = false;
		for(int i = 0;i < unitList.Count;i++)
		{
			setUnitMapColor(unitList[i]);
		}
	}

	/// <summary>
	/// A unit on a damaging chip shows it.
	/// </summary>
	private void setMapChipDamageEffect(UnitObject _unit)
	{
		setUnitMapColor(_unit);
	}

	private void setUnitMapColor(UnitObject _unit)
	{
		if(_unit == null || _unit.checkDead() == true || _unit.getNowMapChip() == null)
		{
			return;
		}
		if(0 < getMapChipDamage(_unit))
		{
			_unit.setColor(1f, 0.6f, 0.6f);
		}
		else if(skillDrawFlag == true && _unit.checkSkillAreaAllyHeal() == true)
		{
			_unit.setColor(0.6f, 1f, 0.6f);
		}
		else
		{
			_unit.setDefaultColor();
		}
	}

	/// <summary>
	/// The damage that the acting unit's chip does at the start of its action.
	/// </summary>
	private int getMapChipDamage()
	{
		return getMapChipDamage(actionUnit);
	}

	/// <summary>
	/// The damage of the stage's damage floors (STATE_WAIT_TIME tokens) for the unit's chip: type
	/// 0 a fixed amount, otherwise a percentage of its HP.
	/// </summary>
	private int getMapChipDamage(UnitObject _unit)
	{
		int tmpMapChipId = _unit.getNowMapChip().getMapChipLastId();
		for(int i = 0;i < mapChipDamageDataList.Count;i++)
		{
			if(mapChipDamageDataList[i].mapChipId == tmpMapChipId)
			{
				if(mapChipDamageDataList[i].damageType == 0)
				{
					return mapChipDamageDataList[i].damageValue;
				}
				return _unit.getParamHpMax() * mapChipDamageDataList[i].damageValue / 100;
			}
		}
		return 0;
	}

	//======================================================================
	//	イベントスクリプト
	//======================================================================
	/// <summary>
	/// Runs the stage's script from where it stopped, token by token, until one starts a wait or
	/// changes the state.
	/// </summary>
	private void mapEventnAnalysis()
	{
		while(mapEventTokenIndex < stageData.mapEventData.Count)
		{
			List<int> tmpToken = stageData.mapEventData[mapEventTokenIndex];
			mapEventTokenIndex++;
			if(mapEventTokenAnalysis(tmpToken) == true)
			{
				return;
			}
		}
	}
}
