/*
 * Asks whether to enhance a weapon with silver, with gold, or not at all, and reports the choice
 * through EventListner. Init stores the listener, wires the three buttons and hides the window;
 * SetData fills the text from master data; Open shows it. Each button hides the window before
 * calling the listener, so the listener may open it again.
 */
using UnityEngine;

/// <summary>
/// 武器強化の確認( 銀貨で強化、金塊で強化、やめる )
/// </summary>
public class WeaponAddSkillConfirmWindow : MonoBehaviour {

	public interface EventListner {
		void OnEventExec( bool _useGoldFlg );	// _useGoldFlg : 金塊を使って失敗なし
		void OnEventClose();
	}

	private EventListner listener;

	public void Init( EventListner _listener ) {
		listener = _listener;
		setButton( "button_coin", "銀貨で強化", _go => exec( false ) );
		setButton( "button_gold", "金塊で強化", _go => exec( true ) );
		setButton( "button_cancel", "やめる", _go => {
			gameObject.SetActive( false );
			listener.OnEventClose();
		} );
		gameObject.SetActive( false );
	}

	private void setButton( string _name, string _text, MyEventListener.VoidDelegate _onUp ) {
		transform.Find( _name + "/label" ).GetComponent<UILabel>().text = _text;
		MyEventListener.Get( transform.Find( _name ).gameObject ).onUp = _onUp;
	}

	private void setText( string _name, string _text ) {
		transform.Find( _name ).GetComponent<UILabel>().text = _text;
	}

	/// <summary>
	/// 強化する武器と使う素材
	/// </summary>
	public void SetData( ItemData _weapon, WeaponStrengthMaterialMasterData.Data _material ) {
		SkillMasterData.Data skill = SkillMasterData.Get( _material.addSkillId );
		setText( "label_weapon", "武器：" + WeaponMasterData.Get( _weapon.id ).name );
		setText( "label_material", "素材：" + _material.name );
		setText( "label_skill", "付与スキル：" + skill.name + "\n" + SkillMasterData.conbertSkillInfo( skill.info, skill.param ) );
		// The cost label takes the silver cost and rate from the material data, while the gold
		// line is fixed text.
		setText( "label_cost", "銀貨" + _material.addCost + "枚 成功率" + _material.addSuccess + "%\n金塊1個 成功率100% 効果は上位の値" );
	}

	public void Open() {
		gameObject.SetActive( true );
	}

	private void exec( bool _useGoldFlg ) {
		gameObject.SetActive( false );
		// The window is hidden before the listener runs, so a listener that calls Open again finds
		// it shown.
		listener.OnEventExec( _useGoldFlg );
	}
}
