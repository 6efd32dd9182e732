/*
 * Drifting cloud shadows. setCloudData replaces all clouds with new ones at random points in a
 * 2000-unit square below and to the right of the origin. Update moves each cloud along one shared
 * direction and wraps it at the square's edges.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マップの上を流れる雲の影
/// </summary>
public class MapCloudManager : MonoBehaviour {

	private const float AREA = 2000f;

	private float speed;
	private Vector3 direction;
	private List<GameObject> cloudList = new List<GameObject>();

	/// <summary>
	/// 雲設定（速さ、向き（度）、数、大きさ（%））
	/// </summary>
	public void setCloudData( int _speed, int _angle, int _number, int _size ) {
		foreach( GameObject cloud in cloudList ) Destroy( cloud );
		cloudList.Clear();
		speed = _speed;
		// The angle is in degrees, so 0 moves right and 90 moves up; speed is in units per second.
		direction = new Vector3( Mathf.Cos( _angle * Mathf.Deg2Rad ), Mathf.Sin( _angle * Mathf.Deg2Rad ), 0f );
		for( int i = 0; i < _number; i++ ) {
			GameObject cloud = new GameObject( "cloud_" + i );
			cloud.transform.SetParent( transform );
			cloud.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( "MapEffect/cloud" );
			cloud.transform.localPosition = new Vector3( Random.Range( 0f, AREA ), -Random.Range( 0f, AREA ), 0f );
			cloud.transform.localScale = Vector3.one * ( _size / 100f );
			cloudList.Add( cloud );
		}
	}

	void Update() {
		foreach( GameObject cloud in cloudList ) {
			Vector3 pos = cloud.transform.localPosition + direction * speed * Time.deltaTime;
			// 範囲を出たら反対側から
			pos.x = Mathf.Repeat( pos.x, AREA );
			// y runs from 0 down to −2000, so a cloud that drifts up to y 3 wraps to −1997.
			pos.y = -Mathf.Repeat( -pos.y, AREA );
			cloud.transform.localPosition = pos;
		}
	}
}
