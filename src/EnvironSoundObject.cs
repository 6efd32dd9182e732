/*
 * CreateObject makes a child named environ_sound under the parent and loads its clip from
 * Resources at "Sound/environ_" plus the sound id.
 */
using UnityEngine;

/// <summary>
/// 環境音（雨・風など）を鳴らし続けるオブジェクト
/// </summary>
public class EnvironSoundObject : MonoBehaviour {

	public AudioClip clip;

	public static EnvironSoundObject CreateObject( GameObject _parent, int _soundId ) {
		GameObject obj = new GameObject( "environ_sound" );
		obj.transform.SetParent( _parent.transform );
		EnvironSoundObject component = obj.AddComponent<EnvironSoundObject>();
		// If no clip exists at that path, Resources.Load returns null.
		component.clip = Resources.Load<AudioClip>( "Sound/environ_" + _soundId );
		return component;
	}
}
