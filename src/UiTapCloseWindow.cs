/*
 * Base for windows that shrink vertically on a bg tap, then destroy themselves. setTapClose must
 * be called to hook the tap, and checkFinish turns true only once the shrink has ended.
 */
using UnityEngine;

/// <summary>
/// タップ（bg）で縮んで閉じ、消えるウィンドウ
/// </summary>
public class UiTapCloseWindow : MonoBehaviour {
	private bool finishFlag;

	/// <summary>
	/// bg のタップで閉じるようにする
	/// </summary>
	protected void setTapClose() {
		MyEventListener.Get( transform.Find( "bg" ).gameObject ).onUp = onTap;
	}

	void onTap( GameObject _go ) {
		// Unhooking at once stops a second tap from starting another shrink.
		MyEventListener.Get( _go ).onUp = null;
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( new Vector3( 1f, 0f, 1f ) ).OnFinish = onClose;
	}

	void onClose() {
		finishFlag = true;
		Destroy( gameObject );
	}

	public bool checkFinish() { return finishFlag; }
}
