/*
 * Fades a full-screen UISprite with a MyTween. fade stops any running tween, sets the start alpha,
 * then tweens to the target over time seconds. onFinish then clears the tween and sets finishFlag.
 * Init and fadeStop cut a fade short. checkFadeIn tells whether the last fade darkened the screen,
 * and checkFinish tells whether no fade is running.
 */
using UnityEngine;

/// <summary>
/// 画面を暗くするフェード
/// fadeIn darkens the screen from clear to alpha_in over time, fadeOut clears it from alpha_in.
/// </summary>
public class FadeObject : MonoBehaviour {
	private const float ALPHA_IN_DEFAULT = 0.6f;
	private const float TIME_DEFAULT = 0.3f;

	/// <summary>
	/// These are public so they can be changed for an effect; resetAlhpa puts back 0.6 and 0.3.
	/// </summary>
	public float alpha_in = ALPHA_IN_DEFAULT;
	public float time = TIME_DEFAULT;
	private UISprite sprite;
	private MyTween tween;
	private bool fadeInFlag;
	private bool finishFlag = true;

	void Awake() {
		sprite = GetComponent<UISprite>();
		sprite.spriteName = "fade";
		sprite.color = new Color( 0f, 0f, 0f, 0f );
	}

	public void Init() {
		gameObject.SetActive( true );
		fadeStop();
		sprite.alpha = 0f;
		fadeInFlag = false;
	}

	public void fadeIn() { fade( 0f, alpha_in, true ); }
	public void fadeOut() { fade( alpha_in, 0f, false ); }

	/// <summary>
	/// _color 0 : 黒 1 : 白
	/// </summary>
	public void fadeIn( int _color ) {
		setColor( _color );
		fadeIn();
	}
	public void fadeOut( int _color ) {
		setColor( _color );
		fadeOut();
	}

	private void setColor( int _color ) {
		// The current alpha is kept, so switching colour mid-fade does not make the screen jump.
		sprite.color = _color == 1 ? new Color( 1f, 1f, 1f, sprite.alpha ) : new Color( 0f, 0f, 0f, sprite.alpha );
	}

	private void fade( float _from, float _to, bool _fadeInFlag ) {
		gameObject.SetActive( true );
		// The old tween is stopped first so that two tweens never drive the same alpha at once.
		fadeStop();
		fadeInFlag = _fadeInFlag;
		finishFlag = false;
		// For example, fadeOut with the defaults starts at 0.6 and reaches 0 after 0.3 seconds.
		sprite.alpha = _from;
		tween = MyTween.Add( gameObject, time, 0f, MyTween.Loop.ONCE ).FadeUIWidget( _to, null );
		tween.OnFinish = onFinish;
	}

	private void onFinish() {
		tween = null;
		finishFlag = true;
	}

	/// <summary>
	/// 途中で止める( その時のアルファのまま )
	/// </summary>
	public void fadeStop() {
		if( tween != null ) {
			tween.Stop();
			tween = null;
		}
		// After a stop, checkFinish reports done even though the alpha may rest mid-way.
		finishFlag = true;
	}

	/// <summary>
	/// 演出用に変えたアルファと時間を元に戻す
	/// </summary>
	public void resetAlhpa() {
		alpha_in = ALPHA_IN_DEFAULT;
		time = TIME_DEFAULT;
	}

	public bool checkFadeIn() { return fadeInFlag; }
	public bool checkFinish() { return finishFlag; }
}
