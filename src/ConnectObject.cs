/*
 * Turns the current request (connectId plus the per-call fields and dicSendParam) into the
 * MessagePack bytes sent to the server. getParamData first builds a nested user block with the
 * terminal id, user id, data version, OS and app version, then adds the one-shot general-parameter
 * flag and GeneralParamData's fields at the top level, then the fields that connectId needs. Many
 * IDs also call setPostUnitData, which appends a snapshot of the player's state, gift box and
 * pending get/delete item logs read from UserLegionData. Building the body has side effects: it
 * clears getGeneralParamFlg, sets getItemPostFlag, and for log retake clears three GlobalData
 * clear flags, so it should run once per actual send.
 */
using UnityEngine;
using System.Collections.Generic;
using MyMsgPack;

public partial class ConnectObject : MonoBehaviour {

	/// <summary>
	/// サーバーに送るパラメータ生成
	/// </summary>
	/// <returns>サーバーに送るパラメータ</returns>
	private byte[] getParamData()
	{
		// 返す値
		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		// The child dictionary is nested under CONNECT_KEY_USER, so the server receives the common
		// identity fields as one sub-map, apart from the request-specific keys added later at the
		// top level.
		Dictionary<string, object> dicParamChild = new Dictionary<string, object>();

		// usero_term_id
		dicParamChild.Add( CONNECT_KEY_USER_TERM_ID, GlobalData.Get().uuid );

		// userID
		if( connectId != CONNECT_ID_GET_MASTER       && 
			connectId != CONNECT_ID_GET_USER_CHECK   && 
			connectId != CONNECT_ID_GET_MASTER_01    && 
			connectId != CONNECT_ID_GET_MASTER_02       ) {
			// The four master-data and user-check IDs omit user_id. Every other ID sends it,
			// including calls that change no user data.
			dicParamChild.Add( "user_id", UserLegionData.Get().userId );
		}

		// userDataVer
		dicParamChild.Add( CONNECT_KEY_USER_VER_USER, UserLegionData.Get().ver_user );

		// osInfo
		dicParamChild.Add( CONNECT_KEY_USER_OS, DefineData.osInfo );

		// バージョン情報( 継承成功時のみ現サーバーを指定するように変更 )
		if (connectId == CONNECT_ID_EXEC_INHERIT_NEXT) {
			// CONNECT_ID_EXEC_INHERIT_NEXT is the only ID that sends this fixed literal. Every
			// other request reports GlobalData's app_version.
			dicParamChild.Add (CONNECT_KEY_USER_VER_APP, "9.9.9");
		} else {
			dicParamChild.Add (CONNECT_KEY_USER_VER_APP, GlobalData.Get().app_version);
		}

		// パラメータをdicParamに登録
		dicParam.Add( CONNECT_KEY_USER, dicParamChild );

		// ジェネラルパラメータ
		if (getGeneralParamFlg == true) {
			// Clearing the flag here makes the request a one-shot: only the first request built
			// after the flag is set sends 1, and every later one sends 0 until other code sets the
			// flag again.
			getGeneralParamFlg = false;
			dicParam.Add (CONNECT_KEY_GENERAL_PARAM_GET, 1);
		} else {
			dicParam.Add (CONNECT_KEY_GENERAL_PARAM_GET, 0);
		}
		// Runs before the switch, so whatever GeneralParamData writes lands at the top level
		// beside the ID-specific keys. A later Add of the same key would throw ArgumentException.
		setGeneralParam(dicParam);

		// 各通信IDで必要なパラメータ生成
		switch( connectId ) {
			// マスターデータの最終更新日付データ
		case CONNECT_ID_GET_MASTER_DATE:
			// Sends only the common user block and general parameters.
			break;

		case CONNECT_ID_EXEC_LOG_GET:
			// The log fetch carries no fields of its own, only the state snapshot and item logs
			// added by setPostUnitData.
			setPostUnitData( dicParam );
			break;

		case CONNECT_ID_EXEC_LOG_RETAKE:
			setPostUnitData( dicParam );
			// The stored quest type is sent one higher. For example, a selectQuestTypeId of 0 goes
			// out as quest_type 1. target_user_id is always the string "1" here.
			dicParam.Add( "quest_type", GlobalData.Get().selectQuestTypeId + 1 );
			dicParam.Add( "quest_id", GlobalData.Get().selectStageId );
			dicParam.Add( "target_user_id", "1" );
			// チャプタークリアフラグ
			GlobalData.Get().chapter_clear_flag = 0;
			// セクタークリアフラグ
			GlobalData.Get().section_clear_flag = 0;
			// terminal情報を0にリセット
			GlobalData.Get().quest_select_section_clear_flag = 0;
			// Building this body resets the three GlobalData clear flags as a side effect, even if
			// the request is never sent or later fails.
			break;
			// マップクリアの結果送信
		case CONNECT_ID_EXEC_STAGE_CLEAR :
			// token_id and the three records are sent whatever selectStageClearFlag holds. For a
			// flag value other than 1–4, no result key is added at all. Only flags 1 and 4 attach
			// the setPostUnitData snapshot.
			dicParam.Add( "token_id", UserLegionData.Get().stageTokenId );
			if( GlobalData.Get().selectStageClearFlag == 1 ) { // クリア成功
				setPostUnitData( dicParam );

				// クリア成功フラグ
				dicParam.Add( CONNECT_KEY_QUEST_RESULT, "1" );	// 1 : 成功
				
				// クリアターン数
				dicParam.Add( CONNECT_KEY_QUEST_CLEAR_TURN, exec_item_use_turn_num );

			}
			else if( GlobalData.Get().selectStageClearFlag == 2 ) { // クリア失敗(リトライ)
				// クリア成功フラグ
				dicParam.Add( CONNECT_KEY_QUEST_RESULT, "2" );	// 2 : 失敗(リトライ)
			}
			else if( GlobalData.Get().selectStageClearFlag == 3 ) { // クリア失敗(退出)
				// クリア成功フラグ
				dicParam.Add( CONNECT_KEY_QUEST_RESULT, "3" );	// 3 : 失敗(退出)
			}
			else if( GlobalData.Get().selectStageClearFlag == 4 ) { // クリア失敗( リトライ禁止なし 調査で撤退 )
				// Flag 4 reports the same result "3" as flag 3. The only difference is that flag 4
				// also carries the state snapshot and item logs.
				setPostUnitData( dicParam );

				// クリア成功フラグ
				dicParam.Add( CONNECT_KEY_QUEST_RESULT, "3" );	// 3 : 失敗(退出)
			}

			// 記録1
			dicParam.Add( CONNECT_KEY_QUEST_RECORD_1, record_1 );
			// 記録2
			dicParam.Add( CONNECT_KEY_QUEST_RECORD_2, record_2 );
			// 記録3
			dicParam.Add( CONNECT_KEY_QUEST_RECORD_3, record_3 );
			// The records are added after the result branch, so they appear in every stage-clear
			// request, including retry and exit.
			break;

			// ゴールドの支払いによる、アイテムの使用
		case CONNECT_ID_EXEC_ITEM_USE_GOLD :
			// 使用したゴールドに金額
			dicParam.Add( CONNECT_KEY_USED_COIN, exec_gold_value );
			// 使用したアイテム
			dicParam.Add( "item", exec_item_use_item );
			// Gold-paid item use sends exec_item_use_turn_num, the same field the stage-clear
			// success path reports as its clear turn count.
			dicParam.Add( "token_id", UserLegionData.Get().stageTokenId );
			// アイテム使用ターン数
			dicParam.Add( CONNECT_KEY_ITEM_USE_TURN_NUM, exec_item_use_turn_num );
			// アイテム使用時の討死ユニットID
			dicParam.Add( CONNECT_KEY_ITEM_USE_DEAD_UNIT_ID, exec_item_use_dead_unit_id );
			// This path sends no state snapshot, so item logs pending in UserLegionData stay for a
			// later request.
			break;

			// 体力使用優先設定
		case CONNECT_ID_EXEC_STAMINA_USE_SETTING :
			// Shares token_id with stage clear and item use, so it relies on
			// UserLegionData.stageTokenId still holding the current stage's token.
			dicParam.Add( "token_id", UserLegionData.Get().stageTokenId );
			// アクション種別
			dicParam.Add( "action", exec_stamina_action );
			// アクションの値
			dicParam.Add( "value", exec_stamina_value );
			break;

			// フレンド申請関連
		case CONNECT_ID_GET_FRIEND_REQUEST :
			// 申請一覧
			dicParam.Add( CONNECT_KEY_MESSAGE_TYPE, "0" );
			// The message-request cases differ only in the CONNECT_KEY_MESSAGE_TYPE string ("0" to
			// "4"). Every case except this one also sends get_message_id.
			break;
		case CONNECT_ID_GET_FRIEND_BACKUP :
			// 相談一覧
			dicParam.Add( CONNECT_KEY_MESSAGE_TYPE, "1" );
			// applyID
			dicParam.Add( CONNECT_KEY_MESSAGE_ID, get_message_id );
			break;
		// Cases 11, 12 and 13 are bare numeric IDs. They build the same shape as the backup case,
		// with message types "2", "3" and "4".
		case 11 :
			// 承認
			dicParam.Add( CONNECT_KEY_MESSAGE_TYPE, "2" );
			// applyID
			dicParam.Add( CONNECT_KEY_MESSAGE_ID, get_message_id );
			break;
		case 12 :
			// 棄却
			dicParam.Add( CONNECT_KEY_MESSAGE_TYPE, "3" );
			// applyID
			dicParam.Add( CONNECT_KEY_MESSAGE_ID, get_message_id );
			break;
		case 13 :
			// キャンセル
			dicParam.Add( CONNECT_KEY_MESSAGE_TYPE, "4" );
			// applyID
			dicParam.Add( CONNECT_KEY_MESSAGE_ID, get_message_id );
			break;

			// 課金アクション
		case 14 :
			// The charge action and value come from instance fields that the caller must set
			// before the request is built. They are not read from dicSendParam.
			dicParam.Add( "action", exec_charge_action );
			dicParam.Add( "value", exec_charge_value );
			break;

		case 15 :
			// Case 15 reuses the charge-style action/value pair with fixed numbers and no per-call
			// input.
			dicParam.Add( "action", 3 );
			dicParam.Add( "value", 0 );
			break;

			// デバッグ：クエスト開放
		case CONNECT_ID_DEBUG_QUEST_OPEN :
			// The debug cases reuse the action/value shape, each with its own fixed action number.
			dicParam.Add( "action", 2 );
			dicParam.Add( "value", 0 );
			break;

			// デバッグ：全削除
		case CONNECT_ID_DEBUG_ALL_DELETE :
			dicParam.Add( "action", 9 );
			dicParam.Add( "value", 0 );
			break;

			// デバッグ：ランクアップ
		case CONNECT_ID_DEBUG_RANKUP :
			dicParam.Add( "action", 11 );
			dicParam.Add( "value", 1 );
			break;

			// デバッグ：資金追加
		case CONNECT_ID_DEBUG_ADD_MONEY :
			// 追加する金額
			int addMoney = 1000;
			// Worked values: with 500 in hand the request adds 1000. With 3000 in hand it adds
			// 3000, doubling the money. With 600000 in hand it adds 399999, bringing the total to
			// 999999. At exactly 1000 the strict comparison fails, so it adds 1000.
			if( 1000 < UserLegionData.Get().getMoneyHand() ) {
				if( 499999 <= UserLegionData.Get().getMoneyHand() ) {
					addMoney = 999999 - UserLegionData.Get().getMoneyHand();
				} else {
					addMoney = UserLegionData.Get().getMoneyHand();
				}
			}
			dicParam.Add( "action", 21 );
			dicParam.Add( "value", addMoney );
			break;

			// デバッグ：メインクエスト移動
		case CONNECT_ID_DEBUG_MAIN_QUEST_MOVE :
			dicParam.Add( "action", 30 );
			// The value is the story the debug UI selected, stored in exec_debug_select_story
			// before the request.
			dicParam.Add( "value", exec_debug_select_story );
			break;

			// デバッグ：ユニット削除
		case CONNECT_ID_DEBUG_UNIT_DELETE :
			dicParam.Add( "action", 38 );
			dicParam.Add( "value", 0 );
			// Unlike the other debug actions, unit deletion also sends the full state snapshot and
			// item logs.
			setPostUnitData( dicParam );
			break;

			// デバッグ：サブクエスト移動
		case CONNECT_ID_DEBUG_SUB_QUEST_MOVE :
			dicParam.Add( "action", 49 );
			// The sub-quest move sends its value under CONNECT_KEY_EXEC_DEBUG_TOOL_VALUES instead
			// of "value".
			dicParam.Add( CONNECT_KEY_EXEC_DEBUG_TOOL_VALUES, exec_debug_select_substory );
			break;

			// マスターデータ取得
		case CONNECT_ID_GET_MASTER :
			break;

			// アカウント管理  一覧分を取得する。
		case CONNECT_ID_GET_USER_LIST:
			break;

			// 名前の重複チェック
		case CONNECT_ID_CHECK_NAME:
			// The type is always 1, and the name to test comes from exec_check_word_name.
			dicParam.Add( CONNECT_KEY_GET_CHECK_NAME_TYPE, 1 );
			dicParam.Add( CONNECT_KEY_GET_CHECK_NAME_STRING, exec_check_word_name );
			break;
			// フレンドリスト
		case CONNECT_ID_GET_FRIEND_LIST :
			// 申請のタイプ
			dicParam.Add( "target_type", 0 );
			break;
			// フレンド申請リスト
		case CONNECT_ID_GET_FRIEND_REQUEST_LIST :
			// 申請のタイプ
			dicParam.Add( "target_type", 1 );
			break;
			// フレンド承認リスト
		case CONNECT_ID_GET_FRIEND_APPROVAL_LIST :
			// 申請のタイプ
			dicParam.Add( "target_type", 2 );
			break;

			// フレンド申請
		case CONNECT_ID_EXEC_FRIEND_REQUEST_POST :
			// 申請先
			dicParam.Add( "target_user_id", targetUserId );

			dicParam.Add( "target_type", 1 );
			break;
			// フレンド申請キャンセル
		case CONNECT_ID_EXEC_FRIEND_REQUEST_CANCEL :
			// 申請先
			dicParam.Add( "target_user_id", targetUserId );

			dicParam.Add( "target_type", 2 );
			break;
			// フレンド申請拒否
		case CONNECT_ID_EXEC_FRIEND_REQUEST_NG :
			// 申請先
			dicParam.Add( "target_user_id", targetUserId );

			dicParam.Add( "target_type", 3 );
			break;
			// フレンド申請受諾
		case CONNECT_ID_EXEC_FRIEND_REQUEST_OK :
			// 申請先
			dicParam.Add( "target_user_id", targetUserId );

			dicParam.Add( "target_type", 10 );
			break;
			// フレンド解除
		case CONNECT_ID_EXEC_FRIEND_CANCEL :
			// 申請先
			dicParam.Add( "target_user_id", targetUserId );

			dicParam.Add( "target_type", 20 );
			break;
			// 対象ユーザステータス
		case CONNECT_ID_GET_STATUS_TARGET :
			// 申請先
			dicParam.Add( "target_user_id", targetUserId );
			// Get_Flag One
			dicParam.Add( CONNECT_KEY_OTHER_GET_UNIT_FLAG, 1 );
			break;

			// 保存指示
		case CONNECT_ID_EXEC_SAVE :
			// The save request carries nothing but the snapshot and item logs from
			// setPostUnitData.
			setPostUnitData( dicParam );
			break;

			// ランキング情報取得
		case CONNECT_ID_GET_RANKING:
			// ランキングIDを送信
			if(this.dicSendParam != null) dicParam.Add(CONNECT_KEY_GET_RANKING_PARAM_RANKING_ID, this.dicSendParam[CONNECT_KEY_GET_RANKING_PARAM_RANKING_ID]);
			break;
			// 討伐消化
		case CONNECT_ID_EXEC_HUNT :
			// Every listed key must exist in dicSendParam or the indexer throws. Values are
			// forwarded as-is. The snapshot is attached only when dicSendParam is non-null, so a
			// null dicSendParam sends just the common fields.
			if( this.dicSendParam != null ) {
				dicParam.Add( "id"                                      , this.dicSendParam[ "id" ] );
				dicParam.Add( "hunt_id"                                 , this.dicSendParam[ "hunt_id" ] );
				dicParam.Add( "class_id"                                , this.dicSendParam[ "class_id" ] );
				dicParam.Add( "get_item_type"                           , this.dicSendParam[ "get_item_type" ] );
				dicParam.Add( "get_item_id"                             , this.dicSendParam[ "get_item_id" ] );
				dicParam.Add( CONNECT_KEY_HUNT_PARAM_CHARM      , this.dicSendParam[ CONNECT_KEY_HUNT_PARAM_CHARM ] );
				dicParam.Add( "get_unit_id"                             , this.dicSendParam[ "get_unit_id" ] );
				dicParam.Add( CONNECT_KEY_HUNT_PARAM_FIRST_EXEC_FLG, this.dicSendParam[ CONNECT_KEY_HUNT_PARAM_FIRST_EXEC_FLG ] );
				dicParam.Add( CONNECT_KEY_HUNT_PARAM_TICKET_EXEC_FLG, this.dicSendParam[ CONNECT_KEY_HUNT_PARAM_TICKET_EXEC_FLG ] );

				setPostUnitData( dicParam );
			}
			break;
			// 交換アイテム
		case CONNECT_ID_EXEC_CHANGE_ITEM :
			// Same pattern as the hunt case: copy the required dicSendParam entries, then attach
			// the snapshot, all only when dicSendParam is present.
			if( this.dicSendParam != null ) {
				dicParam.Add( "data_id"                                 , this.dicSendParam[ "data_id" ] );
				dicParam.Add( CONNECT_KEY_CHANGE_ITEM_PARAM_CHANGE_ID   , this.dicSendParam[ CONNECT_KEY_CHANGE_ITEM_PARAM_CHANGE_ID ] );
				dicParam.Add( "unit_id"                                 , this.dicSendParam[ "unit_id" ] );
				dicParam.Add( "rare"                                    , this.dicSendParam[ "rare" ] );
				dicParam.Add( "level"                                   , this.dicSendParam[ "level" ] );
				dicParam.Add( "get_item_type"                           , this.dicSendParam[ "get_item_type" ] );
				dicParam.Add( "get_item_id"                             , this.dicSendParam[ "get_item_id" ] );

				setPostUnitData( dicParam );
			}
			break;
			// 交換武器
		case CONNECT_ID_EXEC_MIX :
			// The mix request expects all five material slots (type, id, num) in dicSendParam.
			// Unused slots still need entries, or the indexer throws.
			if( this.dicSendParam != null ) {
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MIX_ID              , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MIX_ID ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_GET_WEAPON_ID       , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_GET_WEAPON_ID ] );
				dicParam.Add( "price_type"                              , this.dicSendParam[ "price_type" ] );
				dicParam.Add( "price"                                   , this.dicSendParam[ "price" ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_1_TYPE          , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_1_TYPE ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_1_ID            , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_1_ID ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_1_NUM           , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_1_NUM ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_2_TYPE          , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_2_TYPE ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_2_ID            , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_2_ID ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_2_NUM           , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_2_NUM ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_3_TYPE          , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_3_TYPE ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_3_ID            , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_3_ID ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_3_NUM           , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_3_NUM ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_4_TYPE          , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_4_TYPE ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_4_ID            , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_4_ID ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_4_NUM           , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_4_NUM ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_5_TYPE          , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_5_TYPE ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_5_ID            , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_5_ID ] );
				dicParam.Add( CONNECT_KEY_MIX_PARAM_MAT_5_NUM           , this.dicSendParam[ CONNECT_KEY_MIX_PARAM_MAT_5_NUM ] );

				setPostUnitData( dicParam );
			}
			break;

