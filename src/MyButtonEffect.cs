/*
 * Fades every SpriteRenderer under targetEffectObject when the pointer moves over or off the
 * button. Start collects the renderers once, and CallOnHover stops any fades still running before
 * it starts new 0.3-second ones. OnEnable resets them to startAlpha. initFlag keeps both methods
 * idle until Start has built the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyButtonEffect : MonoBehaviour {
  public float startAlpha;
  public float endAlpha = 0.7f;
  public GameObject targetEffectObject;
  private List<SpriteRenderer> spriteRendererList;
  private List<MyTween> myTweenList;
  private bool initFlag;

  // Use this for initialization
  void Start () {
    this.spriteRendererList = new List<SpriteRenderer>();
    this.myTweenList = new List<MyTween>();
    if( targetEffectObject != null ) {
      setSpriteRendererList( targetEffectObject.transform );
    }
    // Unity calls OnEnable before Start on the first activation, so this flag makes that first
    // call return before the lists exist.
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
    // すでに実行中の物があれば止める
    if( this.myTweenList != null ) {
      for( int i=0; i<this.myTweenList.Count; i++) {
        this.myTweenList[i].Stop();
      }
      this.myTweenList.Clear();
    }
    if( isOver ) {
      // Pointer over fades from startAlpha to endAlpha (by default 0 to 0.7), and pointer off runs
      // the same fade in reverse; each fade starts from its fixed value, not from the current
      // alpha.
      for( int i=0;i<spriteRendererList.Count; i++ ) {
        this.myTweenList.Add(
          MyTween.Add(
            spriteRendererList[i].gameObject,
            0.3f,
            0.0f,
            MyTween.Loop.ONCE ).Fade( this.startAlpha, this.endAlpha ) );
      }
    } else {
      for( int i=0;i<spriteRendererList.Count; i++ ) {
        this.myTweenList.Add(
          MyTween.Add(
            spriteRendererList[i].gameObject,
            0.3f,
            0.0f,
            MyTween.Loop.ONCE ).Fade( this.endAlpha, this.startAlpha ) );
      }
    }
  }

  void OnEnable() {
    if( ! initFlag ) {
      return;
    }
    // すでに実行中の物があれば止める
    if( this.myTweenList != null ) {
      for( int i=0; i<this.myTweenList.Count; i++) {
        this.myTweenList[i].Stop();
      }
      this.myTweenList.Clear();
    }
    // Snaps straight to startAlpha after stopping the tweens, so a button that was disabled
    // mid-hover comes back unhighlighted.
    for( int i=0;i<spriteRendererList.Count; i++ ) {
      Util.set_alpha( spriteRendererList[i], this.startAlpha );
    }
  }

  void OnDisable() {
  }

  private void setSpriteRendererList( Transform _t )
  {
    // Depth-first over all descendants, each child's own descendants being added before the child;
    // the starting transform itself is not checked.
    for( int i=0;i<_t.childCount;i++ ) {
      Transform t = _t.GetChild(i);
      setSpriteRendererList(t);
      SpriteRenderer spriteRenderer = (SpriteRenderer)t.GetComponent("SpriteRenderer");
      if( spriteRenderer != null ) {
        this.spriteRendererList.Add(spriteRenderer);
      }
    }
  }
}
