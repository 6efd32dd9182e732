/*
 * Holds the skill master records keyed by skill id behind a lazily created singleton. The first
 * use of Instance builds an empty dictionary and, unless the develop setting selects storage data,
 * fills it from a comma-separated text asset, where the number of parameters read for each row
 * depends on its skill type through SkillTypeDefine.paramNumber. LoadStorageData replaces the
 * contents with rows from a saved master file, always with five parameters each. LoadServerData
 * only writes server values to that file, so LoadStorageData must run afterwards for them to be
 * used. Get looks records up by id, and conbertSkillInfo puts parameter values into a
 * description's placeholders.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// スキル
/// </summary>
public class SkillMasterData {

	private const string MST_DATA_NAME = "MstDataSkill";
	/// <summary>
	/// Created and filled by the first read of Instance; every static member goes through it.
	/// </summary>
	private static SkillMasterData instance;
	/// <summary>
	/// Skill id to record; created empty by Load and cleared then refilled by LoadStorageData.
	/// </summary>
	private Dictionary<int, Data> dic;
	/// <summary>
	/// Record from the last successful Get; returned again when a requested id is missing, and a
	/// default Data (id 0, null name and param) if no lookup has succeeded yet.
	/// </summary>
	private Data beforData;

	/// <summary>
	/// インスタンスの取得
	/// </summary>
	/// <value>The instance.</value>
	public static SkillMasterData Instance {
		// Load runs once, right after construction; later reads return the same object.
		get {
			if( instance == null ) {
				instance = new SkillMasterData();
				instance.Load();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Data is a struct, so copies returned by Get have their own fields, but param is a List
	/// reference and every copy shares that one list.
	/// </summary>
	public struct Data{
		public int id;
		public string name;
		public string info;
		public int type;
		/// <summary>
		/// From the text asset this holds paramNumber[type] values; from stored data it always
		/// holds five.
		/// </summary>
		public List<int> param;
	}
	
	/// <summary>
	/// 読み込み
	/// </summary>
	private void Load() {
		//ローカルからのデバッグ読み込み
		dic = new Dictionary<int, Data>();
		// With storage data selected the dictionary is left empty here and is expected to be
		// filled by LoadStorageData.
		if(GlobalData.Get().developMstDataLoadState == GlobalData.MstDataDevelopTypeDef.USE_STORAGE_DATA)return;
		TextAsset file = AssetBundleManager.instance.LoadMstDataResource("skillData.txt");
		// A missing asset also leaves an empty dictionary rather than failing.
		if( file == null ) return;
		StringReader reader = new StringReader( file.text );
		string line;
		while((line = reader.ReadLine()) != null) {
			// An empty line ends reading, so any rows after a blank line are ignored.
			if(line.Length == 0) break;
			string[] values = line.Split( ',' );
			Data data = CreateData( values );
			// Dictionary.Add throws on a duplicate id, which stops loading at that row.
			dic.Add( data.id, data );
		}
		reader.Close();
	}

	/// <summary>
	/// 保存データがあるかを見に行く
	/// </summary>
	public bool LoadStorageData () {
		// Any failure inside (missing key, bad cast, unparsable number, duplicate id) is logged
		// and returns false; by then the dictionary may already be cleared or only partly filled.
		try {
			string storageData = MasterDataFileName.loadMasterDataFile(MasterDataFileName.MASTER_SKILL);
			// No saved file returns false before the current records are touched.
			if (storageData == null) return false;
			// Each value of the result is one row given as a field-name dictionary; the outer key
			// is not used, the id comes from the row's "id" field.
			Dictionary<string,object> dictionary = ConvertDictionary.GetDict(storageData, false);
			// Clearing rather than merging means the stored data fully replaces whatever Load or
			// an earlier call put in.
			if (dic == null) {
				dic = new Dictionary<int, Data>();
			}
			else {
				dic.Clear();
			}
			foreach(KeyValuePair<string, object> pair in dictionary) {
				Dictionary<string,object> values = (Dictionary<string,object>)(pair.Value);
				Data data = new Data();
				data.id = int.Parse((string)values["id"]);
				data.name = (string)values["_name"];
				// "@" in description text stands for a line break, the same as in CreateData.
				data.info = ((string)values["_info"]).Replace("@", "\n");
				data.type  = int.Parse((string)values["_skillType"]);
				data.param = new List<int>();
				// Five parameters are read here whatever the skill type, unlike CreateData, which
				// reads a per-type count.
				data.param.Add(int.Parse((string)values["_arg_1"]));
				data.param.Add(int.Parse((string)values["_arg_2"]));
				data.param.Add(int.Parse((string)values["_arg_3"]));
				data.param.Add(int.Parse((string)values["_arg_4"]));
				data.param.Add(int.Parse((string)values["_arg_5"]));
				dic.Add( data.id, data );
			}
		}catch(System.Exception e) {
			Debug.Log("Error:"+GetType().FullName+":"+e);
			return false;
		}
		return true;
	}

	/// <summary>
	/// サーバからのデータ設定
	/// </summary>
	public void LoadServerData (Dictionary<string,object> values) {
		// Only saves the values to the master file; the in-memory records change when
		// LoadStorageData is called next.
		MasterDataFileName.saveMasterDataFile(MasterDataFileName.MASTER_SKILL, ConvertDictionary.GetLine(values));
	}
		
	/// <summary>
	/// データ作成
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="values">lines | line.</param>
	private Data CreateData( string[] values ) {
		// i walks the columns in fixed order: id, name, info, type, then the parameters.
		int i = 0;
		Data data = new Data();
		data.id = int.Parse( values[ i++ ] );
		data.name = values[i++];
		data.info = values[i++].Replace("@","\n");
		data.type = int.Parse( values[ i++ ] );
		data.param = new List<int>();
		// A type at or past the end of paramNumber gets an empty param list, and any further
		// columns in the row are ignored.
		if(SkillTypeDefine.paramNumber.Length <= data.type)return data;
		
		// Example: row "10,Slash,text,2,30,5" has type 2, paramNumber[2] is 2, so param becomes
		// [30, 5]; a row with fewer columns than the count needs throws IndexOutOfRangeException.
		for(int j = 0;j < SkillTypeDefine.paramNumber[data.type]; j+=1)
		{
			data.param.Add(int.Parse( values[ i++ ] ));
		}
		return data;
	}
	
	/// <summary>
	/// データの取得
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="id">Item.</param>
	public static Data Get( int id ) {
		// Example: after Get(5) succeeds, Get(999) with no such id logs an error and returns the
		// id 5 record again.
		if( Instance.dic.ContainsKey( id ) ) {
			Instance.beforData = Instance.dic[id];
		}
		else {
			Debug.Log("SkillMasterData Error:id="+ id + "がみつかりませんでした");
		}
		return Instance.beforData;
	}
	
	/// <summary>
	/// Gets the length.
	/// </summary>
	/// <value>The length.</value>
	public static int Length {
		// Reading this triggers the first load if nothing has touched Instance yet.
		get {return Instance.dic.Count;}
	}
	/// <summary>
	/// 変換した文字列を返す
	/// </summary>
	public static string conbertSkillInfo(string _baseInfo,List<int> _param){
		// Only the placeholders ① to ④ are handled; each is replaced by the matching parameter, in
		// every place it occurs, after conversion by Util.strConvNarrow.
		string returnStr = _baseInfo;

		//最大、4つ
		if(0 <= returnStr.IndexOf("①") && 1 <= _param.Count)
		{
			// A placeholder is left in the text when the list has too few parameters, e.g. "②"
			// stays when param has one element.
			returnStr = returnStr.Replace("①",Util.strConvNarrow(_param[0]));
		}

		// Second placeholder uses param[1]; checked after ① so the steps are independent of each
		// other.
		if(0 <= returnStr.IndexOf("②") && 2 <= _param.Count)
		{
			returnStr = returnStr.Replace("②",Util.strConvNarrow(_param[1]));
		}

		// Third placeholder uses param[2] and needs at least three parameters.
		if(0 <= returnStr.IndexOf("③") && 3 <= _param.Count)
		{
			returnStr = returnStr.Replace("③",Util.strConvNarrow(_param[2]));
		}

		// Fourth placeholder uses param[3]; a fifth parameter, present in stored data, is never
		// placed by this method.
		if(0 <= returnStr.IndexOf("④") && 4 <= _param.Count)
		{
			returnStr = returnStr.Replace("④",Util.strConvNarrow(_param[3]));
		}
		// Example: "Power+①" with param [10, 0] gives "Power+" followed by Util.strConvNarrow(10).
		return returnStr;
	}
}

/// <summary>
/// Skill type ids compared against Data.type and used as indexes into paramNumber; the fields are
/// static but not readonly, so they can be reassigned at runtime.
/// </summary>
public class SkillTypeDefine
{
	/// <summary>
	/// Type 0 has a paramNumber entry of 0, so its rows carry no parameter columns.
	/// </summary>
	public static int SKILL_TYPE_NON = 0;
	public static int SKILL_TYPE_OPEN_KEY = 1;
	/// <summary>
	/// paramNumber[2] is 2, so rows of this type carry two parameter columns.
	/// </summary>
	public static int SKILL_TYPE_SP = 2;
	/// <summary>
	/// paramNumber[3] is 1, so rows of this type carry one parameter column.
	/// </summary>
	public static int SKILL_TYPE_SELF_UP_HP = 3;
	public static int SKILL_TYPE_SELF_UP_POWER = 4;
	public static int SKILL_TYPE_SELF_UP_MAGIC = 5;
	public static int SKILL_TYPE_SELF_UP_TECHNIQUE = 6;
	public static int SKILL_TYPE_SELF_UP_SPEED = 7;
	public static int SKILL_TYPE_SELF_UP_LUCK = 8;
	public static int SKILL_TYPE_SELF_UP_DEFENSE = 9;
	public static int SKILL_TYPE_SELF_UP_MAGIC_DEFENSE = 10;
	public static int SKILL_TYPE_EQUIP_SELF_UP_POWER = 11;
	public static int SKILL_TYPE_EQUIP_SELF_UP_MAGIC = 12;
	public static int SKILL_TYPE_EQUIP_SELF_UP_ALL = 13;
	public static int SKILL_TYPE_AREA_ALLY_UP_POWER = 14;
	public static int SKILL_TYPE_AREA_ALLY_UP_MAGIC = 15;
	public static int SKILL_TYPE_AREA_ALLY_UP_TECHNIQUE = 16;
	public static int SKILL_TYPE_AREA_ALLY_UP_SPEED = 17;
	public static int SKILL_TYPE_AREA_ALLY_UP_LUCK = 18;
	public static int SKILL_TYPE_AREA_ALLY_UP_DEFENSE = 19;
	public static int SKILL_TYPE_AREA_ALLY_UP_MAGIC_DEFENSE = 20;
	public static int SKILL_TYPE_AREA_ALLY_UP_ALL = 21;
	public static int SKILL_TYPE_NON_ALLY_UP_ALL = 22;
	public static int SKILL_TYPE_AREA_ALLY_MAN_UP_POWER = 23;
	public static int SKILL_TYPE_AREA_ALLY_WOMAN_UP_POWER = 24;
	public static int SKILL_TYPE_AREA_ALLY_MAN_UP_MAGIC = 25;
	public static int SKILL_TYPE_AREA_ALLY_WOMAN_UP_MAGIC = 26;
	public static int SKILL_TYPE_HP_OVER_SELF_UP_POWER = 27;
	public static int SKILL_TYPE_HP_OVER_SELF_UP_MAGIC = 28;
	public static int SKILL_TYPE_HP_OVER_SELF_UP_POWER_MAGIC = 29;
	public static int SKILL_TYPE_HP_OVER_SELF_UP_DEFENSE = 30;
	public static int SKILL_TYPE_HP_OVER_SELF_UP_MAGIC_DEFENSE = 31;
	public static int SKILL_TYPE_HP_OVER_SELF_UP_DEFENCE_2 = 32;
	public static int SKILL_TYPE_HP_UNDER_SELE_UP_POWER = 33;
	public static int SKILL_TYPE_HP_UNDER_SELE_UP_MAGIC = 34;
	public static int SKILL_TYPE_HP_UNDER_SELE_UP_POWER_MAGIC = 35;
	public static int SKILL_TYPE_HP_UNDER_SELE_UP_DEFENSE = 36;
	public static int SKILL_TYPE_HP_UNDER_SELE_UP_MAGIC_DEFENSE = 37;
	public static int SKILL_TYPE_HP_UNDER_SELE_UP_DEFENSE_2 = 38;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_POWER = 39;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_MAGIC = 40;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_TECHNIQUE = 41;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_SPEED = 42;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_LCUK = 43;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_DEFENSE = 44;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_MAGIC_DEFENSE = 45;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_ATTACK = 46;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_HIT = 47;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_AVOID = 48;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_ALL = 49;
	public static int SKILL_TYPE_SELF_UP_HIT = 50;
	public static int SKILL_TYPE_SELF_UP_AVOID = 51;
	public static int SKILL_TYPE_SELF_UP_CRITICAL = 52;
	public static int SKILL_TYPE_SELF_UP_CRITICAL_AVOID = 53;
	public static int SKILL_TYPE_SELF_DOWN_HIT_UP_CRITICAL = 54;
	public static int SKILL_TYPE_SELF_UP_HIT_AVOID = 55;
	public static int SKILL_TYPE_INDOOR_SELF_UP_HIT_AVOID = 56;
	public static int SKILL_TYPE_HP_UNDER_SELF_FIRST_ATTACK = 57;
	public static int SKILL_TYPE_RANDOM_LUCK_NON_COST_ATTACK = 58;
	public static int SKILL_TYPE_COUNTER_SELF_UP_HIT_AVOID = 59;
	public static int SKILL_TYPE_ATTACK_SELF_UP_HIT_AVOID = 60;
	public static int SKILL_TYPE_AREA_NON_ALLY_SELF_UP_CRITICAL = 61;
	public static int SKILL_TYPE_SELF_UP_HEAL = 62;
	public static int SKILL_TYPE_AREA_ALLY_MAN_UP_AVOID_2 = 63;
	public static int SKILL_TYPE_AREA_ALLY_WOMAN_UP_AVOID_2 = 64;
	public static int SKILL_TYPE_AREA_ALLY_UP_AVOID_2 = 65;
	public static int SKILL_TYPE_AREA_NON_ALLY_SELF_UP_HIT_AVOID = 66;
	public static int SKILL_TYPE_TURN_ODD_SELF_UP_HIT_AVOID = 67;
	public static int SKILL_TYPE_TURN_EVEN_SELF_UP_HIT_AVOID = 68;
	public static int SKILL_TYPE_RANDOM_TECHNIQUE_UP_DAMAGE = 69;
	public static int SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE_POWER = 70;
	public static int SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DEFENSE = 71;
	public static int SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE_MAGIC = 72;
	public static int SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE = 73;
	public static int SKILL_TYPE_HP_UNDER_SELE_UP_CRITICAL = 74;
	public static int SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL = 75;
	public static int SKILL_TYPE_EQUIP_ENEMY_SELF_UP_HIT_AVOID = 76;
	public static int SKILL_TYPE_RANDOM_TECHNIQUE_PERFECT_KILL = 77;
	public static int SKILL_TYPE_RANDOM_TECHNIQUE_HP_DECREASE_ADD_DAMAGE = 78;
	public static int SKILL_TYPE_EVERY_TURN_SELF_UP_HIT_AVOID = 79;
	public static int SKILL_TYPE_ATTACK_ENEMY_DEAD_HEAL = 80;
	public static int SKILL_TYPE_ATTACK_ENEMY_DEAL_REACTION = 81;
	public static int SKILL_TYPE_BATTLE_START_SELF_UP_HIT_AVOID = 82;
	public static int SKILL_TYPE_COUNTER_FIRST_ATTACK = 83;
	public static int SKILL_TYPE_ATTACK_CERTAINLY_HIT = 84;
	public static int SKILL_TYPE_ATTACK_SELF_UP_ATTACK = 85;
	public static int SKILL_TYPE_TURN_SELF_UP_HIT_AVOID = 86;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_AVOID_2 = 87;
	public static int SKILL_TYPE_AREA_ENEMY_MAN_DOWN_AVOID = 88;
	public static int SKILL_TYPE_AREA_ENEMY_WOMAN_DOWN_AVOID = 89;
	public static int SKILL_TYPE_SELF_UP_MOVE = 90;
	public static int SKILL_TYPE_AREA_ALLY_UP_MOVE = 91;
	public static int SKILL_TYPE_AREA_ENEMY_DOWN_MOVE = 92;
	public static int SKILL_TYPE_FREE_MOVE_1 = 93;
	public static int SKILL_TYPE_ATTACK_GET_ITME = 94;
	public static int SKILL_TYPE_ATTACK_UP_ITEM_DROP = 95;
	public static int SKILL_TYPE_UP_EXP = 96;
	public static int SKILL_TYPE_AREA_ALLY_UP_EXP = 97;
	public static int SKILL_TYPE_AREA_NON_ALLY_SELF_HEAL = 98;
	public static int SKILL_TYPE_SELF_HEAL = 99;
	public static int SKILL_TYPE_AREA_ALLY_HEAL = 100;
	public static int SKILL_TYPE_SELF_NOT_SP = 101;
	public static int SKILL_TYPE_SELF_NOT_SP_2 = 102;
	public static int SKILL_TYPE_AREA_ALLY_NOT_SP = 103;
	public static int SKILL_TYPE_DOWN_MOVE_UP_DEFENSE = 104;
	public static int SKILL_TYPE_DOWN_MOVE_UP_MAGIC_DEFENSE = 105;
	public static int SKILL_TYPE_DOWN_MOVE_UP_POWER = 106;
	public static int SKILL_TYPE_DOWN_MOVE_UP_MAGIC = 107;
	public static int SKILL_TYPE_DOWN_MOVE = 108;
	public static int SKILL_TYPE_USE_HEAL = 109;
	public static int SKILL_TYPE_TURN_DAMAGE = 110;
	public static int SKILL_TYPE_ATTACK_TARGET_SELF = 111;
	public static int SKILL_TYPE_PREVENT_DOUBLE_ATTACK = 112;
	public static int SKILL_TYPE_DOUBLE_ATTACK = 113;
	public static int SKILL_TYPE_PROTECT_RANDOM = 114;
	public static int SKILL_TYPE_PROTECT_KILL = 115;
	public static int SKILL_TYPE_PROTECT_ABNORMAL = 116;
	public static int SKILL_TYPE_AREA_PERFECT_AVOID = 117;
	public static int SKILL_TYPE_AREA_CUT_DAMAGE_POWER = 118;
	public static int SKILL_TYPE_AREA_CUT_DAMAGE_MAGIC = 119;
	public static int SKILL_TYPE_AREA_CUT_DAMAGE = 120;
	public static int SKILL_TYPE_ABNORMAL_POISON = 121;
	public static int SKILL_TYPE_ABNORMAL_STAN = 122;
	public static int SKILL_TYPE_ABNORMAL_DARK = 123;
	public static int SKILL_TYPE_SELF_DAMAGE_POWER = 124;
	public static int SKILL_TYPE_SELF_DAMAGE_MAGIC = 125;
	public static int SKILL_TYPE_SELF_DAMAGE = 126;
	public static int SKILL_TYPE_PERFECT_AVOID_ATTACK = 127;
	public static int SKILL_TYPE_PERFECT_AVOID_MAGIC = 128;
	public static int SKILL_TYPE_ATTACK_UP = 129;
	public static int SKILL_TYPE_RANDOM_ATTACK_UP = 130;
	public static int SKILL_TYPE_CHANGE_TYPE_PHYSICS = 131;
	public static int SKILL_TYPE_CHANGE_TYPE_MAGIC = 132;
	public static int SKILL_TYPE_AREA_ALLY_MAN_DOWN_HIT = 133;
	public static int SKILL_TYPE_AREA_ALLY_WOMAN_DOWN_HIT = 134;
	public static int SKILL_TYPE_AREA_ALLY_MAN_DOWN_ATTACK = 135;
	public static int SKILL_TYPE_AREA_ALLY_WOMAN_DOWN_ATTACK = 136;
	public static int SKILL_TYPE_ALLY_MAN_UP_HEAL = 137;
	public static int SKILL_TYPE_ALLY_WOMAN_UP_HEAL = 138;
	public static int SKILL_TYPE_TERRAIN_SELF_UP = 139;
	public static int SKILL_TYPE_REFLECTION_DAMAGE_ATTACK = 140;
	public static int SKILL_TYPE_REFLECTION_DAMAGE_MAGIC = 141;
	public static int SKILL_TYPE_REFLECTION_DAMAGE_SHORT_RANGE = 142;
	public static int SKILL_TYPE_REFLECTION_DAMAGE_LONG_RANGE = 143;
	public static int SKILL_TYPE_REFLECTION_DAMAGE = 144;
	public static int SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_ATTACK = 145;
	public static int SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_MAGIC = 146;
	public static int SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_SHORT_RANGE = 147;
	public static int SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_LONG_RANGE = 148;
	public static int SKILL_TYPE_RANDOM_REFLECTION_DAMAGE = 149;
	public static int SKILL_TYPE_GET_MONEY_UP = 150;
	public static int SKILL_TYPE_AT_ATTRIBUTE_SELF_PARAM_UP = 151;
	public static int SKILL_TYPE_RANDOM_AT_ATTRIBUTE_SELF_PARAM_UP = 152;
	public static int SKILL_TYPE_DF_ATTRIBUTE_SELF_DAMAGE_POWER = 153;
	public static int SKILL_TYPE_DF_ATTRIBUTE_SELF_DAMAGE_MAGIC = 154;
	public static int SKILL_TYPE_DF_ATTRIBUTE_SELF_DAMAGE = 155;
	public static int SKILL_TYPE_RANDOM_DF_ATTRIBUTE_SELF_DAMAGE_POWER = 156;
	public static int SKILL_TYPE_RANDOM_DF_ATTRIBUTE_SELF_DAMAGE_MAGIC = 157;
	public static int SKILL_TYPE_RANDOM_DF_ATTRIBUTE_SELF_DAMAGE = 158;
	public static int SKILL_TYPE_RANDOM_DOUBLE_ATTACK = 159;
	public static int SKILL_TYPE_RANDOM_SP = 160;
	public static int SKILL_TYPE_RANDOM_ALLY_UP_HEAL = 161;
	public static int SKILL_TYPE_BATTLE_RANGE_PARAM_UP = 162;
	public static int SKILL_TYPE_AREA_CLASS_UP_AVOID = 163;
	public static int SKILL_TYPE_AREA_CLASS_UP_ATTACK = 164;
	public static int SKILL_TYPE_AREA_CLASS_CUT_DAMAGE_POWER = 165;
	public static int SKILL_TYPE_AREA_CLASS_CUT_DAMAGE_MAGIC = 166;
	public static int SKILL_TYPE_AREA_CLASS_CUT_DAMAGE = 167;
	public static int SKILL_TYPE_ABNORMAL_REGISTANCE = 168;
	public static int SKILL_TYPE_TERRAIN_CUT_DAMAGE = 169;
	public static int SKILL_TYPE_EXTENSION_SKILL = 170;
	public static int SKILL_TYPE_AREA_ENEMY_UNAVAILABLE = 171;
	public static int SKILL_TYPE_FREE_MOVE_2 = 172;
	public static int SKILL_TYPE_CHANGE_MOVE_TYPE = 173;
	public static int SKILL_TYPE_ADD_DURABILITY_MAX = 174;
	public static int SKILL_TYPE_TARGET_UP_HEAL = 175;
	public static int SKILL_TYPE_EQUIP_ALLY_SELF_UP_ATTACK_HIT = 176;
	public static int SKILL_TYPE_TURN_RESURRECTION = 177;
	public static int SKILL_TYPE_HP_OVER_SELE_UP_CRITICAL = 178;
	public static int SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN = 179;
	public static int SKILL_TYPE_RANDOM_PARAM_DIFFERENCE_ADD_DAMAGE = 180;
	public static int SKILL_TYPE_NOT_MOVE_PARAM_UP = 181;
	public static int SKILL_TYPE_THERE_UNIT_SELF_PARAM_UP = 182;
	public static int SKILL_TYPE_THERE_UNIT_ALLY_PARAM_UP = 183;
	public static int SKILL_TYPE_TARGET_TYPE_PARAM_HIT_UP = 184;
	public static int SKILL_TYPE_HP_OVER_SELF_UP_PARAM = 185;
	public static int SKILL_TYPE_HP_UNDER_SELF_UP_PARAM = 186;

	/// <summary>
	/// Number of parameter columns per skill type, indexed by the type id; CreateData reads this
	/// many integers after the type column, so any change here must match the text asset's row
	/// layout.
	/// </summary>
	public static int[] paramNumber = new int[] {
	0,0,2,1,1,1,1,1,1,1,1,2,2,1,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,
	2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,1,1,1,1,2,1,1,1,1,1,1,2,1,2	,2,2,2,1,1,2,
	2,2,2,2,2,2,2,1,2,2,1,1,2,0,0,1,2,2,2,2,1,2,2,0,3,2,1,2,2,1,2,1,2,1,2,
	2,2,2,1,1,1,1,0,0,0,0,1,1,2,2,2,3,3,	4,1,1,1,0,0,1,2,0,0,2,2,2,2,1,1,3,1,1,
	1,1,1,2,2,2,2,2,1,3,3,2,2,2,3,3,3,1,3,2,4,3,3,3,3,3,2,2,5,1,2,1,1,1,3,2,2,4,3,2,4,4,2,3,3,
    };
}