			// 説得実行
		case CONNECT_ID_EXEC_PERSUADE :
			dicParam.Add( CONNECT_KEY_PERSUADE_PARAM_TARGET_UNIT_ID, exec_persuade_target_unit_id );
			dicParam.Add( "token_id", UserLegionData.Get().stageTokenId );
			dicParam.Add( "result", 1 );
			dicParam.Add( CONNECT_KEY_PERSUADE_PARAM_PRICE_ID, exec_persuade_price_id );
			break;

			// 武器修復
		case CONNECT_ID_EXEC_WEAPON_REAPIR :
			// The repair list object is passed through unchanged, so its structure is whatever the
			// caller put in dicSendParam.
			if(this.dicSendParam != null) {
				dicParam.Add( CONNECT_KEY_WEAPON_REPAIR_PARAM_REPAIR_LIST, this.dicSendParam[CONNECT_KEY_WEAPON_REPAIR_PARAM_REPAIR_LIST] );
				setPostUnitData( dicParam );
			}
			break;
			// 武器強化
		case CONNECT_ID_EXEC_WEAPON_STRENGTH :
			// Weapon strengthening forwards the caller's result and price along with material and
			// skill data, then the snapshot.
			if( this.dicSendParam != null ) {
				dicParam.Add( "result"                                  , this.dicSendParam[ "result" ] );
				dicParam.Add( "price"                                   , this.dicSendParam[ "price" ] );
				dicParam.Add( "used_gold_flg"                           , this.dicSendParam[ "used_gold_flg" ] );
				dicParam.Add( "weapon_id"                               , this.dicSendParam[ "weapon_id" ] );
				dicParam.Add( CONNECT_KEY_STRENGTH_PARAM_MATERIAL       , this.dicSendParam[ CONNECT_KEY_STRENGTH_PARAM_MATERIAL ] );
				dicParam.Add( CONNECT_KEY_STRENGTH_PARAM_ADD_SKILL      , this.dicSendParam[ CONNECT_KEY_STRENGTH_PARAM_ADD_SKILL ] );

				setPostUnitData( dicParam );
			}
			break;
			// ショップ購入
		case CONNECT_ID_EXEC_SHOP_BUY :
			// The buy and sell cases each forward a single list entry from dicSendParam followed
			// by the snapshot.
			if( this.dicSendParam != null ) {
				dicParam.Add( CONNECT_KEY_SHOP_BUY_PARAM_BUY_ITEM_LIST, this.dicSendParam[ CONNECT_KEY_SHOP_BUY_PARAM_BUY_ITEM_LIST ] );
				setPostUnitData( dicParam );
			}
			break;
			// ショップ売却
		case CONNECT_ID_EXEC_SHOP_SELL :
			if( this.dicSendParam != null ) {
				dicParam.Add( CONNECT_KEY_SHOP_SELL_PARAM_SELL_ITEM_LIST, this.dicSendParam[ CONNECT_KEY_SHOP_SELL_PARAM_SELL_ITEM_LIST ] );
				setPostUnitData( dicParam );
			}
			break;

