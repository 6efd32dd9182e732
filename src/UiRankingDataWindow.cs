/*
 * Shows a ranking stage's record. CreateObject builds the window and wires its OK button, and the
 * caller fills the public fields. Start then writes the text from whichever fields rankingType
 * selects. Pressing OK sets finishFlag and destroys the window.
 */
using UnityEngine;

/// <summary>
/// ランキングステージの記録表示、呼び出し側が項目を入れた次のフレームに表示する
/// rankingType 1 : 踏破数・ターン・撃破数・ダメージ 2 : ポイント
/// </summary>
public class UiRankingDataWindow : MonoBehaviour {
	public int rankingType;
	public int rankingClearStageCounter;
	public int rankingAllTurn;
	public int rankingEnemyKillCounter;
	public int rankingDamageScore;
	public int rankingPoint;
	public int rankingPointItemId;
	private bool finishFlag;

	public static UiRankingDataWindow CreateObject( GameObject _parent ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/ranking_data_window" ), _parent.transform );
		UiRankingDataWindow window = obj.GetComponent<UiRankingDataWindow>();
		GameObject button = obj.transform.Find( "button_ok" ).gameObject;
		MyEventListener.Get( button ).onUp = window.onButton;
		MyEventListener.SetHoverScale( button );
		return window;
	}

	/// <summary>
	/// Start runs on the first frame after creation, so fields set right after CreateObject in the
	/// same frame are already there.
	/// </summary>
	void Start() {
		string text;
		if( rankingType == 1 ) {
			text = "踏破ステージ数 " + rankingClearStageCounter + "\n総ターン数 " + rankingAllTurn + "\n撃破数 " + rankingEnemyKillCounter + "\nダメージスコア " + rankingDamageScore;
		} else {
			text = "獲得ポイント " + rankingPoint;
			// The item icon is set only for the points layout.
			transform.Find( "icon_item" ).GetComponent<UISprite>().spriteName = "item_" + rankingPointItemId;
		}
		transform.Find( "label_data" ).GetComponent<UILabel>().text = text;
	}

	void onButton( GameObject _go ) {
		// finishFlag is set before Destroy, so a caller that checks in the same frame sees true.
		finishFlag = true;
		Destroy( gameObject );
	}

	public bool checkFinish() { return finishFlag; }
}
