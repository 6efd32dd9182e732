/*
 * Shrinks the object on hover and restores it afterwards, using tweens of 0.4 seconds. Start
 * records the starting localScale as the base, so a base of (2,2,1) with scaleOn 0.9 tweens to
 * (1.8,1.8,0.9). OnEnable snaps x and y back to base times scaleOff, and OnDisable stops any
 * running tween.
 */
using UnityEngine;

public class MyButtonScale : MonoBehaviour {
  public float scaleOn = 0.9f;
  public float scaleOff = 1.0f;
  private Vector3 scaleBase;
	private MyTween tween;
  private bool initFlag;

  // Use this for initialization
  void Start () {
	  scaleBase = transform.localScale;
    this.initFlag = true;
  }
  
  // Update is called once per frame
  void Update () {
  }

  public void CallOnHover( bool isOver )
  {
    if( ! initFlag ) {
      return;
    }
    // Stops the running tween first so the two scale tweens never run against each other.
    if( tween != null ) {
      tween.Stop();
      tween = null;
    }
    if( isOver ) {
      tween = MyTween.Add(
        this.gameObject,
        0.4f,
        0.0f,
        MyTween.Loop.ONCE ).Scale(scaleBase * scaleOn);
    } else {
      tween = MyTween.Add(
        this.gameObject,
        0.4f,
        0.0f,
        MyTween.Loop.ONCE ).Scale(scaleBase * scaleOff);
    }
  }

  void OnEnable() {
    if( ! initFlag ) {
      return;
    }
    if( tween != null ) {
      tween.Stop();
      tween = null;
    }
    // Only x and y are reset here, so the z scale keeps whatever value it had.
    Util.set_scale( this.gameObject, scaleBase.x * scaleOff, scaleBase.y * scaleOff );
  }
  
  void OnDisable() {
    if( tween != null ) {
      tween.Stop();
      tween = null;
    }
  }
}
