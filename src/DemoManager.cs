using UnityEngine;

/// <summary>
/// デモ演出: Open fades the black bars of a demo in over the map, Close fades them out; CheckFinish
/// is true once the fade has ended.
/// </summary>
public class DemoManager : MonoBehaviour {
	private const float FADE_TIME = 0.5f;
	private GameObject bar;
	private int fadeCounter;

	void Awake() {
		bar = (GameObject)Instantiate( Resources.Load( "Prefabs/Demo/demo_bar" ), transform );
		setAlpha( 0f );
		bar.SetActive( false );
	}

	private void setAlpha( float _alpha ) {
		foreach( UISprite sprite in bar.GetComponentsInChildren<UISprite>( true ) ) sprite.alpha = _alpha;
	}

	private void fade( float _to ) {
		bar.SetActive( true );
		foreach( UISprite sprite in bar.GetComponentsInChildren<UISprite>( true ) ) {
			fadeCounter++;
			MyTween.Add( sprite.gameObject, FADE_TIME, 0f, MyTween.Loop.ONCE ).FadeUIWidget( _to, null ).OnFinish = () => {
				fadeCounter--;
				if( fadeCounter == 0 && _to == 0f ) bar.SetActive( false );
			};
		}
	}

	public void Open() {
		fade( 1f );
	}

	public void Close() {
		fade( 0f );
	}

	public bool CheckFinish() {
		return fadeCounter == 0;
	}
}
