/*
 * Shows a weapon's name, type, element, durability and skills in a window made from a prefab under
 * the UI panel. CreateObject returns it hidden; the caller sets the item with SetData, may mark
 * one skill as new with setSkillNew, and then calls SetStart to build the skill rows and show it.
 * The close button destroys the window and then calls onFinish.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器の詳細( 名前、耐久力、スキル一覧 )、閉じると onFinish
/// </summary>
public class WeaponDetailWindow : MonoBehaviour {

	/// <summary>
	/// Indexed directly by weaponType and effectId, so those values must lie from 0 to 7.
	/// </summary>
	private static readonly string[] WEAPON_TYPE_TEXT = { "", "剣", "短剣", "杖", "槍", "弓", "銃", "医療" };
	private static readonly string[] EFFECT_TEXT = { "なし", "火", "氷", "雷", "光", "闇", "毒", "回復" };
	private const float ROW_HEIGHT = 50f;

	public System.Action onFinish;

	private ItemData itemData;
	/// <summary>
	/// -1 matches no row, so no skill is marked until setSkillNew is called.
	/// </summary>
	private int skillNewIndex = -1;

	/// <summary>
	/// 生成、_backFlag なら後ろを暗くする、_skillOnlyFlag ならスキルだけ出す
	/// </summary>
	public static WeaponDetailWindow CreateObject( bool _backFlag, bool _skillOnlyFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/WeaponAddSkill/weapon_detail_window" ), GlobalData.Get().uiPanel.transform );
		obj.transform.Find( "back_black" ).gameObject.SetActive( _backFlag );
		// The status line is hidden when only the skills should show.
		obj.transform.Find( "label_status" ).gameObject.SetActive( ! _skillOnlyFlag );
		obj.transform.Find( "detail_close/label" ).GetComponent<UILabel>().text = "閉じる";
		WeaponDetailWindow window = obj.GetComponent<WeaponDetailWindow>();
		MyEventListener.Get( obj.transform.Find( "detail_close" ).gameObject ).onUp = window.OnButtonClose;
		obj.SetActive( false );
		return window;
	}

	public void SetData( ItemData _itemData ) {
		itemData = _itemData;
	}

	/// <summary>
	/// NEWを付けるスキル( 武器のスキル、付与スキルの順の番号 )
	/// </summary>
	public void setSkillNew( int _index ) {
		skillNewIndex = _index;
	}

	public void SetStart() {
		WeaponMasterData.Data weapon = WeaponMasterData.Get( itemData.id );
		transform.Find( "label_name" ).GetComponent<UILabel>().text = weapon.name;
		transform.Find( "label_status" ).GetComponent<UILabel>().text = WEAPON_TYPE_TEXT[weapon.weaponType] + " 属性" + EFFECT_TEXT[weapon.effectId]
			+ " 耐久" + itemData.number + "/" + ItemData.getItemNumberMax( itemData );

		List<string> skillText = new List<string>();
		foreach( int skillId in new int[]{ weapon.skillId_1, weapon.skillId_2, weapon.skillId_3, weapon.skillId_4 } ) {
			// Skill ids of 0 or less are skipped, and these base skills use the master parameters.
			if( 0 < skillId ) skillText.Add( getSkillText( skillId, SkillMasterData.Get( skillId ).param ) );
		}
		if( itemData.addSkillList != null ) {
			// Added skills follow the base ones with their own parameters, so a weapon with two
			// base skills puts its first added skill at index 2.
			foreach( ItemData.AddSkillData skill in itemData.addSkillList ) skillText.Add( getSkillText( skill.id, skill.param ) );
		}
		Transform list = transform.Find( "skill_list" );
		for( int i = 0; i < skillText.Count; i++ ) {
			GameObject obj = new GameObject( "skill_" + ( i + 1 ) );
			obj.transform.SetParent( list, false );
			Util.set_xy( obj, 0f, -ROW_HEIGHT * i );
			// Rows are 50 apart, and the row whose index equals skillNewIndex gets the "NEW "
			// prefix.
			obj.AddComponent<UILabel>().text = ( i == skillNewIndex ? "NEW " : "" ) + skillText[i];
		}
		gameObject.SetActive( true );
	}

	private static string getSkillText( int _skillId, List<int> _param ) {
		SkillMasterData.Data skill = SkillMasterData.Get( _skillId );
		return skill.name + "：" + SkillMasterData.conbertSkillInfo( skill.info, _param );
	}

	private void OnButtonClose( GameObject _go ) {
		Destroy( gameObject );
		// The window is destroyed before onFinish runs.
		if( onFinish != null ) onFinish();
	}
}
