/*
 * Plays the talk scenes of a stage on a layer built from the adv_window prefab. readScript turns
 * one scene of a script into lists of ints plus a string table; startAdvLoad hands those to the
 * manager and sets it playing. Each frame, Update first moves the running effects forward, then
 * runs commands until one waits on a timer, on the effects, or on a tap, or until the scene ends.
 * The shared state field is what the tap, skip and history buttons read and change, and what
 * checkStart, checkEnd and checkSkip report to the caller.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アドベンチャー(会話シーン)の再生
/// A command is a list of ints: its AdvDefine code, then AdvDefine.paramNumber[code] parameters; a
/// text parameter (a name, a letter, a place) holds an index into the scene's string list. The stage's
/// script, Resources/Adv/adv_(stage data id), holds its scenes in the order of their ids, each from
/// START to END, one command a line with its parameters after it, split by commas. Times are in
/// hundredths of a second. A letter waits for a tap on the touch area; skip ends the scene.
/// </summary>
public class AdvManager : MonoBehaviour {
	/// <summary>
	/// NON holds only until the first scene starts. END then stays in place until the next
	/// startAdvLoad, so checkStart is true from the first scene onward.
	/// </summary>
	private const int STATE_NON = 0;
	private const int STATE_PLAY = 1;
	private const int STATE_WAIT_TAP = 2;
	private const int STATE_END = 3;
	private int state;

	/// <summary>
	/// The current scene's commands. A text parameter holds an index into advString rather than the
	/// text itself.
	/// </summary>
	private List<List<int>> advData;
	private List<string> advString;
	/// <summary>
	/// The index of the next command. Update advances it even past commands that message-only mode
	/// skips.
	/// </summary>
	private int advIndex;
	private bool messageOnlyFlag;
	private bool skipFlag;
	/// <summary>
	/// Set by WAIT_WAIT or SCREEN_SHAKE_2. While it is set, commands are held until Time.time
	/// reaches effectEndTime. That time only ever grows, through Mathf.Max, so an old value that
	/// has already passed holds nothing.
	/// </summary>
	private bool effectWaitFlag;
	private WaitTimeObject waitTime;
	private float effectEndTime;
	private Vector2 shake;
	private float shakeEndTime;
	private float vibWidth;
	private float bgScrollSpeed;
	/// <summary>
	/// A counter that only rises, so each CHARA_SET or CHARA_SET_ORDER puts that character above
	/// all the others.
	/// </summary>
	private int charaDepth;
	private List<string> historyList = new List<string>();
	private Dictionary<int, UI2DSprite> charaList = new Dictionary<int, UI2DSprite>();
	private Dictionary<int, UI2DSprite> imageList = new Dictionary<int, UI2DSprite>();
	/// <summary>
	/// A straight-line move from `from` to `to` that starts at startTime and lasts `time` seconds.
	/// </summary>
	private class MoveData {
		public Transform target;
		public Vector3 from, to;
		public float startTime, time;
	}
	private List<MoveData> moveList = new List<MoveData>();

	private GameObject window;
	private UI2DSprite bg;
	private UISprite barTop, barBottom, fade;
	private GameObject messageWindow, skipButton, historyButton, historyText;
	private UILabel nameLabel, letterLabel, placeLabel;

	void Awake() {
		// Every path that `find` and Transform.Find use below is relative to this instance of the
		// prefab. A path that is missing gives null and then fails on use.
		window = (GameObject)Instantiate( Resources.Load( "Prefabs/Adv/adv_window" ), transform );
		bg = find<UI2DSprite>( "adv_bg" );
		barTop = find<UISprite>( "adv_bar_top" );
		barBottom = find<UISprite>( "adv_bar_bottom" );
		fade = find<UISprite>( "adv_fade" );
		placeLabel = find<UILabel>( "adv_place" );
		nameLabel = find<UILabel>( "adv_message_window/adv_name" );
		letterLabel = find<UILabel>( "adv_message_window/adv_letter" );
		messageWindow = window.transform.Find( "adv_message_window" ).gameObject;
		skipButton = window.transform.Find( "adv_skip" ).gameObject;
		historyButton = window.transform.Find( "adv_history" ).gameObject;
		historyText = window.transform.Find( "adv_history/adv_history_text" ).gameObject;
		MyEventListener.Get( window.transform.Find( "adv_touch_area" ).gameObject ).onUp = onTap;
		MyEventListener.Get( skipButton ).onUp = onSkip;
		MyEventListener.Get( historyButton ).onUp = onHistory;
		// The layer stays hidden until setActive(true).
		window.SetActive( false );
	}

	private T find<T>( string _path ) {
		return window.transform.Find( _path ).GetComponent<T>();
	}

	void Update() {
		updateEffect();
		// Several commands can run in one frame. The loop stops only at a timer, an effect wait, a
		// letter (which sets WAIT_TAP), or the end.
		while( state == STATE_PLAY ) {
			if( waitTime != null && ! waitTime.checkWaitTime() ) return;
			waitTime = null;
			if( effectWaitFlag && Time.time < effectEndTime ) return;
			effectWaitFlag = false;
			// Running out of commands ends the scene even without an END. An empty list, such as
			// after a failed load, ends it on the first frame.
			if( advData.Count <= advIndex ) {
				setEnd();
				return;
			}
			List<int> command = advData[advIndex++];
			// In message-only mode the other commands are read past and never run.
			if( ! messageOnlyFlag || checkMessageCommand( command[0] ) ) {
				execCommand( command[0], command );
			}
		}
	}

	// Moves, background scroll and shakes run frame by frame beside the commands.
	private void updateEffect() {
		// The loop walks backward so that RemoveAt does not skip the next move.
		for( int i = moveList.Count - 1; 0 <= i; i-- ) {
			MoveData move = moveList[i];
			// For example, a move of 0.5 s that started 0.25 s ago gives rate 0.5, so the target
			// stands halfway. A time of 0 or less jumps straight to the end.
			float rate = move.time <= 0f ? 1f : Mathf.Clamp01( ( Time.time - move.startTime ) / move.time );
			// A target that has been destroyed is not moved, but its entry is still dropped once
			// its time is up.
			if( move.target != null ) move.target.localPosition = move.from + ( move.to - move.from ) * rate;
			if( 1f <= rate ) moveList.RemoveAt( i );
		}
		if( bgScrollSpeed != 0f ) {
			// The speed is in units per second, because it is scaled by the frame time.
			bg.transform.localPosition += new Vector3( bgScrollSpeed * Time.deltaTime, 0f, 0f );
		}
		// A timed shake comes before the steady vibration. With neither one running, the window is
		// put back at the origin on every frame.
		if( Time.time < shakeEndTime ) {
			window.transform.localPosition = new Vector3( Random.Range( -shake.x, shake.x ), Random.Range( -shake.y, shake.y ), 0f );
		} else if( 0f < vibWidth ) {
			window.transform.localPosition = new Vector3( Random.Range( -vibWidth, vibWidth ), Random.Range( -vibWidth, vibWidth ), 0f );
		} else {
			window.transform.localPosition = Vector3.zero;
		}
	}

	// Parameters after the code: WAIT_SET time; CHARA_SET slot,chara id,x,y,direction (1 faces right)
	// (CHARA_SET_2 adds alpha 0-100); CHARA_SET_POS slot,x; CHARA_SET_MOVE(_2) slot,x,time; CHARA_SET_DIR
	// slot,direction; CHARA_SET_ORDER/CHARA_ACTIVE slot; CHARA_SET_ALPHA slot,alpha; CHARA_DELETE slot,time;
	// CHARA_DELETE_ALL time; TALK_SET_POS_NAME side (0 left),name; TALK_SET_LETTER text; TALK_SET_LETTER_EX
	// text,size,r,g,b; PLACE_SET_NAME text; SCREEN_FADE_OUT time,colour; SCREEN_FADE_IN time; SCREEN_FLASH
	// r,g,b,time; SOUND_START kind,id; SOUND_STOP time; SOUND_SET_FIELD id,loop; BG_SET id; BG_SET_POS x;
	// BG_SET_SCROLL_SPEED speed; BG_FADE_OUT time,alpha; BG_FADE_IN time; IMAGE_SET id,x,y,time; IMAGE_DELETE
	// id; VIB_ON width; SCREEN_SHAKE(_2) width,height,time.
	private void execCommand( int _code, List<int> _p ) {
		switch( _code ) {
		// Hundredths of a second: 150 waits 1.5 s.
		case AdvDefine.WAIT_SET: waitTime = WaitTimeObject.startTime( _p[1] / 100f ); break;
		case AdvDefine.WAIT_WAIT: effectWaitFlag = true; break;
		case AdvDefine.CHARA_SET: setChara( _p[1], _p[2], _p[3], _p[4], _p[5], 100 ); break;
		case AdvDefine.CHARA_SET_2: setChara( _p[1], _p[2], _p[3], _p[4], _p[5], _p[6] ); break;
		case AdvDefine.CHARA_SET_POS:
			if( charaList.ContainsKey( _p[1] ) ) charaList[_p[1]].transform.localPosition = new Vector3( _p[2], charaList[_p[1]].transform.localPosition.y, 0f );
			break;
		case AdvDefine.CHARA_SET_MOVE:
		case AdvDefine.CHARA_SET_MOVE_2:
			// MOVE goes to x, MOVE_2 goes by x from where the character stands.
			if( charaList.ContainsKey( _p[1] ) ) {
				Vector3 from = charaList[_p[1]].transform.localPosition;
				// For example, with the character at x 100 and a parameter of -50, MOVE goes to
				// -50 and MOVE_2 goes to 50.
				float x = _code == AdvDefine.CHARA_SET_MOVE ? _p[2] : from.x + _p[2];
				addMove( charaList[_p[1]].transform, new Vector3( x, from.y, 0f ), _p[3] / 100f );
			}
			break;
		case AdvDefine.CHARA_SET_DIR:
			if( charaList.ContainsKey( _p[1] ) ) setDir( charaList[_p[1]], _p[2] );
			break;
		case AdvDefine.CHARA_SET_ORDER:
			if( charaList.ContainsKey( _p[1] ) ) charaList[_p[1]].depth = ++charaDepth;
			break;
		case AdvDefine.CHARA_SET_ALPHA:
			if( charaList.ContainsKey( _p[1] ) ) charaList[_p[1]].alpha = _p[2] / 100f;
			break;
		case AdvDefine.CHARA_DELETE: deleteChara( _p[1], _p[2] / 100f ); break;
		case AdvDefine.CHARA_DELETE_ALL:
			// The keys are copied first, because deleteChara removes entries from the dictionary.
			foreach( int slot in new List<int>( charaList.Keys ) ) deleteChara( slot, _p[1] / 100f );
			break;
		case AdvDefine.CHARA_ACTIVE:
			// The one who speaks stands bright, the others dark.
			foreach( KeyValuePair<int, UI2DSprite> pair in charaList ) setCharaColor( pair.Value, pair.Key == _p[1] );
			break;
		case AdvDefine.CHARA_ACTIVE_ALL:
		case AdvDefine.CHARA_HIDE_ALL:
			foreach( UI2DSprite chara in charaList.Values ) setCharaColor( chara, _code == AdvDefine.CHARA_ACTIVE_ALL );
			break;
		case AdvDefine.TALK_SET_POS_NAME:
			nameLabel.text = advString[_p[2]];
			// Side 0 puts the name at x -300, and any other side puts it at x 300.
			nameLabel.transform.localPosition = new Vector3( _p[1] == 0 ? -300f : 300f, 80f, 0f );
			break;
		case AdvDefine.TALK_CLEAR_NAME: nameLabel.text = ""; break;
		case AdvDefine.TALK_SET_LETTER:
		case AdvDefine.TALK_SET_LETTER_EX:
			// EX gives the letter its size and colour (0 to 255) too.
			letterLabel.fontSize = _code == AdvDefine.TALK_SET_LETTER ? 24 : _p[2];
			letterLabel.color = _code == AdvDefine.TALK_SET_LETTER ? Color.white : new Color( _p[3] / 255f, _p[4] / 255f, _p[5] / 255f );
			letterLabel.text = advString[_p[1]];
			// The history line is "name:letter", or the letter alone when no name is shown.
			historyList.Add( ( nameLabel.text == "" ? "" : nameLabel.text + ":" ) + letterLabel.text );
			messageWindow.SetActive( true );
			// WAIT_TAP stops the loop in Update until onTap sets PLAY again.
			state = STATE_WAIT_TAP;
			break;
		case AdvDefine.TALK_CLEAR: letterLabel.text = ""; break;
		case AdvDefine.PLACE_SET_NAME: placeLabel.text = advString[_p[1]]; break;
		case AdvDefine.PLACE_CLEAR: placeLabel.text = ""; break;
		case AdvDefine.SCREEN_FADE_OUT:
			// Colour 1 fades to white, any other to black.
			fade.color = _p[2] == 1 ? new Color( 1f, 1f, 1f, fade.alpha ) : new Color( 0f, 0f, 0f, fade.alpha );
			addFade( fade.gameObject, 1f, _p[1] / 100f );
			break;
		case AdvDefine.SCREEN_FADE_IN: addFade( fade.gameObject, 0f, _p[1] / 100f ); break;
		case AdvDefine.SCREEN_FLASH:
			// A flash shows the colour fully, then fades it to nothing over the time given.
			fade.color = new Color( _p[1] / 255f, _p[2] / 255f, _p[3] / 255f, 1f );
			addFade( fade.gameObject, 0f, _p[4] / 100f );
			break;
		case AdvDefine.SOUND_START:
			// Kind 0 is music, any other a sound effect.
			if( GlobalData.Get().soundManager != null ) {
				if( _p[1] == 0 ) GlobalData.Get().soundManager.playBgm( _p[2], true );
				else GlobalData.Get().soundManager.playSe( _p[2] );
			}
			break;
		case AdvDefine.SOUND_STOP:
			if( GlobalData.Get().soundManager != null ) GlobalData.Get().soundManager.stopDownBgm( _p[1] / 100f );
			break;
		case AdvDefine.SOUND_SET_FIELD:
			// A second parameter of 1 asks for the field music to loop.
			if( GlobalData.Get().soundManager != null ) GlobalData.Get().soundManager.playBgmField( _p[1], _p[2] == 1 );
			break;
		case AdvDefine.SOUND_STOP_FIELD:
			if( GlobalData.Get().soundManager != null ) GlobalData.Get().soundManager.stopBgmField();
			break;
		case AdvDefine.BG_SET:
			bg.sprite2D = Resources.Load<Sprite>( "Adv/Bg/adv_bg_" + _p[1] );
			bg.transform.localPosition = Vector3.zero;
			bg.alpha = 1f;
			break;
		case AdvDefine.BG_SET_POS: bg.transform.localPosition = new Vector3( _p[1], 0f, 0f ); break;
		case AdvDefine.BG_SET_SCROLL_SPEED: bgScrollSpeed = _p[1]; break;
		// The second parameter is the target alpha in hundredths: 50 fades the background to 0.5.
		case AdvDefine.BG_FADE_OUT: addFade( bg.gameObject, _p[2] / 100f, _p[1] / 100f ); break;
		case AdvDefine.BG_FADE_IN: addFade( bg.gameObject, 1f, _p[1] / 100f ); break;
		case AdvDefine.IMAGE_SET:
			// Each image id gets its sprite once. A repeated IMAGE_SET reuses it and fades it in
			// again from 0.
			if( ! imageList.ContainsKey( _p[1] ) ) imageList[_p[1]] = createSprite( "adv_image_" + _p[1], "adv_image" );
			imageList[_p[1]].sprite2D = Resources.Load<Sprite>( "Adv/Image/adv_image_" + _p[1] );
			imageList[_p[1]].transform.localPosition = new Vector3( _p[2], _p[3], 0f );
			imageList[_p[1]].alpha = 0f;
			addFade( imageList[_p[1]].gameObject, 1f, _p[4] / 100f );
			break;
		case AdvDefine.IMAGE_DELETE:
			if( imageList.ContainsKey( _p[1] ) ) {
				Destroy( imageList[_p[1]].gameObject );
				imageList.Remove( _p[1] );
			}
			break;
		case AdvDefine.VIB_ON: vibWidth = _p[1]; break;
		case AdvDefine.VIB_OFF: vibWidth = 0f; break;
		case AdvDefine.SCREEN_SHAKE:
		case AdvDefine.SCREEN_SHAKE_2:
			// SHAKE_2 holds the talk until the shake ends.
			shake = new Vector2( _p[1], _p[2] );
			// A time of 200 shakes for 2 s.
			shakeEndTime = Time.time + _p[3] / 100f;
			effectEndTime = Mathf.Max( effectEndTime, shakeEndTime );
			// SHAKE_2 sets the flag, so the next pass of the loop holds until effectEndTime. That
			// can be later than the shake's own end if other effects are still running.
			effectWaitFlag = _code == AdvDefine.SCREEN_SHAKE_2;
			break;
		case AdvDefine.MESSAGE_WINDOW_OPEN: messageWindow.SetActive( true ); break;
		case AdvDefine.MESSAGE_WINDOW_CLOSE: messageWindow.SetActive( false ); break;
		case AdvDefine.START: break;
		// END stops the loop at once, and commands after it are never run.
		case AdvDefine.END: setEnd(); break;
		}
	}

	/// <summary>
	/// Message-only mode keeps the waits, END, the message window, the sound commands, and every
	/// code whose value lies from TALK_SET_POS_NAME to TALK_CLEAR. Characters, background, images,
	/// fades and shakes are left out.
	/// </summary>
	private static bool checkMessageCommand( int _code ) {
		return _code == AdvDefine.WAIT_SET || _code == AdvDefine.WAIT_WAIT || _code == AdvDefine.END
			|| ( AdvDefine.TALK_SET_POS_NAME <= _code && _code <= AdvDefine.TALK_CLEAR ) || _code == AdvDefine.TALK_SET_LETTER_EX
			|| _code == AdvDefine.MESSAGE_WINDOW_OPEN || _code == AdvDefine.MESSAGE_WINDOW_CLOSE
			|| ( AdvDefine.SOUND_START <= _code && _code <= AdvDefine.SOUND_SET_FIELD ) || _code == AdvDefine.SOUND_STOP_FIELD;
	}

	private void setChara( int _slot, int _charaId, int _x, int _y, int _dir, int _alpha ) {
		// A slot's sprite is made on first use and reused afterward.
		if( ! charaList.ContainsKey( _slot ) ) charaList[_slot] = createSprite( "adv_chara_" + _slot, "adv_chara" );
		UI2DSprite chara = charaList[_slot];
		chara.sprite2D = Resources.Load<Sprite>( "Adv/Chara/adv_chara_" + _charaId );
		chara.transform.localPosition = new Vector3( _x, _y, 0f );
		// Setting white clears any dark tint from CHARA_ACTIVE; the alpha is then set from 0 to
		// 100.
		chara.color = Color.white;
		chara.alpha = _alpha / 100f;
		chara.depth = ++charaDepth;
		setDir( chara, _dir );
	}

	// Direction 1 faces right: the picture is turned over.
	private static void setDir( UI2DSprite _chara, int _dir ) {
		// A negative x scale mirrors the picture.
		_chara.transform.localScale = new Vector3( _dir == 1 ? -1f : 1f, 1f, 1f );
	}

	private static void setCharaColor( UI2DSprite _chara, bool _active ) {
		float v = _active ? 1f : 0.5f;
		// Inactive characters are drawn at half brightness and keep their alpha.
		_chara.color = new Color( v, v, v, _chara.alpha );
	}

	private void deleteChara( int _slot, float _time ) {
		if( ! charaList.ContainsKey( _slot ) ) return;
		addFade( charaList[_slot].gameObject, 0f, _time );
		Destroy( charaList[_slot].gameObject, _time );
		// The slot is freed at once, so a new CHARA_SET on it makes a fresh sprite while the old
		// one fades and is destroyed after `_time`.
		charaList.Remove( _slot );
	}

	private UI2DSprite createSprite( string _name, string _parent ) {
		GameObject obj = new GameObject( _name );
		// `_parent` names a holder object inside the window (adv_chara or adv_image).
		obj.transform.SetParent( window.transform.Find( _parent ), false );
		return obj.AddComponent<UI2DSprite>();
	}

	private void addMove( Transform _target, Vector3 _to, float _time ) {
		MoveData move = new MoveData();
		move.target = _target;
		move.from = _target.localPosition;
		move.to = _to;
		move.startTime = Time.time;
		move.time = _time;
		moveList.Add( move );
		// This raises effectEndTime so that a later WAIT_WAIT also waits for this move.
		effectEndTime = Mathf.Max( effectEndTime, Time.time + _time );
	}

	private void addFade( GameObject _target, float _to, float _time ) {
		MyTween.Add( _target, _time, 0f, MyTween.Loop.ONCE ).FadeUIWidget( _to, null );
		// In the same way, the fade lengthens any WAIT_WAIT that follows.
		effectEndTime = Mathf.Max( effectEndTime, Time.time + _time );
	}

	/// <summary>
	/// Characters, background and images are left as they are. Stopping vibration and scroll lets
	/// updateEffect bring the window back to the origin.
	/// </summary>
	private void setEnd() {
		state = STATE_END;
		messageWindow.SetActive( false );
		historyText.SetActive( false );
		vibWidth = 0f;
		bgScrollSpeed = 0f;
	}

	private void onTap( GameObject _go ) {
		// A tap counts only while a letter is waiting.
		if( state == STATE_WAIT_TAP ) state = STATE_PLAY;
	}

	private void onSkip( GameObject _go ) {
		// A skip counts only during a scene, and checkSkip then reports true until the next start.
		if( state == STATE_PLAY || state == STATE_WAIT_TAP ) {
			skipFlag = true;
			setEnd();
		}
	}

	// The history button opens and closes the letters said so far.
	private void onHistory( GameObject _go ) {
		// The text is rebuilt from every letter on each press, one letter to a line.
		historyText.GetComponent<UILabel>().text = string.Join( "\n", historyList.ToArray() );
		historyText.SetActive( ! historyText.activeSelf );
	}

	/// <summary>
	/// The scene _advId (0 for the first) of a script, or false where the script has no such scene.
	/// </summary>
	public static bool readScript( string _text, int _advId, List<List<int>> _data, List<string> _string ) {
		// Blank lines and lines starting with // are dropped. Every line is split at its commas,
		// so a command's parameters may run onto the following lines.
		List<string> tokens = new List<string>();
		foreach( string line in _text.Split( '\n' ) ) {
			if( line.Trim().Length == 0 || line.Trim().StartsWith( "//" ) ) continue;
			foreach( string token in line.Split( ',' ) ) tokens.Add( token.Trim() );
		}
		// The counter starts at -1, so the first START makes it 0. For example, with _advId 1 and
		// two scenes, the second START...END is taken.
		int sceneCounter = -1;
		int i = 0;
		while( i < tokens.Count ) {
			List<int> command = new List<int>();
			// `paramNumber` gives how many tokens follow the code. A token that is not a number
			// makes int.Parse throw, whichever scene it is in.
			command.Add( int.Parse( tokens[i++] ) );
			if( command[0] == AdvDefine.START ) sceneCounter++;
			for( int n = 0; n < AdvDefine.paramNumber[command[0]]; n++ ) {
				string token = tokens[i++];
				if( ! checkTextParam( command[0], n ) ) {
					command.Add( int.Parse( token ) );
				} else if( sceneCounter == _advId ) {
					command.Add( _string.Count );
					// The two characters backslash and n in the script become a line break.
					_string.Add( token.Replace( "\\n", "\n" ) );
				}
			}
			// Only the wanted scene's commands are kept, from its START through its END.
			if( sceneCounter == _advId ) {
				_data.Add( command );
				if( command[0] == AdvDefine.END ) return true;
			}
		}
		// False means the scene was not found or had no END. `_data` may then hold part of a
		// scene.
		return false;
	}

	private static bool checkTextParam( int _code, int _index ) {
		// For a name, the text is the second parameter, after the side. For a letter or place, it
		// is the first.
		if( _code == AdvDefine.TALK_SET_POS_NAME ) return _index == 1;
		return _index == 0 && ( _code == AdvDefine.TALK_SET_LETTER || _code == AdvDefine.TALK_SET_LETTER_EX || _code == AdvDefine.PLACE_SET_NAME );
	}

	/// <summary>
	/// Shows or hides the talk layer; shown, it starts clear, and with _fadeFlag its bars fade in.
	/// </summary>
	public void setActive( bool _active, bool _fadeFlag ) {
		window.SetActive( _active );
		if( ! _active ) return;
		// A new scene opens clear: the sprites, moves, history, labels and fade of the last scene
		// are all dropped.
		foreach( UI2DSprite chara in charaList.Values ) Destroy( chara.gameObject );
		foreach( UI2DSprite image in imageList.Values ) Destroy( image.gameObject );
		charaList.Clear();
		imageList.Clear();
		moveList.Clear();
		historyList.Clear();
		bg.sprite2D = null;
		fade.alpha = 0f;
		nameLabel.text = letterLabel.text = placeLabel.text = "";
		messageWindow.SetActive( false );
		historyText.SetActive( false );
		setSkipHideFlag( false );
		setHistoryHideFlag( false );
		setBarHeight( 0f );
		// Without fading, the bars show at once. With fading, they rise from 0 to full over 0.3 s.
		barTop.alpha = barBottom.alpha = _fadeFlag ? 0f : 1f;
		if( _fadeFlag ) {
			addFade( barTop.gameObject, 1f, 0.3f );
			addFade( barBottom.gameObject, 1f, 0.3f );
		}
	}

	/// <summary>
	/// Plays scene _advId of the stage's script; with _barFlag the bars frame the talk.
	/// </summary>
	public void startAdvLoad( int _advId, bool _barFlag ) {
		List<List<int>> data = new List<List<int>>();
		List<string> str = new List<string>();
		TextAsset text = Resources.Load<TextAsset>( "Adv/adv_" + GlobalData.Get().selectStageDataId );
		// The error is only logged. Play still starts with whatever was read, so an empty scene
		// ends on the next frame.
		if( text == null || ! readScript( text.text, _advId, data, str ) ) {
			Debug.LogError( "AdvManager: no scene " + _advId + " for stage " + GlobalData.Get().selectStageDataId );
		}
		startAdvLoad( data, str, _barFlag );
	}

	/// <summary>
	/// Plays a scene made by the game (a persuasion's talk).
	/// </summary>
	public void startAdvLoad( List<List<int>> _data, List<string> _string, bool _barFlag ) {
		advData = _data;
		advString = _string;
		advIndex = 0;
		skipFlag = false;
		// startAdvMessageOnly sets the flag only after this call, because this line clears it.
		messageOnlyFlag = false;
		effectWaitFlag = false;
		waitTime = null;
		// The bars show only when `_barFlag` asks for them.
		barTop.gameObject.SetActive( _barFlag );
		barBottom.gameObject.SetActive( _barFlag );
		state = STATE_PLAY;
	}

	/// <summary>
	/// Plays only the talk of scene _advId, in the message window over the map.
	/// </summary>
	public void startAdvMessageOnly( int _advId ) {
		startAdvLoad( _advId, false );
		messageOnlyFlag = true;
	}

	public bool checkStart() {
		return state != STATE_NON;
	}

	public bool checkEnd() {
		return state == STATE_END;
	}

	public bool checkSkip() {
		return skipFlag;
	}

	public void setBarHeight( float _height ) {
		// The height is cut to whole units when cast: 12.7 becomes 12.
		barTop.height = barBottom.height = (int)_height;
	}

	public void setBarFadeOut() {
		addFade( barTop.gameObject, 0f, 0.3f );
		addFade( barBottom.gameObject, 0f, 0.3f );
	}

	public void setSkipHideFlag( bool _flag ) {
		skipButton.SetActive( ! _flag );
	}

	public void setHistoryHideFlag( bool _flag ) {
		historyButton.SetActive( ! _flag );
	}
}
