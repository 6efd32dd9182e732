/*
 * Runs one server request per ConnectObject. createObject attaches the component, the caller fills
 * dicSendParam and any static inputs, and the Start coroutine posts getParamData() to serverUrl
 * plus the connect id. It then unpacks the reply with BoxingPacker and writes it into
 * UserLegionData, GlobalData and the ad and general-param tables. Callers poll checkFinish,
 * getConnectResult and getResultState for the outcome, and the object destroys itself when done.
 * Static fields carry request inputs and one reply value, so every instance reads and writes the
 * same copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サーバー通信本体:getParamData() の内容を通信IDごとのURLへ送り、応答を各データに反映する
/// </summary>
public partial class ConnectObject : MonoBehaviour {

	#region 通信ID
	/// <summary>
	/// Each id is appended in decimal to serverUrl in Start, so the value itself picks the
	/// endpoint; changing a value changes which URL is called.
	/// </summary>
	public const int CONNECT_ID_GET_MASTER_DATE = 1;
	public const int CONNECT_ID_GET_MASTER = 2;
	public const int CONNECT_ID_EXEC_SAVE = 3;
	public const int CONNECT_ID_EXEC_LOG_GET = 4;
	public const int CONNECT_ID_EXEC_STAGE_CLEAR = 5;
	public const int CONNECT_ID_EXEC_ITEM_USE_GOLD = 6;
	public const int CONNECT_ID_EXEC_STAMINA_USE_SETTING = 7;
	public const int CONNECT_ID_EXEC_LOG_RETAKE = 8;
	public const int CONNECT_ID_GET_FRIEND_REQUEST = 9;
	public const int CONNECT_ID_GET_FRIEND_BACKUP = 10;
	// 11 : 承認 12 : 棄却 13 : キャンセル 14 : 課金アクション 15
	public const int CONNECT_ID_DEBUG_QUEST_OPEN = 16;
	public const int CONNECT_ID_DEBUG_ALL_DELETE = 17;
	public const int CONNECT_ID_DEBUG_RANKUP = 18;
	public const int CONNECT_ID_DEBUG_ADD_MONEY = 19;
	public const int CONNECT_ID_DEBUG_MAIN_QUEST_MOVE = 20;
	public const int CONNECT_ID_DEBUG_UNIT_DELETE = 21;
	public const int CONNECT_ID_DEBUG_SUB_QUEST_MOVE = 22;
	public const int CONNECT_ID_GET_USER_LIST = 23;
	public const int CONNECT_ID_CHECK_NAME = 24;
	public const int CONNECT_ID_GET_FRIEND_LIST = 25;
	public const int CONNECT_ID_GET_FRIEND_REQUEST_LIST = 26;
	public const int CONNECT_ID_GET_FRIEND_APPROVAL_LIST = 27;
	public const int CONNECT_ID_EXEC_FRIEND_REQUEST_POST = 28;
	public const int CONNECT_ID_EXEC_FRIEND_REQUEST_CANCEL = 29;
	public const int CONNECT_ID_EXEC_FRIEND_REQUEST_NG = 30;
	public const int CONNECT_ID_EXEC_FRIEND_REQUEST_OK = 31;
	public const int CONNECT_ID_EXEC_FRIEND_CANCEL = 32;
	public const int CONNECT_ID_GET_STATUS_TARGET = 33;
	public const int CONNECT_ID_GET_RANKING = 34;
	public const int CONNECT_ID_EXEC_HUNT = 35;
	public const int CONNECT_ID_EXEC_CHANGE_ITEM = 36;
	public const int CONNECT_ID_EXEC_MIX = 37;
	public const int CONNECT_ID_EXEC_WEAPON_REAPIR = 38;
	public const int CONNECT_ID_EXEC_SHOP_BUY = 39;
	public const int CONNECT_ID_EXEC_PERSUADE = 40;
	public const int CONNECT_ID_EXEC_SHOP_SELL = 41;
	public const int CONNECT_ID_EXEC_WEAPON_STRENGTH = 42;
	public const int CONNECT_ID_EXEC_CHANGE_CLASS = 43;
	public const int CONNECT_ID_EXEC_EVOLUTION = 44;
	public const int CONNECT_ID_EXEC_DELIVERY = 45;
	public const int CONEECT_ID_EXEC_SAVE_GENERAL = 46;
	public const int CONEECT_ID_GET_INHERIT = 47;
	public const int CONEECT_ID_EXEC_INHERIT = 48;
	public const int CONNECT_ID_GET_PURCHASE = 49;
	public const int CONNECT_ID_EXEC_PURCHASE = 50;
	public const int CONNECT_ID_EXEC_EVENT_INFO_READ = 51;
	public const int CONNECT_ID_EXEC_REVIEW = 52;
	public const int CONNECT_ID_EXEC_INHERIT_NEXT = 53;
	public const int CONNECT_ID_EXEC_CODE_INPUT = 54;
	public const int CONNECT_ID_GET_USER_CHECK = 55;
	public const int CONNECT_ID_GET_COLLECTION = 56;
	public const int CONNECT_ID_EXEC_ERROR_REPORT = 57;
	public const int CONNECT_ID_GET_MASTER_01 = 58;
	public const int CONNECT_ID_GET_MASTER_02 = 59;
	public const int CONNECT_ID_EXEC_AD_MOVIE_CHECK = 63;
	public const int CONNECT_ID_EXEC_AD_MOVIE_START = 64;
	public const int CONNECT_ID_EXEC_AD_MOVIE_END = 65;
	#endregion

	#region 送信キー
	/// <summary>
	/// The string values, not the constant names, are what gets sent: renaming a constant leaves
	/// the request unchanged, while changing its string does not.
	/// </summary>
	public const string CONNECT_KEY_USER = "user";
	public const string CONNECT_KEY_USER_TERM_ID = "term_id";
	public const string CONNECT_KEY_USER_VER_USER = "ver_user";
	public const string CONNECT_KEY_USER_OS = "os";
	public const string CONNECT_KEY_USER_VER_APP = "ver_app";
	public const string CONNECT_KEY_GENERAL_PARAM_GET = "general_param_get";
	public const string CONNECT_KEY_QUEST_RESULT = "quest_result";
	public const string CONNECT_KEY_QUEST_CLEAR_TURN = "clear_turn";
	public const string CONNECT_KEY_QUEST_RECORD_1 = "record_1";
	public const string CONNECT_KEY_QUEST_RECORD_2 = "record_2";
	public const string CONNECT_KEY_QUEST_RECORD_3 = "record_3";
	public const string CONNECT_KEY_USED_COIN = "used_coin";
	public const string CONNECT_KEY_ITEM_USE_TURN_NUM = "turn_num";
	public const string CONNECT_KEY_ITEM_USE_DEAD_UNIT_ID = "dead_unit_id";
	public const string CONNECT_KEY_MESSAGE_TYPE = "message_type";
	public const string CONNECT_KEY_MESSAGE_ID = "message_id";
	public const string CONNECT_KEY_EXEC_DEBUG_TOOL_VALUES = "values";
	public const string CONNECT_KEY_GET_CHECK_NAME_TYPE = "check_type";
	public const string CONNECT_KEY_GET_CHECK_NAME_STRING = "check_string";
	public const string CONNECT_KEY_OTHER_GET_UNIT_FLAG = "get_unit_flg";
	public const string CONNECT_KEY_GET_RANKING_PARAM_RANKING_ID = "ranking_id";
	public const string CONNECT_KEY_HUNT_PARAM_CHARM = "charm";
	public const string CONNECT_KEY_HUNT_PARAM_FIRST_EXEC_FLG = "first_exec_flg";
	public const string CONNECT_KEY_HUNT_PARAM_TICKET_EXEC_FLG = "ticket_exec_flg";
	public const string CONNECT_KEY_CHANGE_ITEM_PARAM_CHANGE_ID = "change_id";
	public const string CONNECT_KEY_MIX_PARAM_MIX_ID = "mix_id";
	public const string CONNECT_KEY_MIX_PARAM_GET_WEAPON_ID = "get_weapon_id";
	public const string CONNECT_KEY_MIX_PARAM_MAT_1_TYPE = "mat_1_type";
	public const string CONNECT_KEY_MIX_PARAM_MAT_1_ID = "mat_1_id";
	public const string CONNECT_KEY_MIX_PARAM_MAT_1_NUM = "mat_1_num";
	public const string CONNECT_KEY_MIX_PARAM_MAT_2_TYPE = "mat_2_type";
	public const string CONNECT_KEY_MIX_PARAM_MAT_2_ID = "mat_2_id";
	public const string CONNECT_KEY_MIX_PARAM_MAT_2_NUM = "mat_2_num";
	public const string CONNECT_KEY_MIX_PARAM_MAT_3_TYPE = "mat_3_type";
	public const string CONNECT_KEY_MIX_PARAM_MAT_3_ID = "mat_3_id";
	public const string CONNECT_KEY_MIX_PARAM_MAT_3_NUM = "mat_3_num";
	public const string CONNECT_KEY_MIX_PARAM_MAT_4_TYPE = "mat_4_type";
	public const string CONNECT_KEY_MIX_PARAM_MAT_4_ID = "mat_4_id";
	public const string CONNECT_KEY_MIX_PARAM_MAT_4_NUM = "mat_4_num";
	public const string CONNECT_KEY_MIX_PARAM_MAT_5_TYPE = "mat_5_type";
	public const string CONNECT_KEY_MIX_PARAM_MAT_5_ID = "mat_5_id";
	public const string CONNECT_KEY_MIX_PARAM_MAT_5_NUM = "mat_5_num";
	public const string CONNECT_KEY_PERSUADE_PARAM_TARGET_UNIT_ID = "target_unit_id";
	public const string CONNECT_KEY_PERSUADE_PARAM_PRICE_ID = "price_id";
	public const string CONNECT_KEY_WEAPON_REPAIR_PARAM_REPAIR_LIST = "repair_list";
	public const string CONNECT_KEY_STRENGTH_PARAM_MATERIAL = "material_id";
	public const string CONNECT_KEY_STRENGTH_PARAM_ADD_SKILL = "add_skill";
	public const string CONNECT_KEY_SHOP_BUY_PARAM_BUY_ITEM_LIST = "buy_item_list";
	public const string CONNECT_KEY_SHOP_SELL_PARAM_SELL_ITEM_LIST = "sell_item_list";
	public const string CONNECT_KEY_CHANGE_CLASS_PARAM_BEFORE_CLASS_ID = "before_class_id";
	public const string CONNECT_KEY_CHANGE_CLASS_PARAM_AFTER_CLASS_ID = "after_class_id";
	public const string CONNECT_KEY_REVOLUTION_PARAM_BEFORE_UNIT_ID = "before_unit_id";
	public const string CONNECT_KEY_REVOLUTION_PARAM_AFTER_UNIT_ID = "after_unit_id";
	public const string CONNECT_KEY_EXEC_DELIVERY_ID = "delivery_id";
	public const string CONNECT_KEY_EXEC_INHERIT_PARAM_USERNAME = "user_name";
	public const string CONNECT_KEY_EXEC_PURCHASE_PARAM_RECEIPT = "receipt";
	public const string CONNECT_KEY_EVENT_INFO_ARRAY = "event_info";
	public const string CONNECT_KEY_REVIEW_ID = "review_id";
	public const string CONNECT_KEY_REVIEW_STATUS = "review_status";
	public const string CONNECT_KEY_REVIEW_TYPE = "review_type";
	public const string CONNECT_KEY_REVIEW_VALUE = "review_value";
	public const string CONNECT_KEY_EXEC_CODE_INPUT_CODE = "code";
	public const string CONNECT_KEY_EXEC_AD_MOVIE_END_ADMOVIE_RESULT_STATUS = "result_status";
	/// <summary>
	/// This key, the log-get note key and the log-delete note key all share the string "note".
	/// </summary>
	public const string CONNECT_KEY_EXEC_ERROR_REPORT_NOTE = "note";
	public const string CONNECT_KEY_EXEC_LOG_GET_ITEM_DATE = "get_date";
	public const string CONNECT_KEY_EXEC_LOG_GET_ITEM_NOTE = "note";
	public const string CONNECT_KEY_EXEC_LOG_DEL_ITEM = "del_item";
	public const string CONNECT_KEY_EXEC_LOG_DEL_ITEM_DEL_TYEP = "del_type";
	public const string CONNECT_KEY_EXEC_LOG_DEL_ITEM_DATE = "del_date";
	public const string CONNECT_KEY_EXEC_LOG_DEL_ITEM_NOTE = "note";
	public const string CONNECT_KEY_GAME_EXP = "exp";
	public const string CONNECT_KEY_GAME_BOX_UNIT = "box_unit";
	public const string CONNECT_KEY_GAME_EXT_FRIEND = "ext_friend";
	public const string CONNECT_KEY_GAME_UNIT_INDEX_COUNTER = "unit_index_counter";
	public const string CONNECT_KEY_GAME_UNIT_CHARA_NUM = "unit_chara_num";
	public const string CONNECT_KEY_GAME_TICKET = "ticket";
	public const string CONNECT_KEY_BOX_GIFT = "box_gift";
	public const string CONNECT_KEY_BOX_GIFT_COUNT = "count";
	public const string CONNECT_KEY_BOX_GIFT_FLAG = "flag";
	public const string CONNECT_KEY_UNIT_DATA_STATE = "_state";
	public const string CONNECT_KEY_UNIT_DATA_RECOVERY_TIME = "_recoveryTime";
	public const string CONNECT_KEY_UNIT_DATA_UNIT_ID = "_unitId";
	public const string CONNECT_KEY_UNIT_DATA_CLASS_ID = "_classId";
	public const string CONNECT_KEY_UNIT_DATA_EXP = "_exp";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_HP_MAX = "_hpMax";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_POWER = "_power";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_MAGIC = "_magic";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_TECHNIQUE = "_technique";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_SPEED = "_speed";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_LUCK = "_luck";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_CHARM = "_charm";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_DEFENSE = "_defense";
	public const string CONNECT_KEY_UNIT_DATA_PARAM_MAGIC_DEFENSE = "_magicDefense";
	public const string CONNECT_KEY_UNIT_DATA_EQUIP_ITEM_INDEX = "_equipItemIndex";
	public const string CONNECT_KEY_UNIT_SKILL_LEARNING_ID_1 = "_skill_1";
	public const string CONNECT_KEY_UNIT_SKILL_LEARNING_ID_2 = "_skill_2";
	public const string CONNECT_KEY_UNIT_SKILL_LEARNING_ID_3 = "_skill_3";
	public const string CONNECT_KEY_UNIT_SKILL_LEARNING_ID_4 = "_skill_4";
	public const string CONNECT_KEY_UNIT_SKILL_LEARNING_ID_5 = "_skill_5";
	public const string CONNECT_KEY_UNIT_SKILL_LEARNING_ID_6 = "_skill_6";
	public const string CONNECT_KEY_UNIT_GENERAL_PARAMETER = "_generalParam";
	public const string CONNECT_KEY_UNIT_LOG_WIN = "_logWin";
	public const string CONNECT_KEY_UNIT_LOG_LOSE = "_logLose";
	public const string CONNECT_KEY_UNIT_ITEM_ADD_SKILL = "_addSkill";
	#endregion

	// 接続先( 環境変数 GAME_SERVER_URL、無ければ設定ファイル Resources/ServerSetting )
	public static string serverUrl = System.Environment.GetEnvironmentVariable( "GAME_SERVER_URL" ) ?? ( (TextAsset)Resources.Load( "ServerSetting" ) ).text.Trim();

	#region 通信前に呼び出し側が設定する値
	/// <summary>
	/// These statics live outside any instance, so a value set for one request stays set for later
	/// ones until overwritten.
	/// </summary>
	public static bool getGeneralParamFlg;
	public static int record_1;
	public static int record_2;
	public static int record_3;
	public static int exec_gold_value;
	public static int exec_item_use_item;
	public static int exec_item_use_turn_num;
	public static int exec_item_use_dead_unit_id;
	public static int exec_stamina_action;
	public static int exec_stamina_value;
	public static int exec_persuade_target_unit_id;
	public static int exec_persuade_price_id;
	public static int exec_charge_action;
	public static int exec_charge_value;
	public static int exec_debug_select_story;
	public static int exec_debug_select_substory;
	public static string exec_check_word_name;
	public static string exec_code_input_code;
	public static string get_message_id;
	public static string targetUserId;
	// 広告動画開始の応答
	public static string exec_admovie_token_id;
	#endregion

	public int connectId;
	public Dictionary<string, object> dicSendParam;
	private bool getItemPostFlag;
	private bool finishFlag;
	/// <summary>
	/// This is -1 while running. Start sets 0 on success, 1 when the transfer reports an error, and
	/// 2 when unpacking or applying the reply throws.
	/// </summary>
	private int connectResult = -1;	// 0 : 通信成功
	/// <summary>
	/// Read from the reply's "state" entry, it is 0 when absent and stays 0 after a failed
	/// transfer.
	/// </summary>
	private int resultState;		// サーバーの処理結果 1 : 成功

	/// <summary>
	/// 通信開始、dicSendParam は次のフレームまでに設定する
	/// </summary>
	public static ConnectObject createObject( GameObject _parent, int _connectId, MonoBehaviour _fade, MonoBehaviour _loading, bool _backgroundFlag ) {
		GameObject obj = new GameObject( "ConnectObject" );
		obj.transform.SetParent( _parent.transform );
		ConnectObject connectObject = obj.AddComponent<ConnectObject>();
		connectObject.connectId = _connectId;
		return connectObject;
	}

	private IEnumerator Start() {
		// The URL is serverUrl followed by the decimal id, so CONNECT_ID_EXEC_STAGE_CLEAR appends
		// "5". Yield return on the WWW suspends the coroutine until the transfer ends.
		WWW www = new WWW( serverUrl + connectId, getParamData() );
		yield return www;
		// A null or empty error string counts as a completed transfer.
		if( string.IsNullOrEmpty( www.error ) ) {
			try {
				// The cast requires the reply's top level to be a map; any other shape, or a throw
				// inside setResultData, lands in the catch with result 2. connectResult becomes 0
				// only after setResultData returns, but fields assigned before a throw stay
				// changed.
				setResultData( (Dictionary<object, object>)new MyMsgPack.BoxingPacker().Unpack( www.bytes ) );
				connectResult = 0;
			} catch( System.Exception e ) {
				Debug.Log( "ConnectObject Error:" + e );
				connectResult = 2;
			}
		} else {
			Debug.Log( "ConnectObject Error:" + www.error );
			connectResult = 1;
		}
		// finishFlag flips before Destroy, and Destroy takes effect at the end of the frame, so
		// the result fields are already stored when the finished state is visible.
		finishFlag = true;
		Destroy( gameObject );
	}

	/// <summary>
	/// These are meaningful only once checkFinish returns true.
	/// </summary>
	public bool checkFinish() { return finishFlag; }
	public int getConnectResult() { return connectResult; }
	public int getResultState() { return resultState; }

	/// <summary>
	/// Convert.ToInt32 accepts whatever numeric type the unpacker boxed, and a value outside int
	/// range throws, which Start reports as result 2. A missing key returns _default, so a reply
	/// without "gold" keeps user.money as it was.
	/// </summary>
	private static int getInt( Dictionary<object, object> _dic, string _key, int _default ) {
		return _dic.ContainsKey( _key ) ? System.Convert.ToInt32( _dic[_key] ) : _default;
	}

	private static List<UserLegionData.RewardData> getRewardList( Dictionary<object, object> _dic, string _key ) {
		// An absent key yields null rather than an empty list, which keeps "no rewards sent"
		// distinct from an empty array.
		if( !_dic.ContainsKey( _key ) ) return null;
		List<UserLegionData.RewardData> list = new List<UserLegionData.RewardData>();
		// The value must be an object[] of maps, and a missing type, id or number reads as 0.
		foreach( Dictionary<object, object> row in (object[])_dic[_key] ) {
			UserLegionData.RewardData data = new UserLegionData.RewardData();
			data.type = getInt( row, "type", 0 );
			data.id = getInt( row, "id", 0 );
			data.number = getInt( row, "number", 0 );
			list.Add( data );
		}
		return list;
	}

	/// <summary>
	/// 応答の反映
	/// </summary>
	private void setResultData( Dictionary<object, object> _result ) {
		// This defaults to 0, which is not the success value 1 checked at the end.
		resultState = getInt( _result, "state", 0 );
		// The same UserLegionData instance receives every field assigned below.
		UserLegionData user = UserLegionData.Get();
		// user_id and ver_user keep their old values when absent, but questStatus and
		// questStatusText are reset to 0 and null on every reply without them.
		if( _result.ContainsKey( "user_id" ) ) user.userId = (string)_result["user_id"];
		user.ver_user = getInt( _result, "ver_user", user.ver_user );
		user.questStatus = getInt( _result, "quest_status", 0 );
		user.questStatusText = _result.ContainsKey( "quest_status_text" ) ? (string)_result["quest_status_text"] : null;
		// Each game field falls back to its current value, so a partial game block updates only
		// the keys present.
		if( _result.ContainsKey( "game" ) ) {
			Dictionary<object, object> game = (Dictionary<object, object>)_result["game"];
			user.chargeMoney = getInt( game, "charge", user.chargeMoney );
			user.money = getInt( game, "gold", user.money );
			user.userLevel = getInt( game, "level", user.userLevel );
			user.userExp = getInt( game, "exp", user.userExp );
			user.oneActionAct.Value = getInt( game, "ap_act", user.oneActionAct.Value );
			user.oneActionRecoveryTime.Value = getInt( game, "ap_recovery_time", user.oneActionRecoveryTime.Value );
			// Current and maximum action power go to setActionPower together, each defaulting to
			// the value already held.
			user.setActionPower( getInt( game, "ap_now", user.actionPowerNow ), getInt( game, "ap_max", user.actionPowerMax.Value ) );
		}
		// The presence of level_up alone sets levelUpFlag to 1; nothing here sets it back, and
		// before and after read 0 when missing.
		if( _result.ContainsKey( "level_up" ) ) {
			Dictionary<object, object> levelUp = (Dictionary<object, object>)_result["level_up"];
			GlobalData.Get().levelUpFlag = 1;
			GlobalData.Get().levelUpBefor = getInt( levelUp, "before", 0 );
			GlobalData.Get().levelUpAfter = getInt( levelUp, "after", 0 );
		}
		// Reward lists are replaced only for stage-clear replies and become null when that reply
		// lacks them; other connect ids leave them untouched.
		if( connectId == CONNECT_ID_EXEC_STAGE_CLEAR ) {
			user.sectionRewardList = getRewardList( _result, "section_reward" );
			user.chapterRewardList = getRewardList( _result, "chapter_reward" );
		}
		// The value is stored in the static field, so it stays available to later requests after
		// this object is destroyed.
		if( _result.ContainsKey( "admovie_token_id" ) ) exec_admovie_token_id = (string)_result["admovie_token_id"];
		// The ad and general-param tables are reloaded only when their key is present.
		if( _result.ContainsKey( "admovie" ) ) AdMovieData.LoadServerData( (object[])_result["admovie"] );
		if( _result.ContainsKey( "admovie_reward" ) ) AdMovieRewardData.LoadServerData( (object[])_result["admovie_reward"] );
		if( _result.ContainsKey( "general_param" ) ) GeneralParamData.Get.SetServerData( (Dictionary<object, object>)_result["general_param"] );
		// 送ったログは受け付けられた
		if( resultState == 1 && getItemPostFlag ) user.logPostFinish();
	}
}
