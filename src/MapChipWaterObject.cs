using UnityEngine;

/// <summary>
/// 水のマスに重ねる水面
/// </summary>
public class MapChipWaterObject : MonoBehaviour {

	public static MapChipWaterObject CreateObject( GameObject _parent, float _x, float _y ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Map/map_chip_water" ), _parent.transform );
		obj.transform.localPosition = new Vector3( _x, _y, 0f );
		return obj.GetComponent<MapChipWaterObject>();
	}
}
