/*
 * Map-wide colour filter: Init loads the sprite map_filter_<type> and shows it unless the type is
 * TYPE_NON, and getType returns the last type given.
 */
using UnityEngine;

/// <summary>
/// マップ全体に掛ける色の膜（暗くするなど）。TYPE_NON で外す
/// </summary>
public class MapFilterObject : MonoBehaviour {

	public const int TYPE_NON = 0;

	private int type = TYPE_NON;

	public void Init( int _type ) {
		type = _type;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = Resources.Load<Sprite>( "MapEffect/map_filter_" + _type );
		spriteRenderer.enabled = _type != TYPE_NON;
	}

	public int getType() {
		return type;
	}
}
