using UnityEngine;

/// <summary>
/// マップを写すカメラ
/// </summary>
public class CameraMap : MonoBehaviour {
}
