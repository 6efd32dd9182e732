/*
 * Animates one GameObject once: its local scale, its SpriteRenderer alpha or its NGUI UIRect
 * alpha. Add attaches the component with its time and delay, and a chained call to Scale, Fade or
 * one of the fade variants picks the kind and the target value. Until a kind is set, type stays
 * TYPE_NON and Update does nothing. Each frame adds the frame time. After the delay, begin takes
 * the start values and apply interpolates by the eased rate. At rate 1 the component clears its
 * kind, destroys itself and calls OnFinish.
 */
using UnityEngine;

/// <summary>
/// 簡易トゥイーン
/// After its delay, moves its target's scale or alpha from where it stands to the value asked for
/// over its time, frame by frame, then calls OnFinish and removes itself.
/// </summary>
public class MyTween : MonoBehaviour {
	public enum Loop {
		ONCE,
	}

	public delegate void FinishDelegate();
	public FinishDelegate OnFinish;

	/// <summary>
	/// TYPE_NON marks an idle tween: Update returns at once, and both Stop and finishing set it so
	/// that no later frame calls apply again.
	/// </summary>
	private const int TYPE_NON = 0;
	private const int TYPE_SCALE = 1;
	private const int TYPE_FADE = 2;
	private const int TYPE_FADE_UI_WIDGET = 3;

	private float time;
	private float delay;
	private float timeNow;
	private Loop loop;
	private int type;
	private bool startFlag;
	/// <summary>
	/// Set only by Fade, so begin keeps the given start alpha; FadeIn and FadeOut leave it false
	/// and start from the sprite's current alpha.
	/// </summary>
	private bool fromSetFlag;
	private Vector3 scaleFrom, scaleTo;
	private float alphaFrom, alphaTo;
	private System.Func<float, float> ease;
	private SpriteRenderer spriteRenderer;
	private UIRect uiRect;

	public static MyTween Add( GameObject _target, float _time, float _delay, Loop _loop ) {
		MyTween tween = _target.AddComponent<MyTween>();
		tween.time = _time;
		tween.delay = _delay;
		tween.loop = _loop;
		return tween;
	}

	public MyTween Scale( Vector3 _to, System.Func<float, float> _ease = null ) {
		this.type = TYPE_SCALE;
		this.scaleTo = _to;
		this.ease = _ease;
		return this;
	}

	/// <summary>
	/// SpriteRendererのアルファ
	/// </summary>
	public MyTween Fade( float _from, float _to, System.Func<float, float> _ease = null ) {
		this.type = TYPE_FADE;
		this.alphaFrom = _from;
		this.alphaTo = _to;
		this.fromSetFlag = true;
		this.ease = _ease;
		return this;
	}
	public MyTween FadeIn( System.Func<float, float> _ease ) { return FadeTo( TYPE_FADE, 1f, _ease ); }
	public MyTween FadeOut( System.Func<float, float> _ease ) { return FadeTo( TYPE_FADE, 0f, _ease ); }

	/// <summary>
	/// NGUIのウィジェットのアルファ
	/// </summary>
	public MyTween FadeUIWidget( float _to, System.Func<float, float> _ease ) { return FadeTo( TYPE_FADE_UI_WIDGET, _to, _ease ); }
	public MyTween FadeInUIWidget( System.Func<float, float> _ease ) { return FadeTo( TYPE_FADE_UI_WIDGET, 1f, _ease ); }
	public MyTween FadeOutUIWidget( System.Func<float, float> _ease ) { return FadeTo( TYPE_FADE_UI_WIDGET, 0f, _ease ); }

	/// <summary>
	/// fromSetFlag is left as it is, so a sprite fade reads its start alpha in begin; a UI widget
	/// fade always reads uiRect.alpha there.
	/// </summary>
	private MyTween FadeTo( int _type, float _to, System.Func<float, float> _ease ) {
		this.type = _type;
		this.alphaTo = _to;
		this.ease = _ease;
		return this;
	}

	/// <summary>
	/// Ends without calling OnFinish, and the target keeps whatever value it had reached.
	/// </summary>
	public void Stop() {
		this.type = TYPE_NON;
		Destroy( this );
	}

	void Update() {
		if( this.type == TYPE_NON ) return;
		// timeNow counts from the first Update, delay included.
		this.timeNow += Time.deltaTime;
		if( this.timeNow < this.delay ) return;
		if( ! this.startFlag ) {
			begin();
		}
		// Example: time 0.15, delay 0.1, timeNow 0.175 gives 0.075 / 0.15 = 0.5; a time of 0 or
		// less jumps straight to 1 on the first frame after the delay.
		float rate = this.time <= 0f ? 1f : Mathf.Clamp01( ( this.timeNow - this.delay ) / this.time );
		// The ease gets the clamped rate, but its result is not clamped, so an ease that
		// overshoots carries the value past the target.
		apply( this.ease == null ? rate : this.ease( rate ) );
		if( rate >= 1f ) {
			this.type = TYPE_NON;
			Destroy( this );
			// Destroy only takes effect at the end of the frame, so OnFinish still runs on a live
			// component and may destroy the GameObject itself.
			if( OnFinish != null ) OnFinish();
		}
	}

	// The start values are taken when the delay ends, from where the target stands then.
	private void begin() {
		this.startFlag = true;
		// The scale is captured for every kind, but only a scale tween uses it.
		this.scaleFrom = transform.localScale;
		if( this.type == TYPE_FADE ) {
			this.spriteRenderer = GetComponent<SpriteRenderer>();
			if( ! this.fromSetFlag && this.spriteRenderer != null ) this.alphaFrom = this.spriteRenderer.color.a;
		} else if( this.type == TYPE_FADE_UI_WIDGET ) {
			this.uiRect = GetComponent<UIRect>();
			// Without a UIRect, apply does nothing and the tween simply runs out its time before
			// calling OnFinish.
			if( this.uiRect != null ) this.alphaFrom = this.uiRect.alpha;
		}
	}

	private void apply( float _rate ) {
		if( this.type == TYPE_SCALE ) {
			// Example: from (1,0,1) to Vector3.one at rate 0.5 gives (1,0.5,1).
			transform.localScale = this.scaleFrom + ( this.scaleTo - this.scaleFrom ) * _rate;
		} else if( this.type == TYPE_FADE ) {
			if( this.spriteRenderer != null ) Util.set_alpha( this.spriteRenderer, this.alphaFrom + ( this.alphaTo - this.alphaFrom ) * _rate );
		} else if( this.type == TYPE_FADE_UI_WIDGET ) {
			if( this.uiRect != null ) this.uiRect.alpha = this.alphaFrom + ( this.alphaTo - this.alphaFrom ) * _rate;
		}
	}
}
