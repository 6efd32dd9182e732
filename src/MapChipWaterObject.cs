using UnityEngine;

/// <summary>
/// 水のマスに重ねる水面
/// </summary>
public class MapChipWaterObject : MonoBehaviour {
}
