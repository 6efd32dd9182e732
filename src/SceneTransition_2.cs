/*
 * Loads a scene by name through Unity's SceneManager in single mode, which replaces the scenes
 * that are open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シーン遷移
/// </summary>
public class SceneTransition_2 {

	public static void LoadLevel( string _sceneName ) {
		SceneManager.LoadScene( _sceneName );
	}
}
