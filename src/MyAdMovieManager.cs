/*
 * Runs a video-advert flow as a state machine that open() starts and Update() advances frame by
 * frame, with setState() doing each state's exit and entry work. The advert is loaded with a
 * 10-second timeout, and the server is then asked whether adverts exist. In reward mode the flow
 * chooses the rewards, offers them in a dialog, starts a server session, plays the movie and
 * reports the play result and rewards. Without rewards it plays the movie and stops. Every path
 * ends in STATE_NON, which checkFinish() reports to the caller, and errors go through
 * setMessage().
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zensatra.Ad;

public class MyAdMovieManager : MonoBehaviour {
  /// <summary>
  /// State values are compared only for equality; STATE_NON (0) means idle or finished and is the
  /// value checkFinish() looks for.
  /// </summary>
  private const int STATE_NON = 0;
  private const int STATE_CONNECT_MOVIE_CM_GET = 70;
  private const int STATE_CONNECT_MOVIE_CM_CHECK = 71;
  private const int STATE_MOVIE_CM_DIALOG = 72;
  private const int STATE_CONNECT_MOVIE_CM_START = 73;
  private const int STATE_MOVIE_CM_START = 74;
  private const int STATE_MOVIE_CM_WAIT = 75;
  private const int STATE_CONNECT_MOVIE_CM_END = 76;
  private const int STATE_MOVIE_CM_WAIT_MESSAGE = 77;
  private int state;
  private ConnectObject 		connectObject;
  private MessageWindow			messageWindow;
  public GameObject touchArea;
  public UI2DSprite 			nguiFade;
  private AdMovieSelectWindow	adMovieSelectWindow;
  private bool adMovieFlag;
  private int selectAdMovieId;
  private string selectAdMovieTokenId;
  /// <summary>
  /// Play outcome taken from the ShowMovie callback: 1 means success and 2 means failure. It is
  /// sent as result_status and decides whether rewards are granted.
  /// </summary>
  private int adMoviePlayResult;
  /// <summary>
  /// One reward fixed when the dialog is built and sent back to the server at the end; for
  /// item_type 7 the item_id field carries the AP amount instead of an item id.
  /// </summary>
  private class SelectAdMovieRewardData {
    public int item_type;
    public int item_id;
    public int get_type;
  }
  private List<SelectAdMovieRewardData> selectAdMovieRewardDataList;

	#region 広告
  // 動画リワードを再生するかどうか
  private int adMovieRewardType = 1; // 1 : リワード有り それ以外 : リワード無し
  // 広告が動作確認できたかどうか
  private bool initialized;
	/// <summary>
	/// Timeout started on entering STATE_CONNECT_MOVIE_CM_GET and checked each frame until the
	/// advert reports ready.
	/// </summary>
	private WaitTimeObject waitTime;
	#endregion // 広告

  void Start () {
  }
  
  // Update is called once per frame
  void Update () {
    // Only waiting states poll here; STATE_MOVIE_CM_WAIT has no polling because the ShowMovie
    // callback in setState moves the flow on.
    if( state == STATE_CONNECT_MOVIE_CM_GET ) {
			// 広告が動作確認をする
			if( initialized && AdManager.instance.IsReadyMovie() ) {
				setState( STATE_CONNECT_MOVIE_CM_CHECK );
			} else if( waitTime.checkWaitTime() ) {
        setMessage("動画の取得に失敗しました",1);
			}
    } else if( state == STATE_CONNECT_MOVIE_CM_CHECK ) {
      // The request made on entering STATE_CONNECT_MOVIE_CM_CHECK is polled here; success needs
      // both a connect result of 0 and a result state of 1.
      if( connectObject.checkFinish() ) {
        if( connectObject.getConnectResult() == 0 && 
            connectObject.getResultState() == 1) {
          // 値をチェックして、動画広告データがあったら
          if( 0 < AdMovieData.Length ) {
						// Without rewards the dialog and the start request are skipped and the
						// movie plays straight away.
						if( adMovieRewardType == 1 ) {
							setState( STATE_MOVIE_CM_DIALOG );
						} else {
							setState( STATE_MOVIE_CM_WAIT );
						}
          } else {
            setMessage("動画CMが一つもありません",1);
          }
        } else {
          setMessage("データの取得に失敗しました",1);
        }
      }
    } else if( state == STATE_MOVIE_CM_DIALOG ) {
      // If the dialog window is missing, the flow ends through the error-message path rather than
      // waiting for a window that will never finish.
      if( adMovieSelectWindow == null ) {
        setMessage("データの取得に失敗しました",1);
      } else {
        if( adMovieSelectWindow.checkFinish() ) {
          if( adMovieSelectWindow.getSelectButton() == 1 ) {
            setState( STATE_CONNECT_MOVIE_CM_START );
          } else {
            setState( STATE_MOVIE_CM_WAIT_MESSAGE );
          }
          // The window is destroyed as soon as its button has been read and the reference is
          // cleared, so a later dialog starts from a fresh window.
          Destroy( adMovieSelectWindow.gameObject );
          adMovieSelectWindow = null;
        }
      }
    } else if( state == STATE_CONNECT_MOVIE_CM_START ) {
      if( connectObject.checkFinish() ) {
        if( connectObject.getConnectResult() == 0 && 
            connectObject.getResultState() == 1) {
          // The token comes from a static field on ConnectObject filled by the start request, and
          // is sent back as token_id when the result is reported.
          selectAdMovieTokenId = ConnectObject.exec_admovie_token_id;
          setState( STATE_MOVIE_CM_WAIT );
        } else {
          setMessage("データの取得に失敗しました",1);
        }
      }
    } else if( state == STATE_MOVIE_CM_WAIT ) {
    } else if( state == STATE_CONNECT_MOVIE_CM_END ) {
      if( connectObject.checkFinish() ) {
        if( connectObject.getConnectResult() == 0 && 
            connectObject.getResultState() == 1) {
          // Only a successful play gets a reward message. Otherwise the flow goes straight to the
          // wait-message state.
          if( adMoviePlayResult == 1 ) {
            // 報酬メッセージのセット
            bool isApHeal = false;
            string message = string.Empty;
            // Builds a single message by joining the text for every chosen reward; AP rewards say
            // either that AP is fully restored or by how much it rose, depending on whether
            // current AP equals the maximum.
            for( int i=0;i<selectAdMovieRewardDataList.Count;i++ ) {
              if( selectAdMovieRewardDataList[i].item_type == 7 ) {
                if( UserLegionData.Get().getActionPowerNow() == UserLegionData.Get().getActionPowerMax() ) {
                  message += "APが全快しました";
                } else {
                  message += "APが"+selectAdMovieRewardDataList[i].item_id+"回復しました";
                }
                isApHeal = true;
              } else {
                message += "何かがもらえました";
              }
            }
            // 回復する場合も有れば回復メッセージ流す
            if( isApHeal ){
              // The heal sound plays once, however many AP rewards were in the list, and only if a
              // sound manager exists.
              if( GlobalData.Get().soundManager != null ) {
                GlobalData.Get().soundManager.playSe(SoundManager.SE_HEAL02_03, 0.0f, 0.0f, 1.0f, 0.0f,0);
              }
            }
            setMessage(message,1);
          }else{
            // messageWindow was set to null on entering the check state and no message was created
            // on this path, so the next frame finds it null and ends the flow.
            setState( STATE_MOVIE_CM_WAIT_MESSAGE );
          }
        } else {
          setMessage("データの取得に失敗しました",1);
        }
      }
    } else if( state == STATE_MOVIE_CM_WAIT_MESSAGE ) {
      // A null window means nothing is being shown, so the flow ends at once; otherwise it waits
      // until the player closes the message.
      if( messageWindow == null || messageWindow.checkFinish() ) {
        setState(STATE_NON);
      }
    }
  }

  /// <summary>
  /// The first chain runs clean-up for the state being left (and for the whole flow when it ends),
  /// then the state changes, then the second chain runs set-up for the new state.
  /// </summary>
  private void setState( int _state ) {
    // エンド処理
    if( state == STATE_CONNECT_MOVIE_CM_GET ) {
    } else if( state == STATE_CONNECT_MOVIE_CM_CHECK ) {
    } else if( state == STATE_MOVIE_CM_DIALOG ) {
    } else if( state == STATE_CONNECT_MOVIE_CM_START ) {
    } else if( state == STATE_MOVIE_CM_START ) {
    } else if( state == STATE_MOVIE_CM_WAIT ) {
    } else if( state == STATE_CONNECT_MOVIE_CM_END ) {
    } else if( state == STATE_MOVIE_CM_WAIT_MESSAGE ) {
    }
    // Ending the flow, from whichever state, hides the touch blocker and fades the dark overlay
    // back out. This reverses what entering STATE_CONNECT_MOVIE_CM_CHECK turned on.
    if( _state == STATE_NON ) {
      // The null checks let the component run without a touch blocker or fade sprite assigned.
      if( touchArea != null ) {
        touchArea.gameObject.SetActive( false );
      }
      if( nguiFade != null ) {
        MyTween.Add(
          nguiFade.gameObject,
          0.2f, 
          0.0f,
          MyTween.Loop.ONCE ).FadeUIWidget(0.0f,null);
      }
    }
    // ステートの更新
    state = _state;
    // 初期設定
    if( state == STATE_CONNECT_MOVIE_CM_GET ) {
      // 広告動画を取得する
			StartCoroutine (LoadAdMove ());
			// Pairs with the readiness poll in Update; the coroutine sets initialized no earlier
			// than the next frame, so the first Update cannot pass the check.
			waitTime = WaitTimeObject.startTime (10.0f);
    } else if( state == STATE_CONNECT_MOVIE_CM_CHECK ) {
      // Clears any window from an earlier run, so the wait-message state later sees null unless
      // setMessage made a new one.
      messageWindow = null;
      connectObject = ConnectObject.createObject(
        this.gameObject,
        ConnectObject.CONNECT_ID_EXEC_AD_MOVIE_CHECK,
        null,
        null,
        false );
      if( touchArea != null ) {
        touchArea.gameObject.SetActive(true);
      }
      if( nguiFade != null ) {
        // Dims the screen by fading the overlay to 0.7 alpha, and the touch blocker stops input
        // while the flow runs.
        MyTween.Add(
          nguiFade.gameObject,
          0.3f, 
          0.0f,
          MyTween.Loop.ONCE ).FadeUIWidget(0.7f,null);
      }
    } else if( state == STATE_MOVIE_CM_DIALOG ) {
      // 値を作る
      List<AdMovieData.Data> adMovieDataList = AdMovieData.GetDataList();
      // Only the first advert entry is used; STATE_CONNECT_MOVIE_CM_CHECK has already checked that
      // the list is not empty.
      selectAdMovieId = adMovieDataList[0].id;
      // The reward list is looked up through the advert's reward_id; if it is missing or empty,
      // setMessage has already moved the state on, and the return stops the dialog from being
      // built.
      int adMovieRewardId = adMovieDataList[0].reward_id;
      List<AdMovieRewardData.Data> adMovieRewardDataList = AdMovieRewardData.GetRewardList( adMovieRewardId );
      if( adMovieRewardDataList == null || adMovieRewardDataList.Count == 0 ) {
        setMessage( "報酬データがありません", 1);
        return;
      }
      // このタイミングで報酬を決めてしまう
      if( selectAdMovieRewardDataList == null ) {
        selectAdMovieRewardDataList = new List<SelectAdMovieRewardData>();
      } else {
        selectAdMovieRewardDataList.Clear();
      }
      for( int i=0;i<adMovieRewardDataList.Count;i++ ) {
        SelectAdMovieRewardData selectAdMovieRewardData = new SelectAdMovieRewardData();
        selectAdMovieRewardData.item_type = adMovieRewardDataList[i].item_type;
        if( selectAdMovieRewardData.item_type == 7 ) {
          // AP amount is the larger of number_min and number_max: for example min 10 and max 30
          // gives 30, while min 30 and max 10 keeps 30.
          int randNumber = adMovieRewardDataList[i].number_min;
          if( randNumber < adMovieRewardDataList[i].number_max) {
            randNumber = adMovieRewardDataList[i].number_max;
          }
          selectAdMovieRewardData.item_id = randNumber;
        } else {
          selectAdMovieRewardData.item_id = adMovieRewardDataList[i].item_id;
        }
        // Every chosen reward is sent with get_type 3.
        selectAdMovieRewardData.get_type = 3;
        selectAdMovieRewardDataList.Add( selectAdMovieRewardData );
      }
      // リワードメッセージ作成
      // 動画を最後まで見ると○○○か○○○か○○○がもらえます。
      string adMoveRewardMessage = "動画を最後まで見ると";
      // The offer text joins each reward's line; an AP reward also warns that skipping the movie
      // gives no AP.
      for( int i=0;i<selectAdMovieRewardDataList.Count;i++ ) {
        if( selectAdMovieRewardDataList[i].item_type == 7 ) {
          adMoveRewardMessage += "APが" + selectAdMovieRewardDataList[i].item_id + "回復します";
          adMoveRewardMessage += "\n※動画をスキップするとAPは回復しません";
        } else {
          adMoveRewardMessage += "何かがもらえます";
        }
      }
      // 値が作れたから画面を作る
      adMovieSelectWindow = AdMovieSelectWindow.CreateObject(
				GlobalData.Get().uiPanel.gameObject,
				adMoveRewardMessage,
				ApRecoverySelectWindow.getHeight(6),
				true );
    } else if( state == STATE_CONNECT_MOVIE_CM_START ) {
      // 通信開始
      Dictionary<string, object> sendParam = new Dictionary<string, object>();
      sendParam.Add("target_id",selectAdMovieId);
      // Send parameters are attached to the connect object right after it is created; Update polls
      // it until it finishes.
      connectObject = ConnectObject.createObject(
        this.gameObject,
        ConnectObject.CONNECT_ID_EXEC_AD_MOVIE_START,
        null,
        null,
        false );
      connectObject.dicSendParam = sendParam;
    } else if( state == STATE_MOVIE_CM_WAIT ) {
      // 広告の動画再生
			AdManager.instance.ShowMovie( (bool success) => {
				if( success ) {
					// 成功
          adMoviePlayResult = 1;
				} else {
					// 失敗
          adMoviePlayResult = 2;
				}
        if( adMovieRewardType == 1 ) {
          setState( STATE_CONNECT_MOVIE_CM_END );
        } else {
          // リワードが無い場合は終了
          setState( STATE_NON );
        }
        return;
      } );
    } else if( state == STATE_CONNECT_MOVIE_CM_END ) {
      // 通信開始
      Dictionary<string, object> sendParam = new Dictionary<string, object>();
      sendParam.Add("token_id",selectAdMovieTokenId);
      sendParam.Add("result_status",adMoviePlayResult);
      // Rewards are reported only for a successful play; a failed play sends just the token and
      // result_status 2.
      if( adMoviePlayResult == 1 ) {
        Dictionary<string, object> rewardParam = new Dictionary<string, object>();
        Dictionary<string, object> listParam = new Dictionary<string, object>();
        for( int i=0;i<selectAdMovieRewardDataList.Count;i++ ) {
          Dictionary<string, object> itemParam = new Dictionary<string, object>();
          itemParam.Add("get_type",selectAdMovieRewardDataList[i].get_type);
          itemParam.Add("item_type",selectAdMovieRewardDataList[i].item_type);
          itemParam.Add("item_id",selectAdMovieRewardDataList[i].item_id);
          // Items are keyed by their index as strings, so two rewards give list entries "0" and
          // "1".
          listParam.Add(""+i,itemParam);
        }
        rewardParam.Add("list",listParam);
        sendParam.Add("get_item",rewardParam);
      }
      connectObject = ConnectObject.createObject(
        this.gameObject,
        ConnectObject.CONNECT_ID_EXEC_AD_MOVIE_END,
        null,
        null,
        false );
      connectObject.dicSendParam = sendParam;
    } else if( state == STATE_MOVIE_CM_WAIT_MESSAGE ) {
    }
  }
  
	/// <summary>
	/// 外部公開用
	/// </summary>
	/// <param name="_adMovieRewardType">Ad movie reward type. 1 : 動画+報酬 それ以外 : 動画のみ (デフォルト 1 : 動画+報酬)</param>
  public void open( int _adMovieRewardType = 1 ) {
    // Must be set before setState, because the states entered later read it to choose between the
    // reward path and the movie-only path.
    adMovieRewardType = _adMovieRewardType;
    setState( STATE_CONNECT_MOVIE_CM_GET );
  }

  // NONになったらこのウィンドウは削除してください
  public bool checkFinish() {
    // The owner should keep the component until this is true, then delete it, as the comment above
    // says.
    if( state == STATE_NON ) {
      return true;
    }
    return false;
  }

	#region 広告
	// 広告が動作確認作業する
	private IEnumerator LoadAdMove() {
		// initialized stays false for at least one frame after ReadyMovie is called, and Update
		// waits for both this flag and IsReadyMovie().
		initialized = false;
		// 動画のロード
		AdManager.instance.ReadyMovie ();
		yield return null;
		initialized = true;
	}
	#endregion // 広告

  /// <summary>
  /// _len is passed to MessageWindow.getHeight to size the window. In movie-only mode nothing is
  /// shown and the flow ends at once.
  /// </summary>
  private void setMessage( string _message, int _len ) {
    if( adMovieRewardType == 1 ) {
      messageWindow = MessageWindow.CreateObject(
        GlobalData.Get().uiPanel.gameObject,
        _message,
        MessageWindow.getHeight(_len),
        false );
      setState( STATE_MOVIE_CM_WAIT_MESSAGE );
    } else {
      setState( STATE_NON );
    }
  }

}
