/*
 * Makes a UI widget blink by running a fade-out and a fade-in in turn. Each tween's OnFinish
 * callback starts the other state, so the loop keeps going with no work in Update. The fade-out
 * uses timing arguments 0.5 and 2.0, the fade-in 0.5 and 0.5.
 */
using UnityEngine;

public class MyLabelFlashEffect : MonoBehaviour {
  private const int STATE_WAIT = 0;
  private const int STATE_FADE_OUT = 1;
  private const int STATE_FADE_IN = 2;
  private int state;

  void Start () {
    // 最初はフェードアウト
    setState( STATE_FADE_OUT );
  }
  
  void Update () {
  }

  private void setState( int _state ) {
    state = _state;
    if( state == STATE_WAIT ) {
    } else if( state == STATE_FADE_OUT ) {
      // The OnFinish callback goes on the tween returned by the fade call and starts the fade-in
      // when this tween completes.
      MyTween.Add(
        this.gameObject,
        0.5f, 
        2.0f ,
        MyTween.Loop.ONCE ).FadeOutUIWidget(null).OnFinish = onFinishFadeOut;
    } else if( state == STATE_FADE_IN ) {
      MyTween.Add(
        this.gameObject,
        0.5f, 
        0.5f,
        MyTween.Loop.ONCE ).FadeInUIWidget(null).OnFinish = onFinishFadeIn;
    }
  }

  void onFinishFadeOut() {
    setState( STATE_FADE_IN );
  }
  
  void onFinishFadeIn() {
    setState( STATE_FADE_OUT );
  }

}
