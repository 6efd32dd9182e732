using UnityEngine;
using System.Collections;

/// <summary>
/// 汎用処理
/// </summary>
public class Util {

	public static void set_scale( GameObject _obj, float _x, float _y ) {
		_obj.transform.localScale = new Vector3( _x, _y, _obj.transform.localScale.z );
	}

	public static void set_alpha( SpriteRenderer _sprite, float _alpha ) {
		Color color = _sprite.color;
		color.a = _alpha;
		_sprite.color = color;
	}

	public static void set_xy( GameObject _obj, float _x, float _y ) {
		_obj.transform.localPosition = new Vector3( _x, _y, _obj.transform.localPosition.z );
	}

	public static void set_y( GameObject _obj, float _y ) {
		set_xy( _obj, _obj.transform.localPosition.x, _y );
	}

	/// <summary>
	/// Z軸の回転
	/// </summary>
	public static void setRotation( GameObject _obj, float _angle ) {
		_obj.transform.localEulerAngles = new Vector3( 0f, 0f, _angle );
	}

	/// <summary>
	/// 数値を半角の文字列に
	/// </summary>
	public static string strConvNarrow( int _value ) {
		return _value.ToString( System.Globalization.CultureInfo.InvariantCulture );
	}

	/// <summary>
	/// 百分率の成功判定
	/// </summary>
	public static bool successCheck( int _percent ) {
		return Random.Range( 0, 100 ) < _percent;
	}

	public static IEnumerator DelayDestroy( GameObject _obj, float _time ) {
		yield return new WaitForSeconds( _time );
		Object.Destroy( _obj );
	}

	/// <summary>
	/// 管理された抽選
	/// Draws from a round of _max lots of which _percent hit: _amount counts the lots drawn in this
	/// round and _hitPoint is where the hits begin, so every _max draws hit exactly _percent times.
	/// A round starts anew (at a random point) when _amount is unset or used up.
	/// </summary>
	public static bool RandamManagementLots( int _percent, int _max, ref int _hitPoint, ref int _amount ) {
		if( _amount < 0 || _amount >= _max || _hitPoint < 0 ) {
			_amount = 0;
			_hitPoint = Random.Range( 0, _max );
		}
		bool hit = ( _amount - _hitPoint + _max ) % _max < _percent;
		_amount++;
		return hit;
	}
}
