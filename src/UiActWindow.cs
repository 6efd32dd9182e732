using UnityEngine;

/// <summary>
/// 画面上部の帯:ACT( 行動力 )の表示とオプションボタン
/// open/close slide the bar in and out from the top; setActiveText shows or hides the text,
/// setActive the option button, whose touch the caller takes through MyEventListener.
/// </summary>
public class UiActWindow : MonoBehaviour {
	private const float SLIDE = 120f;
	private UILabel labelAct;
	private GameObject buttonOption;
	private float baseY;

	void Awake() {
		labelAct = transform.Find( "label_act" ).GetComponent<UILabel>();
		buttonOption = transform.Find( "button_option" ).gameObject;
		MyEventListener.SetHoverScale( buttonOption );
		baseY = transform.localPosition.y;
	}

	void Update() {
		labelAct.text = "ACT " + UserLegionData.Get().getActionPowerNow() + "/" + UserLegionData.Get().getActionPowerMax();
	}

	public void open() {
		gameObject.SetActive( true );
		slide( baseY );
	}

	public void close() {
		slide( baseY + SLIDE );
	}

	private void slide( float _y ) {
		StopAllCoroutines();
		StartCoroutine( move( transform.localPosition.y, _y, 0.2f ) );
	}

	private System.Collections.IEnumerator move( float _from, float _to, float _time ) {
		for( float t = 0f; t < _time; t += Time.deltaTime ) {
			Util.set_y( gameObject, Mathf.Lerp( _from, _to, t / _time ) );
			yield return null;
		}
		Util.set_y( gameObject, _to );
	}

	public void setActiveText( bool _flag ) {
		labelAct.gameObject.SetActive( _flag );
	}

	public void setActive( bool _flag ) {
		buttonOption.SetActive( _flag );
	}
}