			// クラスチェンジ
		case CONNECT_ID_EXEC_CHANGE_CLASS :
			// Class change and evolution send the same trailing keys (used item, price,
			// need_level). Only the before/after identifiers differ.
			if( this.dicSendParam != null ) {
				dicParam.Add( "data_id"                                        , this.dicSendParam[ "data_id" ] );
				dicParam.Add( "unit_id"                                        , this.dicSendParam[ "unit_id" ] );
				dicParam.Add( CONNECT_KEY_CHANGE_CLASS_PARAM_BEFORE_CLASS_ID   , this.dicSendParam[ CONNECT_KEY_CHANGE_CLASS_PARAM_BEFORE_CLASS_ID ] );
				dicParam.Add( CONNECT_KEY_CHANGE_CLASS_PARAM_AFTER_CLASS_ID    , this.dicSendParam[ CONNECT_KEY_CHANGE_CLASS_PARAM_AFTER_CLASS_ID ] );
				dicParam.Add( "used_item_type"                                 , this.dicSendParam[ "used_item_type" ] );
				dicParam.Add( "used_item_id"                                   , this.dicSendParam[ "used_item_id" ] );
				dicParam.Add( "price"                                          , this.dicSendParam[ "price" ] );
				dicParam.Add( "need_level"                                     , this.dicSendParam[ "need_level" ] );

				setPostUnitData( dicParam );
			}
			break;

