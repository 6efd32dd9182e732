/*
 * Shows the terrain name and defense from the chip's master data, and the avoid rate from the chip
 * itself. open grows it in vertically and close hides it.
 */
using UnityEngine;

/// <summary>
/// 地形情報:足元のマスの地形名、回避、防御
/// </summary>
public class UiTerrainWindow : MonoBehaviour {

	public void open( MapChipObject _mapChip ) {
		MapChipData.Data data = MapChipData.Instance.Get( _mapChip.getMapChipLastId() );
		transform.Find( "label_name" ).GetComponent<UILabel>().text = data.name;
		transform.Find( "label_param" ).GetComponent<UILabel>().text = "回避 " + _mapChip.getTerrainAvoid() + "%\n防御 " + data.defense;
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	public void close() {
		gameObject.SetActive( false );
	}
}
