/*
 * Shows one of three banner texts, tweens its scale in over 0.2 seconds and starts a 2-second
 * WaitTimeObject. Update deactivates the object once the wait reports done, and callers watch for
 * that.
 */
using UnityEngine;

/// <summary>
/// ステージ開始・クリア・ゲームオーバーの帯、出てから一定時間で自分を隠す( 呼び出し側は非表示になるのを待つ )
/// </summary>
public class StageClearWindow : MonoBehaviour {
	private static readonly string[] TEXT = { "STAGE START", "STAGE CLEAR", "GAME OVER" };
	private const float DRAW_TIME = 2f;
	private WaitTimeObject waitTime;

	/// <summary>
	/// _type 0 : 開始 1 : クリア 2 : ゲームオーバー
	/// </summary>
	public void setActive( int _type ) {
		// _type must be 0, 1 or 2; any other value throws IndexOutOfRangeException.
		transform.Find( "label_text" ).GetComponent<UILabel>().text = TEXT[_type];
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.2f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
		waitTime = WaitTimeObject.startTime( DRAW_TIME );
	}

	void Update() {
		if( waitTime != null && waitTime.checkWaitTime() ) {
			// Cleared so the banner hides only once; calling setActive again starts a new wait.
			waitTime = null;
			gameObject.SetActive( false );
		}
	}
}