			// 進化
		case CONNECT_ID_EXEC_EVOLUTION :
			if( this.dicSendParam != null ) {
				dicParam.Add( "data_id"                                        , this.dicSendParam[ "data_id" ] );
				dicParam.Add( CONNECT_KEY_REVOLUTION_PARAM_BEFORE_UNIT_ID      , this.dicSendParam[ CONNECT_KEY_REVOLUTION_PARAM_BEFORE_UNIT_ID ] );
				dicParam.Add( CONNECT_KEY_REVOLUTION_PARAM_AFTER_UNIT_ID       , this.dicSendParam[ CONNECT_KEY_REVOLUTION_PARAM_AFTER_UNIT_ID ] );
				dicParam.Add( "used_item_type"                                 , this.dicSendParam[ "used_item_type" ] );
				dicParam.Add( "used_item_id"                                   , this.dicSendParam[ "used_item_id" ] );
				dicParam.Add( "price"                                          , this.dicSendParam[ "price" ] );
				dicParam.Add( "need_level"                                     , this.dicSendParam[ "need_level" ] );

				setPostUnitData( dicParam );
			}
			break;

            // 下賜実行
            case CONNECT_ID_EXEC_DELIVERY:
			// Forwards only the delivery id, plus the snapshot.
			if( this.dicSendParam != null ) {
				dicParam.Add( CONNECT_KEY_EXEC_DELIVERY_ID, this.dicSendParam[CONNECT_KEY_EXEC_DELIVERY_ID] );
				setPostUnitData( dicParam );
			}
			break;

