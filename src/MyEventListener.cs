using UnityEngine;

/// <summary>
/// Turns the touch messages NGUI sends to an object into delegates.
/// </summary>
public class MyEventListener : MonoBehaviour {
	public delegate void VoidDelegate( GameObject _go );
	public VoidDelegate onUp;

	public static MyEventListener Get( GameObject _go ) {
		MyEventListener listener = _go.GetComponent<MyEventListener>();
		if( listener == null ) listener = _go.AddComponent<MyEventListener>();
		return listener;
	}

	void OnPress( bool _isPressed ) {
		if( ! _isPressed && onUp != null ) onUp( gameObject );
	}

	public delegate void BoolDelegate( GameObject _go, bool _state );
	public BoolDelegate onHover;

	void OnHover( bool _isOver ) {
		if( onHover != null ) onHover( gameObject, _isOver );
	}

	/// <summary>
	/// _parent の子のボタン _name に文字 _text を付け、押すと _onUp、乗ると縮む
	/// </summary>
	public static GameObject SetButton( Transform _parent, string _name, string _text, VoidDelegate _onUp ) {
		GameObject button = _parent.Find( _name ).gameObject;
		button.transform.Find( "label" ).GetComponent<UILabel>().text = _text;
		Get( button ).onUp = _onUp;
		SetHoverScale( button );
		return button;
	}

	/// <summary>
	/// 乗るとボタン( MyButtonScale )が縮む
	/// </summary>
	public static void SetHoverScale( GameObject _button ) {
		Get( _button ).onHover = ( _go, _isOver ) => _go.GetComponentInChildren<MyButtonScale>().CallOnHover( _isOver );
	}
}
