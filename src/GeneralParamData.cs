/*
 * Keeps one shared set of integer parameters, keyed by an enum and mirrored to PlayerPrefs under
 * SAVE_KEY plus the key's name. The first Get loads whatever PlayerPrefs already holds, SetParam
 * updates memory and PlayerPrefs together, SetFormData puts every held value into a request, and
 * SetServerData writes server values back through SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// サーバーに保存する汎用パラメータ
/// </summary>
public class GeneralParamData {

	private const string SAVE_KEY = "GeneralParam_";
	private static GeneralParamData instance;
	private Dictionary<ParamKey, int> dic = new Dictionary<ParamKey, int>();

	public enum ParamKey {
		FIRST_STAGE_STATE,
	}

	public static GeneralParamData Get {
		get {
			if( instance == null ) {
				instance = new GeneralParamData();
				foreach( ParamKey key in System.Enum.GetValues( typeof( ParamKey ) ) ) {
					// Only keys already in PlayerPrefs enter dic, so a key never saved stays
					// absent and GetParam gives -1 for it.
					if( PlayerPrefs.HasKey( SAVE_KEY + key ) ) instance.dic[key] = PlayerPrefs.GetInt( SAVE_KEY + key );
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// 値の取得、未設定なら -1
	/// </summary>
	public int GetParam( ParamKey _key ) {
		return dic.ContainsKey( _key ) ? dic[_key] : -1;
	}

	public void SetParam( ParamKey _key, int _value ) {
		dic[_key] = _value;
		PlayerPrefs.SetInt( SAVE_KEY + _key, _value );
	}

	/// <summary>
	/// 送信データに登録( キー名 : 値 )
	/// </summary>
	public void SetFormData( Dictionary<string, object> _formData ) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		// Only keys that hold a value are sent, each named by its enum name, such as
		// "FIRST_STAGE_STATE".
		foreach( KeyValuePair<ParamKey, int> pair in dic ) param.Add( pair.Key.ToString(), pair.Value );
		// Dictionary.Add throws if _formData already has a "general_param" entry.
		_formData.Add( "general_param", param );
	}

	/// <summary>
	/// サーバーからの値を反映
	/// </summary>
	public void SetServerData( Dictionary<object, object> _values ) {
		foreach( KeyValuePair<object, object> pair in _values ) {
			ParamKey key;
			// Keys must be strings. One that does not parse as a ParamKey is skipped; the rest are
			// stored and saved as if set locally.
			if( System.Enum.TryParse( (string)pair.Key, out key ) ) SetParam( key, System.Convert.ToInt32( pair.Value ) );
		}
	}
}