			// 汎用データ保存
		case CONEECT_ID_EXEC_SAVE_GENERAL:
			// The general save request carries only the common block and general parameters.
			break;

			// 汎用データ継承 (データ取得)
		case CONEECT_ID_GET_INHERIT :
			// Get-inherit takes "type" from the caller, whereas the inherit-next case hardcodes
			// type 1.
			if( this.dicSendParam != null ) {
				// 種別
				dicParam.Add( "type", this.dicSendParam[ "type" ] );
			}
			break;

			// 汎用データ継承 (データ設定)
		case CONEECT_ID_EXEC_INHERIT :
			// Inheritance attaches no state snapshot, so pending item logs are not sent or cleared
			// by this request.
			if( this.dicSendParam != null ) {
				// 種別
				dicParam.Add( "type", this.dicSendParam[ "type" ] );
				// 引き継ぎコード
				dicParam.Add( "inherit_code", this.dicSendParam[ "inherit_code" ] );
				// ユーザー名
				dicParam.Add( CONNECT_KEY_EXEC_INHERIT_PARAM_USERNAME, this.dicSendParam[ CONNECT_KEY_EXEC_INHERIT_PARAM_USERNAME ] );
			}
			break;

			// 課金アイテム購入
		case CONNECT_ID_GET_PURCHASE :
			// Purchase requests never call setPostUnitData and send no state snapshot.
			if( this.dicSendParam != null ) {
				dicParam.Add( "item", this.dicSendParam[ "item" ] );
			}
			break;
			// 課金アイテム購入実行
		case CONNECT_ID_EXEC_PURCHASE :
			if( this.dicSendParam != null ) {
				dicParam.Add( "item"                                   , this.dicSendParam[ "item" ] );
				dicParam.Add( CONNECT_KEY_EXEC_PURCHASE_PARAM_RECEIPT  , this.dicSendParam[ CONNECT_KEY_EXEC_PURCHASE_PARAM_RECEIPT ] );
				// The receipt and transaction id are forwarded exactly as the caller stored them.
				dicParam.Add( "transaction_id"                         , this.dicSendParam[ "transaction_id" ] );
			}
			break;

