/*
 * Holds one owned item: its type, id, remaining uses and optional added skills, with a string form
 * for those skills. CreateData parses that form, getAddSkillString rebuilds it, and
 * getItemNumberMax adds durability bonuses from the skills.
 */
using System.Collections.Generic;

/// <summary>
/// 所持アイテム( 武器・道具・素材 )
/// </summary>
public class ItemData {

	// 付与スキル
	public class AddSkillData {
		public int id;			// スキルID
		public int materialId;	// 付与に使った素材ID
		public List<int> param;
		public bool addSkillFlag;
	}

	public int type;
	public int id;
	public int number;		// 残り使用回数( 素材は個数 )
	public int numberMax;	// 作成時の最大使用回数
	public List<AddSkillData> addSkillList;

	/// <summary>
	/// データ作成
	/// </summary>
	/// <param name="_addSkill">getAddSkillString() の文字列、無ければ null</param>
	public static ItemData CreateData( int _type, int _id, int _number, string _addSkill ) {
		ItemData data = new ItemData();
		data.type = _type;
		data.id = _id;
		data.number = _number;
		// The maximum is fixed at the creation count, so later drops in number leave it unchanged.
		data.numberMax = _number;
		if( string.IsNullOrEmpty( _addSkill ) ) return data;
		// スキル毎に"/"、値毎に":"( 素材ID:スキルID:パラメータ... )
		foreach( string skill in _addSkill.Split( '/' ) ) {
			string[] values = skill.Split( ':' );
			AddSkillData addSkill = new AddSkillData();
			addSkill.materialId = int.Parse( values[0] );
			addSkill.id = int.Parse( values[1] );
			addSkill.param = new List<int>();
			for( int i = 2; i < values.Length; i++ ) addSkill.param.Add( int.Parse( values[i] ) );
			addSkill.addSkillFlag = true;
			data.addSkillData( addSkill );
		}
		return data;
	}

	/// <summary>
	/// スキル付与
	/// </summary>
	public void addSkillData( AddSkillData _data ) {
		if( addSkillList == null ) addSkillList = new List<AddSkillData>();
		addSkillList.Add( _data );
	}

	/// <summary>
	/// 付与スキルの送信用文字列、付与スキルが無ければ null
	/// </summary>
	public string getAddSkillString() {
		// No list and an empty list both give null, which matches CreateData treating null or
		// empty as having no skills.
		if( addSkillList == null || addSkillList.Count == 0 ) return null;
		List<string> skills = new List<string>();
		foreach( AddSkillData skill in addSkillList ) {
			// An empty param drops the trailing colon, so "7:20" comes back the same. param must
			// not be null; CreateData always sets it.
			skills.Add( skill.materialId + ":" + skill.id + ( skill.param.Count == 0 ? "" : ":" + string.Join( ":", skill.param ) ) );
		}
		return string.Join( "/", skills );
	}

	/// <summary>
	/// 最大使用回数( 耐久力アップの付与スキル込み )
	/// </summary>
	public static int getItemNumberMax( ItemData _item ) {
		int max = _item.numberMax;
		if( _item.addSkillList == null ) return max;
		foreach( AddSkillData skill in _item.addSkillList ) {
			// With numberMax 20 and one durability skill whose param is [5], the result is 25. A
			// skill of that type with no params adds nothing.
			if( SkillMasterData.Get( skill.id ).type == SkillTypeDefine.SKILL_TYPE_ADD_DURABILITY_MAX && 0 < skill.param.Count ) {
				max += skill.param[0];
			}
		}
		return max;
	}
}
