/*
 * Puts a black NGUI sprite overlay under a parent and fades its alpha with MyTween. fadeOut
 * destroys the overlay when the tween ends, and fadeIn leaves it in place.
 */
using UnityEngine;

/// <summary>
/// UIの上にかぶせるフェード、フェードアウトし終えたら消える
/// </summary>
public class NGUIFadeObject : MonoBehaviour {

	public static NGUIFadeObject CreateObject( GameObject _parent ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/ngui_fade" ), _parent.transform );
		obj.GetComponent<UISprite>().spriteName = "fade";
		obj.GetComponent<UISprite>().color = Color.black;
		return obj.GetComponent<NGUIFadeObject>();
	}

	public void fadeIn( float _time, float _from, float _to ) {
		fade( _time, _from, _to ).OnFinish = null;
	}

	public void fadeOut( float _time, float _from, float _to ) {
		fade( _time, _from, _to ).OnFinish = () => Destroy( gameObject );
	}

	private MyTween fade( float _time, float _from, float _to ) {
		// The start alpha goes on the sprite first, because FadeUIWidget takes its start value
		// from the UIRect when the tween begins.
		GetComponent<UISprite>().alpha = _from;
		return MyTween.Add( gameObject, _time, 0f, MyTween.Loop.ONCE ).FadeUIWidget( _to, null );
	}
}