			// イベント情報
		case CONNECT_ID_EXEC_EVENT_INFO_READ :
			if( this.dicSendParam != null ) {
				// The event info array is forwarded unchanged.
				dicParam.Add( CONNECT_KEY_EVENT_INFO_ARRAY, this.dicSendParam[ CONNECT_KEY_EVENT_INFO_ARRAY ] );
			}
			break;

			// レビュー実行通知
		case CONNECT_ID_EXEC_REVIEW:
			if( this.dicSendParam != null ) {
				// All four review keys must be present in dicSendParam when it is non-null.
				dicParam.Add( CONNECT_KEY_REVIEW_ID    , this.dicSendParam[ CONNECT_KEY_REVIEW_ID ] );
				dicParam.Add( CONNECT_KEY_REVIEW_STATUS, this.dicSendParam[ CONNECT_KEY_REVIEW_STATUS ] );
				dicParam.Add( CONNECT_KEY_REVIEW_TYPE  , this.dicSendParam[ CONNECT_KEY_REVIEW_TYPE ] );
				dicParam.Add( CONNECT_KEY_REVIEW_VALUE , this.dicSendParam[ CONNECT_KEY_REVIEW_VALUE ] );
			}
			break;

			// 継承動作直前の継続データ取得
		case CONNECT_ID_EXEC_INHERIT_NEXT :
			if (this.dicSendParam != null) {
				// The type is fixed at 1 here, and only inherit_code comes from the caller.
				dicParam.Add ("type", 1);
				dicParam.Add ("inherit_code", this.dicSendParam ["inherit_code"]);
			}
			break;

			// コードインプット
		case CONNECT_ID_EXEC_CODE_INPUT:
			// The code comes from exec_code_input_code, not dicSendParam.
			dicParam.Add (CONNECT_KEY_EXEC_CODE_INPUT_CODE, exec_code_input_code);
			break;
			// ユーザーが存在するかチェック
			case CONNECT_ID_GET_USER_CHECK :
				// The user check adds nothing further, and it is also one of the IDs that omit
				// user_id.
				break;
                        // 図鑑を取得する
                        case CONNECT_ID_GET_COLLECTION :
                                if(dicSendParam != null) {
                                        dicParam.Add("type", dicSendParam["type"]);
					// The collection type is copied first, then the snapshot is appended.
					this.setPostUnitData(dicParam);
                                }
                                break;

			// 広告動画チェック
			case CONNECT_ID_EXEC_AD_MOVIE_CHECK :
				// The ad-movie check sends only the common fields.
				break;

			// 広告動画開始
			case CONNECT_ID_EXEC_AD_MOVIE_START :
				if(this.dicSendParam != null) {
					// 対象ID
					dicParam.Add("target_id", this.dicSendParam["target_id"]);
					// target_id is required in dicSendParam when it is non-null.
					this.setPostUnitData( dicParam );
				}
				break;

