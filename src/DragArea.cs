/*
 * Turns drag input on or off by enabling the object's BoxCollider; without one, setState does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// マップをドラッグでスクロールさせる受け口。state 0 で受け付けず、1 で受け付ける
/// </summary>
public class DragArea : MonoBehaviour {

	public void setState( int _state ) {
		BoxCollider collider = GetComponent<BoxCollider>();
		if( collider != null ) collider.enabled = _state != 0;
	}
}
