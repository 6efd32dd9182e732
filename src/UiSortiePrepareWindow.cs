/*
 * Sortie rules are gathered before open(): forced and banned ids go to the unit picker, and
 * condition ids are checked on start. Touches on either button go to onButton, which checks the
 * choice and writes each legion unit's sortieFlag before closing. The caller polls checkFinish,
 * checkBackGame and checkPause to learn the outcome.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 出撃準備:出撃するユニットを選んで出撃、または戻る
/// The sortie starts only with at least one unit chosen (when the list offers any) and, when sortie
/// conditions are set, with at least one of the units they name among those chosen. Hidden while
/// open (setActive(false)) it is paused, and setActive(true) shows it again as it was.
/// </summary>
public class UiSortiePrepareWindow : MonoBehaviour {
	private UiSortieUnitSelect uiSortieUnitSelect;
	private UILabel labelMessage;
	private List<int> forceUnitIdList = new List<int>();
	private List<int> banUnitIdList = new List<int>();
	private List<int> conditionUnitIdList = new List<int>();
	/// <summary>
	/// Starts true, so onButton ignores touches until open() has run.
	/// </summary>
	private bool finishFlag = true;
	private bool backGameFlag;
	private bool pauseFlag;

	void Awake() {
		uiSortieUnitSelect = GetComponentInChildren<UiSortieUnitSelect>();
		labelMessage = transform.Find( "label_message" ).GetComponent<UILabel>();
		setButton( "button_start", "出撃" );
		setButton( "button_back", "戻る" );
	}

	private void setButton( string _name, string _text ) {
		MyEventListener.SetButton( transform, _name, _text, onButton );
	}

	public void setSortieForceUnitId( int _unitId ) { forceUnitIdList.Add( _unitId ); }
	public void setSortieBanUnitId( int _unitId ) { banUnitIdList.Add( _unitId ); }

	/// <summary>
	/// 出撃条件:名前の挙がったユニットの誰かが出撃する
	/// </summary>
	public void setSortieCondition( int _unitId ) {
		if( ! conditionUnitIdList.Contains( _unitId ) ) conditionUnitIdList.Add( _unitId );
	}

	public void open() {
		finishFlag = false;
		backGameFlag = false;
		pauseFlag = false;
		string guide = "出撃するユニットを選んでください";
		labelMessage.text = guide;
		uiSortieUnitSelect.Init( forceUnitIdList, banUnitIdList );
		// 選び直すと案内に戻る
		foreach( Transform button in uiSortieUnitSelect.transform ) MyEventListener.Get( button.gameObject ).onUp += _go => labelMessage.text = guide;
		gameObject.SetActive( true );
		// Flattened to zero height, then grown to full scale over 0.15 seconds.
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	public void setActive( bool _flag ) {
		// Hidden while open, pauseFlag becomes true; hidden after close, or shown again, it
		// becomes false.
		pauseFlag = ! _flag && ! finishFlag;
		gameObject.SetActive( _flag );
	}

	void onButton( GameObject _go ) {
		if( finishFlag ) return;
		if( _go.name == "button_back" ) {
			backGameFlag = true;
			// backGameFlag is set before close, so the caller sees both finish and back.
			close();
			return;
		}
		List<int> selectList = uiSortieUnitSelect.getSelectUnitIdList();
		// An empty choice passes only when the picker has no unit entries.
		if( selectList.Count == 0 && 0 < uiSortieUnitSelect.transform.childCount ) {
			labelMessage.text = "出撃するユニットがいません";
			return;
		}
		// Conditions {3, 5} with a choice of {5, 7} pass because unit 5 is named.
		if( 0 < conditionUnitIdList.Count && ! conditionUnitIdList.Exists( id => selectList.Contains( id ) ) ) {
			labelMessage.text = "出撃条件を満たしていません";
			return;
		}
		// Every legion unit's flag is rewritten, so units left unchosen become false.
		foreach( UnitData unit in UserLegionData.Get().getUnitList() ) {
			unit.sortieFlag = selectList.Contains( unit.getUnitId() );
		}
		close();
	}

	private void close() {
		finishFlag = true;
		pauseFlag = false;
		gameObject.SetActive( false );
	}

	public bool checkFinish() { return finishFlag; }
	public bool checkBackGame() { return backGameFlag; }
	public bool checkPause() { return pauseFlag; }
}
