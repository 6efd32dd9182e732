/*
 * Makes a sprite blink by running FadeOut and FadeIn tweens in turn. Each one's OnFinish callback
 * starts the other, so the cycle repeats without Update. The fade-out uses timing arguments 0.5
 * and 2.0, the fade-in 0.5 and 0.5.
 */
using UnityEngine;

public class MySpriteFlashEffect : MonoBehaviour {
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
      // When this fade-out finishes, its callback sets the fade-in state, which queues the next
      // tween.
      MyTween.Add(
        this.gameObject,
        0.5f, 
        2.0f ,
        MyTween.Loop.ONCE ).FadeOut(null).OnFinish = onFinishFadeOut;
    } else if( state == STATE_FADE_IN ) {
      MyTween.Add(
        this.gameObject,
        0.5f, 
        0.5f,
        MyTween.Loop.ONCE ).FadeIn(null).OnFinish = onFinishFadeIn;
    }
  }

  void onFinishFadeOut() {
    setState( STATE_FADE_IN );
  }
  
  void onFinishFadeIn() {
    setState( STATE_FADE_OUT );
  }
}