			// 広告動画終了
			case CONNECT_ID_EXEC_AD_MOVIE_END :
				// get_item from the caller is placed in dicParam before setPostUnitData runs. This
				// order lets setPostGetItemData find it and append pending item logs to the same
				// list. Reversing the order would make this Add throw, because the key would
				// already exist.
				if(this.dicSendParam != null) {
					// トークンID
					dicParam.Add("token_id", this.dicSendParam["token_id"]);

					// 広告動画結果ステータス
					dicParam.Add(CONNECT_KEY_EXEC_AD_MOVIE_END_ADMOVIE_RESULT_STATUS, this.dicSendParam[CONNECT_KEY_EXEC_AD_MOVIE_END_ADMOVIE_RESULT_STATUS]);

					// 贈与品が存在したら登録
					if(this.dicSendParam.ContainsKey("get_item") == true) {
						// get_item is optional. Only its presence, tested with ContainsKey,
						// decides whether it is copied.
						dicParam.Add("get_item", this.dicSendParam["get_item"]);
					}

					this.setPostUnitData( dicParam );
				}
				break;

				// エラーログ送信
				case CONNECT_ID_EXEC_ERROR_REPORT :
					// The error report forwards type, date, text and note from the caller, then
					// the snapshot.
					if(this.dicSendParam != null) {
						// 種別
						dicParam.Add( "type", this.dicSendParam[ "type" ] );
						// 日付
						dicParam.Add( "date", this.dicSendParam[ "date" ] );
						// 発生個所
						dicParam.Add( "text", this.dicSendParam[ "text" ] );
						// 備考
						dicParam.Add( CONNECT_KEY_EXEC_ERROR_REPORT_NOTE, this.dicSendParam[ CONNECT_KEY_EXEC_ERROR_REPORT_NOTE ] );

						this.setPostUnitData(dicParam);
					}

