/*
 * Plays the weapon-enhancement effect and then shows the result until the player taps next. Init
 * wires the skip and next buttons once and hides the window; SetStart resets the flags, fills the
 * labels and shows it; Update fades the effect in over two seconds, then switches to the result
 * sprite and buttons. Both buttons end in finish, which hides the window, and the caller polls
 * isFinish and checkSkip.
 */
using UnityEngine;

/// <summary>
/// 武器強化の演出、最後に結果を出してタッチを待つ( スキップすると結果は出さない )
/// </summary>
public class WeaponAddSkillAnimeWindow : MonoBehaviour {

	private const float ANIME_TIME = 2f;

	private enum State {
		NON,
		ANIME,
		RESULT,
	}
	/// <summary>
	/// NON after finish, ANIME while fading in, RESULT while waiting for next.
	/// </summary>
	private State state;
	private float animeTime;
	private bool successFlg;
	private bool skipFlag;
	private bool finishFlag;
	private UISprite effect;

	public void Init() {
		effect = transform.Find( "effect" ).GetComponent<UISprite>();
		transform.Find( "anime_skip/label" ).GetComponent<UILabel>().text = "スキップ";
		transform.Find( "anime_next/label" ).GetComponent<UILabel>().text = "次へ";
		MyEventListener.Get( transform.Find( "anime_skip" ).gameObject ).onUp = _go => {
			// Skipping ends the window right away, so the result label is never shown.
			skipFlag = true;
			finish();
		};
		MyEventListener.Get( transform.Find( "anime_next" ).gameObject ).onUp = _go => finish();
		gameObject.SetActive( false );
	}

	private void setText( string _name, string _text ) {
		transform.Find( _name ).GetComponent<UILabel>().text = _text;
	}

	/// <summary>
	/// 演出開始、_successText は成功率、_resultText は最後に出す結果
	/// </summary>
	public void SetStart( int _weaponId, int _materialId, string _successText, string _resultText, bool _successFlg, bool _useGoldFlg ) {
		successFlg = _successFlg;
		skipFlag = false;
		finishFlag = false;
		setText( "label_weapon", WeaponMasterData.Get( _weaponId ).name );
		setText( "label_material", WeaponStrengthMaterialMasterData.Get( _materialId ).name );
		// With gold the shown rate is fixed at 100% and _successText is not used.
		setText( "label_success", _useGoldFlg ? "金塊使用 成功率100%" : "成功率" + _successText + "%" );
		setText( "label_result", _resultText );
		effect.spriteName = "effect_add_skill";
		effect.alpha = 0f;
		transform.Find( "label_result" ).gameObject.SetActive( false );
		transform.Find( "anime_skip" ).gameObject.SetActive( true );
		transform.Find( "anime_next" ).gameObject.SetActive( false );
		animeTime = 0f;
		state = State.ANIME;
		gameObject.SetActive( true );
	}

	void Update() {
		if( state == State.ANIME ) {
			animeTime += Time.deltaTime;
			// The alpha rises in step with time, for example 0.25 after 0.5 seconds, and reaches 1
			// at two seconds.
			effect.alpha = animeTime / ANIME_TIME;
			// The switch to the result happens once, since the state then leaves ANIME.
			if( ANIME_TIME <= animeTime ) {
				effect.spriteName = successFlg ? "effect_success" : "effect_failure";
				transform.Find( "label_result" ).gameObject.SetActive( true );
				transform.Find( "anime_skip" ).gameObject.SetActive( false );
				transform.Find( "anime_next" ).gameObject.SetActive( true );
				state = State.RESULT;
			}
		}
	}

	private void finish() {
		state = State.NON;
		finishFlag = true;
		// Hiding the GameObject also stops Update until SetStart shows it again.
		gameObject.SetActive( false );
	}

	public bool isFinish() {
		return finishFlag;
	}

	/// <summary>
	/// スキップされたか( 結果はまだ見せていない )
	/// </summary>
	public bool checkSkip() {
		return skipFlag;
	}
}