					break;
		}

		// パック
		return new MyMsgPack.BoxingPacker().Pack(dicParam);
	}

	/// <summary>
	/// リクエストを送る際のデータをまとめて登録
	/// </summary>
	/// <param name="formData">each row params</param>
	private void setPostUnitData(Dictionary<string, object> formData) {
		// set PostUnitData Game Data
		setPostUnitDataGame(formData);

		// set PostBoxGift
		setPostBoxGift(formData);

		// set PostUnitData UnitData
		setPostUnitDataUnitData(formData);

		// set PostUnitData BoxItem
		setPostUnitDataBoxItem(formData);

		// set PostGetItemData
		setPostGetItemData(formData);
	}

	/// <summary>
	/// リクエスト送る際のデータ GetItem&DelItem を登録
	/// </summary>
	/// <param name="formData">each row params</param>
	private void setPostGetItemData(Dictionary<string, object> formData) {
		// The flag is reset on every call. It ends up true only if this request included a
		// get-item or delete-item log.
		getItemPostFlag = false;

		// 取得品
		List<UserLegionData.GetItemData> getItemDataList = UserLegionData.Get().getItemList;
		// A null or empty pending list adds no get_item key, so any caller-supplied get_item stays
		// untouched.
		if(getItemDataList != null && 0 < getItemDataList.Count) {
			// Get
			Dictionary<string, object> itemGetData = new Dictionary<string, object>();
			// The batch index comes from UserLegionData, not from the list, and is sent as
			// "index".
			itemGetData.Add("index", UserLegionData.Get().getItemIndex);

			// 贈与品が登録済みなら、その一覧に続けて登録
			Dictionary<string, object> list = formData.ContainsKey("get_item") ? new Dictionary<string, object>((Dictionary<string, object>)((Dictionary<string, object>)formData["get_item"])["list"]) : new Dictionary<string, object>();

			// When formData already holds get_item, its "list" is shallow-copied (the cast throws
			// if the shape differs) and pending entries are appended after the existing ones. The
			// caller's "index" is replaced by UserLegionData's.
			for(int n = 0; n < getItemDataList.Count; n++) {
				Dictionary<string, object> data = new Dictionary<string, object>();
				// ログ取得経路
				data.Add("get_type" , getItemDataList[n].getType);
				// アイテムタイプ
				data.Add("item_type", getItemDataList[n].itemType);
				// アイテムID
				data.Add("item_id"  , getItemDataList[n].itemId);
				// ログ取得日
				data.Add(CONNECT_KEY_EXEC_LOG_GET_ITEM_DATE, getItemDataList[n].date);

				// The note key is sent only for a non-null, non-empty note. Otherwise the entry
				// has just four keys.
				if(getItemDataList[n].note != null && 0 < getItemDataList[n].note.Length) {
					data.Add (CONNECT_KEY_EXEC_LOG_GET_ITEM_NOTE, getItemDataList[n].note);
				}

				// Keys continue from the current count. If the caller's list held entries "0" and
				// "1", pending items get "2", "3" and so on, keeping the keys contiguous.
				list.Add("" + list.Count, data);
			}
			itemGetData.Add("list", list);

			// The indexer assigns rather than adds, so an existing get_item is replaced by the
			// merged version instead of throwing.
			formData["get_item"] = itemGetData;
			getItemPostFlag = true;
		}

		// 削除品
		List<UserLegionData.GetItemData> deleteItemDataList = UserLegionData.Get().deleteItemList;
		// Deleted items are always numbered from a fresh list, with no merge step.
		if(deleteItemDataList != null && 0 < deleteItemDataList.Count) {
			Dictionary<string, object> itemDelData = new Dictionary<string, object>();
			// Delete
			itemDelData.Add("index", UserLegionData.Get().deleteItemIndex);

			// Keys run "0" to Count-1 by loop index.
			Dictionary<string, object> list = new Dictionary<string, object>();

			for(int n = 0; n < deleteItemDataList.Count; n++) {
				Dictionary<string, object> data = new Dictionary<string, object>();
				// ログ削除経路
				data.Add(CONNECT_KEY_EXEC_LOG_DEL_ITEM_DEL_TYEP, deleteItemDataList[n].getType);
				// アイテムタイプ
				data.Add("item_type", deleteItemDataList[n].itemType);
				// アイテムID
				data.Add("item_id"  , deleteItemDataList[n].itemId);
				// ログ削除日
				data.Add(CONNECT_KEY_EXEC_LOG_DEL_ITEM_DATE, deleteItemDataList[n].date);

				if(deleteItemDataList[n].note != null && 0 < deleteItemDataList[n].note.Length) {
					data.Add (CONNECT_KEY_EXEC_LOG_DEL_ITEM_NOTE, deleteItemDataList[n].note);
				}
					
				// The delete log names its route key with a CONNECT_KEY constant instead of
				// "get_type", although it reads the same getType field.
				list.Add("" + n, data);
			}
			itemDelData.Add("list", list);

			// Add throws ArgumentException if the delete key is already present, so this method
			// must run at most once per formData.
			formData.Add(CONNECT_KEY_EXEC_LOG_DEL_ITEM, itemDelData);
			getItemPostFlag = true;
		}
	}

	/// <summary>
	/// Delegates entirely to GeneralParamData, which writes its fields straight into the top-level
	/// request dictionary passed in.
	/// </summary>
	private void setGeneralParam(Dictionary<string, object> formData) {

		// ジェネラルパラメータ通信データ登録
		GeneralParamData.Get.SetFormData(formData);

	}

	/// <summary>
	/// リクエスト送る際のデータ Game を登録
	/// </summary>
	/// <param name="formData">each row params</param>
	private void setPostUnitDataGame(Dictionary<string, object> formData) {
		// ユニットデータの取得
		List<UnitData> unitDataList = UserLegionData.Get().getUnitList();

		// "game" is added with Add at the end, so calling setPostUnitData twice on one dictionary
		// throws. Each request body must get at most one snapshot.
		Dictionary<string, object> gameData = new Dictionary<string, object>();
		// ユーザー名
		gameData.Add("nickname" , UserLegionData.Get().getUserName());
		// 所持金
		gameData.Add("gold"     , UserLegionData.Get().getMoneyHand());
		// ユーザーレベル
		gameData.Add("level"    , UserLegionData.Get().getUserLevel());
		// ユーザー経験値
		gameData.Add( CONNECT_KEY_GAME_EXP, UserLegionData.Get().getUserExp() );
		// 所持アイテム数
		gameData.Add("box_item" , UserLegionData.Get().getStorageItemNumber());
		// ユニット所持数
		gameData.Add( CONNECT_KEY_GAME_BOX_UNIT, unitDataList.Count );
		// 追加フレンド所持数
		gameData.Add( CONNECT_KEY_GAME_EXT_FRIEND, 0 );
		// ユニットの付与IDカウンター
		gameData.Add( CONNECT_KEY_GAME_UNIT_INDEX_COUNTER, UserLegionData.Get().unitDataIdIndex );
		// 仲間ユニット所持数
		gameData.Add(CONNECT_KEY_GAME_UNIT_CHARA_NUM, UserLegionData.Get().getFellowUnitNumber() );
		// チケット所持数
		gameData.Add( CONNECT_KEY_GAME_TICKET, UserLegionData.Get().getTicketNumber() );

		// 作成したデータを登録
		formData.Add("game", gameData);
	}

	/// <summary>
	/// Unlike the item logs, a non-null but empty gift list still adds an empty map under
	/// CONNECT_KEY_BOX_GIFT. Only a null list omits the key.
	/// </summary>
	private void setPostBoxGift(Dictionary<string, object> formData) {
		List<UserLegionData.BoxGiftData> boxGiftDataList = UserLegionData.Get().boxGiftDataList;
		if(boxGiftDataList != null) {
			Dictionary<string, object> boxGiftDataArray = new Dictionary<string, object>();
			for(int n = 0; n < boxGiftDataList.Count; n++) {
				Dictionary<string, object> data = new Dictionary<string, object>();
				data.Add("index", boxGiftDataList[n].index);
				data.Add("type" , boxGiftDataList[n].type);
				data.Add("id"   , boxGiftDataList[n].id);
				data.Add(CONNECT_KEY_BOX_GIFT_COUNT, boxGiftDataList[n].count);
				data.Add(CONNECT_KEY_BOX_GIFT_FLAG, boxGiftDataList[n].flag);
				data.Add("date" , boxGiftDataList[n].date);

				// Gift entries are keyed "0", "1", … by position, the same string-indexed map
				// shape the item logs use.
				boxGiftDataArray.Add("" + n, data);
			}

			// 作成したデータを登録
			formData.Add(CONNECT_KEY_BOX_GIFT, boxGiftDataArray);
		}
	}
}
