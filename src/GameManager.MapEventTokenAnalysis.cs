/*
 * Runs one map-event token: _at[0] picks the token kind, and _at[1] onward hold that kind's
 * arguments, laid out per case. Many kinds only record data on GameManager, such as win and lose
 * conditions, placement areas, event areas on map chips, traps, damage floors and warp areas.
 * Trigger-style kinds are stored in triggerEventList under a key read from a position that differs
 * by kind. Kinds that play something out switch the state machine with setState and setBackState,
 * and usually set mapEventOneFlag. When mapEventSkipFlag is set, most of these kinds either apply
 * their end result at once or do nothing. The return value is true for kinds that hand over to a
 * state, start a wait or jump the token index, and false for kinds that only register data.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour
{

	//======================================================================
	//	マップイベント解析
	//======================================================================
	private	bool	mapEventTokenAnalysis( List<int> _at ){
		// Only cases that change state, start a wait, finish the stage or move mapEventTokenIndex
		// set this to true. Pure registration cases leave it false.
		bool	res = false;

		// Each case reads a fixed set of indexes from _at and never checks the list length. A
		// token shorter than its case expects makes the List indexer throw
		// ArgumentOutOfRangeException.
		switch( _at[0] ){
			//----------
			//	ワープ（場所指定）
			//----------
			case	0:
				// Token 0 is an instant camera jump to chip (_at[1], _at[2]). It sets no state and
				// leaves res false, so processing goes on with the next token.
				setMapXY( _at[1], _at[2] );
				break;
			//----------
			//	移動（場所指定）
			//----------
			case	1:
				// While skipping, the timed move becomes an instant setMapXY and no state is
				// entered. Otherwise the duration is given in tenths of a second and divided by
				// the game speed. For example, _at[3]=15 at gameSpeed 1.5 gives 15/10/1.5 = 1.0
				// second.
				if( mapEventSkipFlag == true ){
					//	マップ移動（ワープ）
					setMapXY( _at[1], _at[2] );
				}else{
					//	マップ移動処理
					setMapMove( _at[1], _at[2], _at[3]/10.0f/GlobalData.Get().gameSpeed );
					//	状態変更
					setState( STATE_EVENT_MAP_MOVE_CAMERA );
					// STATE_EVENT_MAP is recorded as the back state next to the camera-move state,
					// so event processing is where the camera move returns.
					setBackState( STATE_EVENT_MAP );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					// Returning true together with mapEventOneFlag marks this token as one that
					// waits for its state to finish, instead of running straight on.
					res = true;
				}
				break;
			//----------
			//	移動（対象指定）
			//----------
			case	2:
				// Token 2 finds its unit with getUnitObjectTargetUnitId, while token 3 below uses
				// getUnitObjectTargetMapUnitId. Otherwise the two are the same. If no unit is
				// found, neither branch does anything and res stays false.
				if( mapEventSkipFlag == true ){
					//	対象の座標に移動
					UnitObject	unitObject = getUnitObjectTargetUnitId( _at[1] );
					// In skip mode the camera jumps straight to the chip the unit stands on.
					if( unitObject != null ){
						//	マップ移動（ワープ）
						setMapXY( unitObject.getNowMapChip().posX, unitObject.getNowMapChip().posY );
					}
				}else{
					//	対象の座標に移動
					UnitObject	unitObject = getUnitObjectTargetUnitId( _at[1] );
					// Here the duration comes from _at[2], because _at[1] holds the unit id, and
					// it is scaled by game speed as in token 1.
					if( unitObject != null ){
						//	マップ移動処理
						setMapMove( unitObject.getNowMapChip().posX, unitObject.getNowMapChip().posY, _at[2]/10.0f/GlobalData.Get().gameSpeed );
						//	状態変更
						setState( STATE_EVENT_MAP_MOVE_CAMERA );
						setBackState( STATE_EVENT_MAP );
						//	イベントトークンｎ回実行スキップ
						mapEventOneFlag = true;
						res = true;
					}
				}
				break;
			//----------
			//	移動（対象指定）
			//----------
			case	3:
				// Token 3 looks the target up by map unit id rather than unit id. Its argument
				// layout matches token 2.
				if( mapEventSkipFlag == true ){
					//	対象の座標に移動
					UnitObject	unitObject = getUnitObjectTargetMapUnitId( _at[1] );
					if( unitObject != null ){
						//	マップ移動（ワープ）
						setMapXY( unitObject.getNowMapChip().posX, unitObject.getNowMapChip().posY );
					}
				}else{
					//	対象の座標に移動
					UnitObject	unitObject = getUnitObjectTargetMapUnitId( _at[1] );
					if( unitObject != null ){
						//	マップ移動処理
						setMapMove( unitObject.getNowMapChip().posX, unitObject.getNowMapChip().posY, _at[2]/10.0f/GlobalData.Get().gameSpeed );
						//	状態変更
						setState( STATE_EVENT_MAP_MOVE_CAMERA );
						setBackState( STATE_EVENT_MAP );
						//	イベントトークンｎ回実行スキップ
						mapEventOneFlag = true;
						res = true;
					}
				}
				break;
			//----------
			//	移動画面座標記憶
			//----------
			case	4:
				// Token 4 saves panelMap's local position, not a chip coordinate. That is why
				// token 5 restores it with setMapMovePosition instead of setMapMove.
				cameraSavePositionX = panelMap.transform.localPosition.x;
				cameraSavePositionY = panelMap.transform.localPosition.y;
				break;
			//----------
			//	移動記憶座標に戻る
			//----------
			case	5:
				// Token 5 does nothing at all while skipping, so the camera stays where it is.
				// Unlike tokens 1 to 3, it calls no setBackState, so whatever back state was set
				// earlier stays in effect.
				if( mapEventSkipFlag == true ){
				}else{
					//	マップ移動処理
					setMapMovePosition( cameraSavePositionX, cameraSavePositionY, _at[1]/10.0f/GlobalData.Get().gameSpeed );
					//	状態変更
					setState( STATE_EVENT_MAP_MOVE_CAMERA );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	スクロール制限
			//----------
			case	6:
				// Token 6 takes x and y as the start of the scroll area. _at[3] and _at[4] are
				// margins subtracted from the map size in chips. For example, a 40-chip-wide map
				// with _at[3]=5 gives mapMovePossible_w 35.
				GlobalData.Get().mapMovePossible_x = _at[1];
				GlobalData.Get().mapMovePossible_y = _at[2];
				GlobalData.Get().mapMovePossible_w = GlobalData.Get().mapChipNumber_w - _at[3];
				GlobalData.Get().mapMovePossible_h = GlobalData.Get().mapChipNumber_h - _at[4];
				// The sprites drawn outside the allowed area are rebuilt right after the limits
				// change, so they match the new values.
				setMapChipAreaOutSprite();
				break;
			//----------
			//	味方初期設置エリア
			//----------
			case	7:
				// Token 7 appends a placement rectangle with id 0, and token 180 appends the same
				// shape with an explicit id. Token 8 fills the areas in the order they appear in
				// allyUnitInitPosList.
				AllyUnitInitPos	initArea = new AllyUnitInitPos();
				initArea.id = 0;
				initArea.x = _at[1];
				initArea.y = _at[2];
				initArea.w = _at[3];
				initArea.h = _at[4];
				allyUnitInitPosList.Add( initArea );
				break;
			//----------
			//	出撃開始（初期配置）
			//----------
			case	8:
				//	ユニット選択終了フラグを有効にする
				sortieOverFlag = true;
				//	ステージの出撃履歴を保存
				UserLegionData.Get().setStageSortie( GlobalData.Get().selectQuestTypeId+1, GlobalData.Get().selectStageId );
				//	マスター移動かスキップ設定なら出撃ユニット選択を省略して初期配置
				if( mapEventSkipFlag == true ){
					// Reaching sortie turns skip mode off, so the tokens after sortie run with
					// their effects.
					mapEventSkipFlag = false;
				}
				// When continueStageCounter is above 1, units are placed automatically without
				// opening the sortie selection screen. With 0 or 1, the selection screen branch
				// below runs.
				if( 1 < continueStageCounter ){
					//	表記設置エリアに初期配置
					int	count = 0;
					// count indexes the current area, and pos counts cells inside it in row-major
					// order. apx and apy keep the last tried cell, so the fallback search later
					// starts near the last area used.
					int	pos = 0;
					int	apx = 0;
					int	apy = 0;
					// no advances only when a unit is placed or skipped. A blocked cell therefore
					// makes the same unit try the next cell.
					for( int no=0;no<unitList.Count; ){
						//	成長するユニットだけ判定
						if( unitList[no].growFlag == true && unitList[no] != null && unitList[no].getNowMapChip() == null ){
							if( count < allyUnitInitPosList.Count ){
								//	表記設置エリアに基づいた配置
								apx = allyUnitInitPosList[count].x + pos%allyUnitInitPosList[count].w;
								apy = allyUnitInitPosList[count].y + pos/allyUnitInitPosList[count].w;
								//	移動可能判定
								if( map[apx][apy].getUnitObject() == null && map[apx][apy].checkMoveCost( DefineData.MOVE_TYPE_NORMAL ) ){
									//	配置
									unitList[no].setNowMapChip( map[apx][apy] );
									// The chip and the unit are linked both ways, and the unit
									// gets the set effect, a screen position, the map reference
									// and an active GameObject before its battle icon is made.
									map[apx][apy].setUnitObject( unitList[no] );
									unitList[no].setState( UnitObject.STATE_SET_EFFECT );
									unitList[no].setXY( map[apx][apy].x, map[apx][apy].y );
									unitList[no].setMap( map );
									unitList[no].gameObject.SetActive( true );
									//	アクティブアクションアイコン作成
									UiActiveBattleIcon	battleIcon = uiActiveBattleWindow.createIcon( unitList[no], 0 );
									// Each placed unit gets its own icon from
									// uiActiveBattleWindow, and the unit keeps the reference to
									// it.
									unitList[no].setUiActiveBattleIcon( battleIcon );
									//	次のユニットへ
									no++;
								}
								//	カウンタ増加
								pos++;
								//	設置エリア数に達したら次のエリアへ
								if( allyUnitInitPosList[count].w*allyUnitInitPosList[count].h <= pos ){
									pos = 0;
									count++;
								}
							}else{
								//	空いている場所を探して初期配置
								MapChipObject	mapChipObject = serchSpaceMapChip( apx, apy, unitList[no].getParamMoveType() );
								if( mapChipObject == null ){
									// When no free chip is found, the break leaves the for loop,
									// and any remaining units stay off the map.
									break;
								}
								//	マップチップに移動
								apx = mapChipObject.posX;
								// apx and apy now point at the found chip, so if the check below
								// fails, the next search for the same unit starts from there.
								apy = mapChipObject.posY;
								//	移動可能判定
								if( map[apx][apy].getUnitObject() == null && map[apx][apy].checkMoveCost( DefineData.MOVE_TYPE_NORMAL ) ){
									//	配置
									unitList[no].setNowMapChip( map[apx][apy] );
									map[apx][apy].setUnitObject( unitList[no] );
									unitList[no].setState( UnitObject.STATE_SET_EFFECT );
									unitList[no].setXY( map[apx][apy].x, map[apx][apy].y );
									unitList[no].setMap( map );
									unitList[no].gameObject.SetActive( true );
									//	アクティブアクションアイコン作成
									UiActiveBattleIcon	battleIcon = uiActiveBattleWindow.createIcon( unitList[no], 0 );
									unitList[no].setUiActiveBattleIcon( battleIcon );
									//	次のユニットへ
									no++;
								}
							}
						}else{
							// Units that are not growable or are already placed are passed over
							// here.
							no++;
						}
					}
					//	配置待ち演出へ
					setState( STATE_EVENT_MAP_WAIT_UNIT_SET_EFFECT );
					// Once the loop ends, the game waits for the set effects to finish and then
					// returns to event processing.
					setBackState( STATE_EVENT_MAP );
				}else{
					// The sortie limit from _at[1] goes to the selection UI. setBackState(state)
					// runs before setState, so it captures the state that was current before the
					// switch to unit selection.
					sortieNumberMax = _at[1];
					uiSortieUnitSelect.setSortieNumberMax( sortieNumberMax );
					//	戦闘準備選択へ
					setBackState( state );
					setState( STATE_SORTIE_UNIT_SELECT );
				}
				//	イベントトークンｎ回実行スキップ
				mapEventOneFlag = true;
				// Both branches of token 8 return true, whether or not skip mode was on.
				res = true;
				break;
			//----------
			//	移動イベント（ターン指定）
			//----------
			case	9:
				// Token 9 does nothing while skipping. Otherwise it starts a turn wait for turn
				// count _at[1] without setting mapEventOneFlag.
				if( mapEventSkipFlag == true ){
				}else{
					//	移動イベントの待ち
					mapEventWaitState = MAP_EVENT_WAIT_STATE_TURN;
					mapEventWaitTurnNumber = _at[1];
					res = true;
				}
				break;
			//----------
			//	移動イベント（待ち時間指定）
			//----------
			case	10:
				// Token 10 starts a timer in tenths of a second scaled by game speed. For example,
				// _at[1]=20 at gameSpeed 2 gives 1 second. The WaitTimeObject is kept in waitTime.
				if( mapEventSkipFlag == true ){
				}else{
					//	移動イベントの待ち
					waitTime = WaitTimeObject.startTime( _at[1]/10.0f/GlobalData.Get().gameSpeed );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	移動イベント（アドベンチャー指定）
			//----------
			case	11:
				if( mapEventSkipFlag == true ){
					// Adventure ids in tokens are 1-based and stored 0-based, so _at[1]=1 becomes
					// adventure 0. While skipping, mapEventSkipAdvAfter handles that adventure
					// directly.
					mapEventSkipAdvAfter( _at[1]-1 );
				}else{
					//	移動イベントの待ち
					mapEventWaitAdvId = _at[1]-1;
					// If the adventure is already in finishAdvIdList, the wait id is set to -1, so
					// no wait starts for a scene that has already played.
					if( finishAdvIdList != null ){
						for( int i=0; i<finishAdvIdList.Count; i++ ){
							if( finishAdvIdList[i] == mapEventWaitAdvId ){
								mapEventWaitAdvId = -1;
							}
						}
					}
					// Both outcomes return true. A pending adventure enters MAP_EVENT_WAIT_ADV,
					// and an already finished one clears the wait state to -1.
					if( 0 <= mapEventWaitAdvId ){
						mapEventWaitState = MAP_EVENT_WAIT_ADV;
						res = true;
					}else{
						mapEventWaitState = -1;
						res = true;
					}
				}
				break;
			//----------
			//	味方ユニットの回復時回復ON
			//----------
			case	12:
				// Token 12 carries no arguments. Outside skip mode it only enters the
				// unit-set-effect wait and returns to event processing afterwards.
				if( mapEventSkipFlag == true ){
				}else{
					//	演出が終わり次第、戦闘復帰
					setState( STATE_EVENT_MAP_WAIT_UNIT_SET_EFFECT );
					setBackState( STATE_EVENT_MAP );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	独自入力待ち
			//----------
			case	13:
				// Token 13 sets MAP_EVENT_WAIT_ENEMY_DESTROY as the wait state. It has no
				// arguments and does nothing while skipping.
				if( mapEventSkipFlag == true ){
				}else{
					//	プレイヤー入力待ち
					mapEventWaitState = MAP_EVENT_WAIT_ENEMY_DESTROY;
					res = true;
				}
				break;
			//----------
			//	ユニットが移動を終えるまで待機
			//----------
			case	14:
				// Token 14 sets MAP_EVENT_WAIT_WIN_CONDTION_END as the wait state. Like token 13,
				// it is ignored while skipping.
				if( mapEventSkipFlag == true ){
				}else{
					//	ユニットの移動待ち
					mapEventWaitState = MAP_EVENT_WAIT_WIN_CONDTION_END;
					res = true;
				}
				break;
			//----------
			//	リスポーン君
			//----------
			case	15:
				// Token 15 records a respawn area (x, y, w, h), a group id, the first turn, the
				// repeat interval and a loop value. It spawns nothing itself.
				RebornEnemyData	rebornData = new RebornEnemyData();
				rebornData.x = _at[1];
				rebornData.y = _at[2];
				rebornData.w = _at[3];
				rebornData.h = _at[4];
				rebornData.groupId = _at[5];
				rebornData.firstTurn = _at[6];
				rebornData.rebornTurn = _at[7];
				rebornData.loop = _at[8];
				rebornData.rebornCounter = 0;
				// The first respawn is scheduled for firstTurn, the counter starts at zero, and id
				// starts at -1.
				rebornData.nextReborn = rebornData.firstTurn;
				rebornData.id = -1;
				rebornEnemyList.Add( rebornData );
				break;
			//----------
			//	指定ユニットを基準に攻撃指示
			//----------
			case	16:
				// setAiWaitReleaseArea takes _at[5] first and the area values _at[1] to _at[4]
				// after it, so the argument order differs from the token order.
				setAiWaitReleaseArea( _at[5], _at[1], _at[2], _at[3], _at[4] );
				break;
			//----------
			//	作戦を解除し行動順サーチ
			//----------
			case	17:
				// Token 17 passes _at[1] to aiWaitRelease unchanged.
				aiWaitRelease( _at[1] );
				break;
			//----------
			//	作戦を変更
			//----------
			case	18:
				// Token 18 reloads the stage AI data at index _at[2] for the unit with map unit id
				// _at[1]. A missing unit is ignored.
				UnitObject	aiChangeUnit = getMapUnitIdObject( _at[1] );
				if( aiChangeUnit != null ){
					aiChangeUnit.readStageDataAi( _at[2] );
				}
				break;

			//----------
			//	ユニット追加
			//----------
			case	19:
				//	ユニットデータ作成
				UnitObject	newUnit = loadStageDataUnitObject( _at[3], _at[1], _at[2] );
				// Token 19 builds a unit from stage data with _at[3] and position (_at[1],
				// _at[2]), marks it as waiting to appear, and sets mapEventNewUnit. _at[5] chooses
				// the effect: 1 gives STATE_SET_EFFECT, 2 gives STATE_SET_EFFECT_2, and any other
				// value gives none. Skip mode never gives an effect.
				newUnit.setAppearWaitFlag( true );
				mapEventNewUnit = true;
				if( mapEventSkipFlag == false ){
					//	演出
					if( _at[5] == 1 ){
						newUnit.setState( UnitObject.STATE_SET_EFFECT );
					}else if( _at[5] == 2 ){
						newUnit.setState( UnitObject.STATE_SET_EFFECT_2 );
					}
				}
				//	マップユニットID登録
				newUnit.setMapUnitId( _at[4] );
				// The map unit id from _at[4] is set before the unit joins unitList, so lookups by
				// map id can find it from then on.
				unitList.Add( newUnit );
				//	スキル＆略式パラメータ更新
				updataUnitSkillParam( false );
				break;
			//----------
			//	ユニット追加
			//----------
			case	20:
				// Token 20 layout: x, y, unit id, map unit id, effect, attribute, AI id,
				// experience share, and from data version 22 a flag that skips units the player
				// already owns.
				bool	registerFlag = true;
				// The owned-unit check only applies from data version 22, because older stage data
				// has no _at[9].
				if( 22 <= stageData.dataVersion ){
					//	所持済みユニットなら登録しない
					if( _at[9] == 1 ){
						if( UserLegionData.Get().checkUnitId( _at[3] ) == true ){
							registerFlag = false;
						}
					}
				}
				// When registration is refused, addUnit stays null and only the skill parameter
				// refresh at the end runs.
				UnitObject	addUnit = null;
				if( registerFlag == true ){
					//	属性判定
					int	atrId = 0;
					bool	autoF = true;
					// Attribute 0 makes an ally under manual control, since autoF is false. 1
					// makes an enemy, 2 a friend, and any other value ATTRIBUTE_OTHER. Every
					// non-ally unit is AI-controlled.
					if( _at[6] == 0 ){
						atrId = UnitObject.ATTRIBUTE_ALLY;
						autoF = false;
					}else if( _at[6] == 1 ){
						atrId = UnitObject.ATTRIBUTE_ENEMY;
					}else if( _at[6] == 2 ){
						atrId = UnitObject.ATTRIBUTE_FRIEND;
					}else{
						atrId = UnitObject.ATTRIBUTE_OTHER;
					}
					//	ユニットデータ読み込み
					UnitData	unitData = UserLegionData.Get().getUnitData( _at[3] );
					// The player's own UnitData is reused unless it is missing or
					// CheckChangeItemUnit reports true. In those cases fresh data is built from
					// the unit id. The sortie type is set only on the reused path: 1 for ally and
					// friend, 2 otherwise.
					if( unitData == null || unitData.CheckChangeItemUnit() == true ){
						unitData = new UnitData();
						unitData.createUnitData( _at[3] );
					}else{
						if( atrId == UnitObject.ATTRIBUTE_ALLY || atrId == UnitObject.ATTRIBUTE_FRIEND ){
							unitData.setSortieType( 1 );
						}else{
							unitData.setSortieType( 2 );
						}
					}
					// The AI id from _at[7] is written into unitData, which can be the player's
					// own data object when it was reused above.
					unitData.enemyAiId = _at[7];
					// A preloaded object is looked up by "M" plus mapEventTokenIndex-1. For
					// example, mapEventTokenIndex 8 looks up "M7". If none is found, a new object
					// is created on the unit layer at the token's chip.
					if( loadUnitList.ContainsKey( "M"+(mapEventTokenIndex-1) ) == true ){
						addUnit = loadUnitList[ "M"+(mapEventTokenIndex-1) ];
					}else{
						addUnit = UnitObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, unitData, atrId, map[_at[1]][_at[2]], map, 1 );
					}
					// The same initialisation sequence runs whether the object was preloaded or
					// just created, ending with initMapChip at (_at[1], _at[2]).
					addUnit.InitAttribute( atrId );
					addUnit.InitSet( unitData, 1 );
					addUnit.InitObject();
					addUnit.InitData();
					addUnit.initMapChip( map, map[_at[1]][_at[2]] );
					// After activation, the attack range is refreshed and the auto flag from the
					// attribute mapping is applied.
					addUnit.gameObject.SetActive( true );
					//	攻撃可能範囲判定
					addUnit.updateAttackRange();
					//	AIオート設定
					addUnit.autoFlag = autoF;
					// Only allies get growFlag and fellowFlag. growFlag is the flag tokens 8, 210
					// and 211 use to choose which units to place.
					if( atrId == UnitObject.ATTRIBUTE_ALLY ){
						addUnit.growFlag = true;
						addUnit.fellowFlag = true;
					}
					// The effect choice in _at[5] works as in token 19 and is ignored while
					// skipping.
					if( mapEventSkipFlag == false ){
						//	演出
						if( _at[5] == 1 ){
							addUnit.setState( UnitObject.STATE_SET_EFFECT );
						}else if( _at[5] == 2 ){
							addUnit.setState( UnitObject.STATE_SET_EFFECT_2 );
						}
					}
					//	マップユニットID登録
					addUnit.setMapUnitId( _at[4] );
					//	パートナーの経験値分配
					addUnit.payExp = _at[8];
					//	アクションアイコン生成
					UiActiveBattleIcon	battleIcon = uiActiveBattleWindow.createIcon( addUnit, 0 );
					// The icon is linked before the unit is marked as waiting to appear and added
					// to unitList.
					addUnit.setUiActiveBattleIcon( battleIcon );
					//	出撃待機ユニット
					addUnit.setAppearWaitFlag( true );
					// setHouseObject is called with the new unit after it joins the list.
					mapEventNewUnit = true;
					//	ユニットリストに登録
					unitList.Add( addUnit );
					//	家チェック
					setHouseObject( addUnit );
				}
				//	スキル＆略式パラメータ更新
				updataUnitSkillParam( false );
				break;
			//----------
			//	ユニットを変更対象選択に配置
			//----------
			case	21:
				UnitObject	spawnUnit = null;
				// Token 21 spawns only when Util.successCheck passes for _at[5]. The unit id comes
				// from stage group _at[6], and a negative id means nothing is spawned.
				if( Util.successCheck( _at[5] ) == true ){
					int	unitId = getStageGroupUnitId( _at[6] );
					if( 0 <= unitId ){
						// A random position inside the area (_at[1], _at[2], _at[3], _at[4]) is
						// chosen. Its Vector2 parts are cast back to chip indexes below.
						Vector2	spawnPosition = getUnitRandomPosition( _at[1], _at[2], _at[3], _at[4] );
						spawnUnit = createStageDataUnitObject( unitId, (int)spawnPosition.x, (int)spawnPosition.y );
						spawnUnit.setAppearWaitFlag( true );
						mapEventNewUnit = true;
						// The effect choice is read from _at[8] here, and the map unit id from
						// _at[7].
						if( mapEventSkipFlag == false ){
							//	演出
							if( _at[8] == 1 ){
								spawnUnit.setState( UnitObject.STATE_SET_EFFECT );
							}else if( _at[8] == 2 ){
								spawnUnit.setState( UnitObject.STATE_SET_EFFECT_2 );
							}
						}
						//	マップユニットID登録
						spawnUnit.setMapUnitId( _at[7] );
						//	ユニットリストに登録
						unitList.Add( spawnUnit );
						//	スキル＆略式パラメータ更新
						updataUnitSkillParam( false );
					}
				}
				break;
			//----------
			//	ユニットを変更
			//----------
			case	22:
				// Token 22 moves the unit with map unit id _at[3] toward (_at[1], _at[2]). While
				// skipping, _at[6]=1 makes the unit leave instead: its lose-condition entries are
				// removed and it is destroyed.
				if( mapEventSkipFlag == true ){
					mapEventTargetUnitObject = getMapUnitIdObject( _at[3] );
					if( mapEventTargetUnitObject != null ){
						if( _at[6] == 1 ){
							//	救出条件削除
							if( loseConditionsTarget != null && 0 < loseConditionsTarget.Count ){
								// The list is walked backwards, so RemoveAt does not shift entries
								// that have not been checked yet. Every matching entry is removed.
								for( int i=loseConditionsTarget.Count-1; 0<=i; i-- ){
									if( mapEventTargetUnitObject.getMapUnitId() == loseConditionsTarget[i] ){
										//	対象のユニットが撤退したので終了
										loseConditionsTarget.RemoveAt( i );
									}
								}
							}
							// The unit is dropped from unitList before destroyAll, so list scans
							// no longer see it.
							unitList.Remove( mapEventTargetUnitObject );
							mapEventTargetUnitObject.destroyAll();
						}else{
							//	マップ移動（ワープ）
							mapEventTargetUnitObject.deleteUnitObject();
							// The target is clamped into the map, where map.Count is the width and
							// map[0].Count the height. For example, x=-3 becomes 0, and x=50 on a
							// 40-wide map becomes 39.
							MapChipObject	warpChip = map[Mathf.Clamp( _at[1], 0, map.Count-1 )][Mathf.Clamp( _at[2], 0, map[0].Count-1 )];
							mapEventTargetUnitObject.setXY( warpChip.x, warpChip.y );
							mapEventTargetUnitObject.setNowMapChip( warpChip );
							// The unit is removed from its old chip, then placed on the clamped
							// chip and registered on it again.
							mapEventTargetUnitObject.setUnitObject( true );
						}
					}
				}else{
					// Outside skip mode the unit walks along a route, and _at[6] is used as the
					// retreat-after-move value instead of as a leave flag.
					mapEventTargetUnitObject = getMapUnitIdObject( _at[3] );
					if( mapEventTargetUnitObject != null ){
						//	移動経路表示の初期化
						for( int ei=0; ei<map.Count; ei++ ){
							for( int ej=0; ej<map[ei].Count; ej++ ){
								map[ei][ej].clearRouteObject();
							}
						}
						//	全マップチップに対して経路計算
						mapEventTargetUnitObject.getNowMapChip().getRouteObject(0).search( mapEventTargetUnitObject, 999, 0, 0, mapEventTargetUnitObject.attribute, true );
						
						//	移動先マップ座標
						int	moveX = _at[1];
						int	moveY = _at[2];
						bool	moveResult = false;
						// A target outside the map is recorded as an off-screen position, clamped
						// to the nearest edge chip and moved there. moveResult stays false in this
						// branch.
						if( moveX < 0 || moveY < 0 || map.Count <= moveX || map[0].Count <= moveY ){
							//	マップ外
							mapEventTargetUnitObject.addMapOffScreenPosition( moveX, moveY );
							//	存在可能な位置に置く
							if( moveX < 0 ){
								// Each axis is clamped separately. For example, (-2, 60) on a
								// 30x40 map becomes (0, 39).
								moveX = 0;
							}else if( map.Count <= moveX ){
								moveX = map.Count-1;
							}
							if( moveY < 0 ){
								moveY = 0;
							}else if( map[0].Count <= moveY ){
								moveY = map[0].Count-1;
							}
							//	マップ移動（ワープ）
							mapChipMove( mapEventTargetUnitObject, moveX, moveY );
							//	ＨＰゲージ再配置
							mapEventTargetUnitObject.deleteMoveEndMapChip();
						}else{
							//	移動可能判定
							if( map[moveX][moveY].getUnitObject() != null || map[moveX][moveY].getRouteObject(0).movePower <= 0 ){
								//	移動先を絞り込み
								MapChipObject	mapChipObject = serchSpaceMapChip( moveX, moveY, mapEventTargetUnitObject.getParamMoveType() );
								// A target that is occupied or has movePower of 0 or less is
								// replaced by the nearest free chip from serchSpaceMapChip. If
								// none is found, no move is made.
								if( mapChipObject != null ){
									//	マップ移動
									moveResult = mapChipMove( mapEventTargetUnitObject, mapChipObject.posX, mapChipObject.posY );
									//	マップチップに移動
									moveX = mapChipObject.posX;
									// moveX and moveY follow the replacement chip, so they always
									// describe where the unit was sent.
									moveY = mapChipObject.posY;
								}
							}else{
								//	マップ移動
								moveResult = mapChipMove( mapEventTargetUnitObject, moveX, moveY );
							}
						}
						//	移動モーション
						mapEventTargetUnitObject.setMoveSpeed( _at[4] );
						// The unit walks at speed _at[4]. _at[5] picks the camera mode: 0 moves
						// the camera to the move-end chip over 2 seconds and waits, 2 waits
						// without moving the camera, and any other value sets moveAfterExecFlag
						// and lets events continue.
						mapEventTargetUnitObject.setState( UnitObject.STATE_WALK );
						if( _at[5] == 0 ){
							//	カメラ誘導
							MapChipObject	moveEndChip = mapEventTargetUnitObject.getMapChipMoveEnd();
							// If getMapChipMoveEnd returns null, the camera does not move, but the
							// wait state is still entered.
							if( moveEndChip != null ){
								setMapMove( moveEndChip.posX, moveEndChip.posY, 2f );
							}
							//	カメラ誘導完了待ち
							setState( STATE_EVENT_MAP_WAIT_UNIT_MOVE );
							setBackState( STATE_EVENT_MAP );
							//	イベントトークンｎ回実行スキップ
							mapEventOneFlag = true;
							res = true;
						}else if( _at[5] == 2 ){
							//	カメラは対象を追いかける
							//	カメラ誘導完了待ち
							setState( STATE_EVENT_MAP_WAIT_UNIT_MOVE );
							setBackState( STATE_EVENT_MAP );
							//	イベントトークンｎ回実行スキップ
							mapEventOneFlag = true;
							res = true;
						}else{
							//	出撃後移動
							mapEventTargetUnitObject.moveAfterExecFlag = true;
						}
						// The retreat-after-move value in _at[6] is only read from data version
						// 21. Older stage data always gets 0.
						if( 21 <= stageData.dataVersion ){
							mapEventTargetUnitObject.moveAfterRetreat = _at[6];
						}else{
							mapEventTargetUnitObject.moveAfterRetreat = 0;
						}
					}
				}
				break;
			//----------
			//	AIの思考停止演出
			//----------
			case	23:
				if( mapEventSkipFlag == true ){
				}else{
					// Token 23 plays an effect on the unit with map unit id _at[1]. _at[2]=0 plays
					// the heal effect, _at[2]=1 plays the poison effect with poisonDamage reset to
					// 0 first, and other values do nothing.
					UnitObject	effectUnit = getMapUnitIdObject( _at[1] );
					if( effectUnit != null ){
						if( _at[2] == 0 ){
							effectUnit.setState( UnitObject.STATE_HEAL_EFFECT );
						}else if( _at[2] == 1 ){
							effectUnit.poisonDamage = 0;
							effectUnit.setState( UnitObject.STATE_POISON_DAMAGE_EFFECT );
						}
					}
				}
				break;
			//----------
			//	敵ユニット：退却
			//----------
			case	24:
				if( mapEventSkipFlag == true ){
					//	全滅に対象が居たら終了判定
					//	勝利条件と敗退条件に含まれているなら条件を削除
					UnitObject	retreatUnit = getMapUnitIdObject( _at[1] );
					if( retreatUnit != null ){
						unitList.Remove( retreatUnit );
						mapEventSkipDeadUnit( retreatUnit );
						if( retreatUnit.deadAfterFlag == true ){
							retreatUnit.gameObject.SetActive( false );
						}else{
							retreatUnit.destroyAll();
						}
					}
				}else{
					//	撃破対象を判定
					deadUnit = getMapUnitIdObject( _at[1] );
					// Outside skip mode the unit is stored in the deadUnit field for
					// STATE_UNIT_DEAD_EVENT. No back state is set here.
					if( deadUnit != null ){
						//	撃破演出待ち
						setState( STATE_UNIT_DEAD_EVENT );
						//	イベントトークンｎ回実行スキップ
						mapEventOneFlag = true;
						res = true;
					}
				}
				break;
			//----------
			//	ユニットパラメータ変更
			//----------
			case	25:
				// Token 25 passes _at[2] to setUnitHp for the unit with map unit id _at[1].
				UnitObject	hpUnit = getMapUnitIdObject( _at[1] );
				if( hpUnit != null ){
					hpUnit.setUnitHp( _at[2] );
				}
				break;
			//----------
			//	敵ユニット：AIの攻撃
			//----------
			case	26:
				if( mapEventSkipFlag == true ){
					mapEventSkipAdvAfter( _at[1]-1 );
				}else{
					// Token 26 converts the 1-based adventure id and sets the back state before
					// switching to STATE_EVENT_ADV_LOAD.
					advId = _at[1]-1;
					setBackState( STATE_EVENT_MAP );
					setState( STATE_EVENT_ADV_LOAD );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	敵ユニット：AIの回復
			//----------
			case	27:
				// In token 27, _at[1] of 9999 or more, or below 0, means every unit in unitList.
				// One success roll on _at[3] picks the adventure for all of them: _at[4]-1 on
				// success, _at[5]-1 on failure. _at[1] itself is still passed to setTalkEvent.
				if( _at[1] >= 9999 || _at[1] < 0 ){
					//	全体
					int	eventAdvId = _at[4]-1;
					if( Util.successCheck( _at[3] ) == false ){
						eventAdvId = _at[5]-1;
					}
					for( int i=0; i<unitList.Count; i++ ){
						unitList[i].setTalkEvent( _at[1], _at[2], eventAdvId );
					}
				}else{
					// For a single target the unit is found by unit id (not map unit id), and its
					// roll is made only if the unit exists.
					UnitObject	unit = getUnitObjectTargetUnitId( _at[1] );
					if( unit != null ){
						int	eventAdvId = _at[4]-1;
						if( Util.successCheck( _at[3] ) == false ){
							eventAdvId = _at[5]-1;
						}
						unit.setTalkEvent( _at[1], _at[2], eventAdvId );
					}
				}
				break;
			//----------
			//	宝箱を開ける
			//----------
			case	28:
				// Token 28 skips units whose dataType is 2. From data version 26 the first value
				// is _at[3] if the player owns the unit and _at[2] if not, followed by _at[4] and
				// _at[5]. Versions 19 to 25 use _at[2] to _at[4], and older data passes 0 as the
				// third value.
				UnitObject	persuasionUnit = getMapUnitIdObject( _at[1] );
				if( persuasionUnit != null && persuasionUnit.dataType != 2 ){
					if( 26 <= stageData.dataVersion ){
						if( UserLegionData.Get().checkUnitId( persuasionUnit.getParamUnitId() ) == true ){
							persuasionUnit.setPersuasionEventParcent( _at[3], _at[4], _at[5] );
						}else{
							persuasionUnit.setPersuasionEventParcent( _at[2], _at[4], _at[5] );
						}
					}else if( 19 <= stageData.dataVersion ){
						persuasionUnit.setPersuasionEventParcent( _at[2], _at[3], _at[4] );
					}else{
						persuasionUnit.setPersuasionEventParcent( _at[2], _at[3], 0 );
					}
				}
				break;
			//----------
			//	味方ユニット情報
			//----------
			case	29:
				//	戦闘開始時の位置を記録
				EventMapChipData	callAdvArea = new EventMapChipData();
				// Token 29 records an area with an adventure id converted from 1-based, then
				// stamps that id on each chip in the area.
				callAdvArea.x = _at[1];
				callAdvArea.y = _at[2];
				callAdvArea.w = _at[3];
				callAdvArea.h = _at[4];
				callAdvArea.mapChipCallAdvEventId = _at[5]-1;
				eventMapChipDataList.Add( callAdvArea );
				//	設置エリアにIDを登録
				for( int offsetX=0; offsetX<_at[3]; offsetX++ ){
					for( int offsetY=0; offsetY<_at[4]; offsetY++ ){
						// Chips are (x+offsetX, y+offsetY) for offsets below w and h. For example,
						// x=2, y=3, w=2, h=1 marks (2,3) and (3,3). Overlapping areas add the same
						// chip to eventMapChipList again.
						MapChipObject	eventChip = map[_at[1]+offsetX][_at[2]+offsetY];
						eventChip.setMapChipCallAdvEventId( _at[5]-1 );
						eventMapChipList.Add( eventChip );
					}
				}
				break;
			//----------
			//	味方ユニット情報
			//----------
			case	30:
				//	戦闘開始時の位置を記録
				EventMapChipData	advArea = new EventMapChipData();
				// Token 30 works like token 29, but it stores an adventure id and a unit id on the
				// chip fields directly instead of through a setter.
				advArea.x = _at[1];
				advArea.y = _at[2];
				advArea.w = _at[3];
				advArea.h = _at[4];
				advArea.mapChipAdvEventId = _at[5]-1;
				advArea.mapChipAdvUnitId = _at[6];
				eventMapChipDataList.Add( advArea );
				//	設置エリアにIDを登録
				for( int offsetX=0; offsetX<_at[3]; offsetX++ ){
					for( int offsetY=0; offsetY<_at[4]; offsetY++ ){
						MapChipObject	eventChip = map[_at[1]+offsetX][_at[2]+offsetY];
						eventChip.mapChipAdvEventId = _at[5]-1;
						eventChip.mapChipAdvUnitId = _at[6];
						eventMapChipList.Add( eventChip );
					}
				}
				break;
			//----------
			//	武器選択演出
			//----------
			case	32:
				// Token 32 sets deadAdvId on the unit, converted from 1-based, and ignores missing
				// units.
				UnitObject	deadAdvUnit = getMapUnitIdObject( _at[1] );
				if( deadAdvUnit != null ){
					//	死亡演出のアドベンチャーID
					deadAdvUnit.deadAdvId = _at[2]-1;
				}
				break;
			//----------
			//	アイテム追加（武器・防具）
			//----------
			case	33:
				// Tokens 33 to 36 and 90 all go through addAdvEventData with a kind code of 0 to
				// 4. Token 33 first draws an item from lot table _at[2], and the drawn id is what
				// gets stored.
				int	treasureItemId = treasureManager.lotItem( _at[2] );
				addAdvEventData( _at[1]-1, 2, treasureItemId );
				break;
			//----------
			//	アイテム追加（カウンター）
			//----------
			case	34:
				// Token 34 stores _at[2] unchanged under kind 3.
				addAdvEventData( _at[1]-1, 3, _at[2] );
				break;
			//----------
			//	アイテム追加（杖）
			//----------
			case	35:
				// Token 35 stores _at[2] under kind 0.
				addAdvEventData( _at[1]-1, 0, _at[2] );
				break;
			//----------
			//	アイテム追加（攻撃アイテム）
			//----------
			case	36:
				// Token 36 reads its value from _at[3], not _at[2] like tokens 34 and 35.
				addAdvEventData( _at[1]-1, 1, _at[3] );
				break;
			//----------
			//	回復スポット
			//----------
			case	37:
				// Token 37 applies only from data version 17 and only when the percentage roll on
				// _at[5] passes. The area is _at[1] to _at[4].
				if( 17 <= stageData.dataVersion ){
					//	確率判定
					if( Util.successCheck( _at[5] ) == true ){
						//	何も無いチップを探す
						List<Vector2>	freePositions = new List<Vector2>();
						// Candidates are chips that hold an existing placeholder object (type
						// 42) or are empty and walkable for normal movement.
						for( int aix=_at[1]; aix<_at[1]+_at[3]; aix++ ){
							for( int aiy=_at[2]; aiy<_at[2]+_at[4]; aiy++ ){
								if( map[aix][aiy].getMapObject() != null && map[aix][aiy].getMapObject().typeId == 42 ){
									Vector2	freePosition = new Vector2( aix, aiy );
									freePositions.Add( freePosition );
								}else if( map[aix][aiy].getUnitObject() == null && map[aix][aiy].getMapObject() == null && map[aix][aiy].checkMoveCost( DefineData.MOVE_TYPE_NORMAL ) ){
									Vector2	freePosition = new Vector2( aix, aiy );
									freePositions.Add( freePosition );
								}
							}
						}
						//	抽選
						int	pickIndex = -1;
						// With no candidates, pickIndex stays -1 and nothing is created.
						if( 0 < freePositions.Count ){
							pickIndex = GlobalData.Get().getRandom( 0, freePositions.Count );
						}
						if( 0 <= pickIndex ){
							//	オブジェクト種類決定
							int	chestObjectType = 3;
							// Chest types 0 and 2 use map object type 3, and every other chest
							// type uses type 4.
							if( _at[7] == 0 || _at[7] == 2 ){
								chestObjectType = 3;
							}else{
								chestObjectType = 4;
							}
							//	処理
							MapChipObject	mapChipObject = map[(int)freePositions[pickIndex].x][(int)freePositions[pickIndex].y];
							// The object is created on the unit layer at the chosen chip's screen
							// position and then linked to that chip. Its map object id comes from
							// _at[8].
							MapObject	newObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, chestObjectType, mapChipObject.x, mapChipObject.y, map );
							//	マップオブジェクトID
							newObject.mapObjectId = _at[8];
							//	マップオブジェクトデータ設定
							newObject.setMapChipObject( mapChipObject );
							newObject.setMapObject();
							//	宝箱の設定
							int	itemId = -1;
							//	ランダム抽選から指定に変更
							if( 0 <= _at[6] ){
								// A negative _at[6] means no item is drawn, so itemId stays -1 and
								// no chest id is set.
								itemId = treasureManager.lotItem( _at[6] );
								mapChipObject.setChestId( itemId );
							}
							mapChipObject.setChestType( _at[7] );
							// Chests whose chestType is 2 or more, and chests with no item, get
							// openChest(false) right after they are created.
							if( 2 <= newObject.chestType || itemId < 0 ){
								newObject.openChest( false );
							}
							mapObjectList.Add( newObject );
						}
					}
				}
				break;
			//----------
			//	NPC（襲撃者）
			//----------
			case	38:
				// Token 38 uses the same version gate, roll and candidate search as token 37, but
				// creates map object type 5 with id _at[7] and stores the drawn item as a treasure
				// id instead of a chest id.
				if( 17 <= stageData.dataVersion ){
					//	確率判定
					if( Util.successCheck( _at[5] ) == true ){
						//	何も無いチップを探す
						List<Vector2>	freePositions = new List<Vector2>();
						for( int aix=_at[1]; aix<_at[1]+_at[3]; aix++ ){
							for( int aiy=_at[2]; aiy<_at[2]+_at[4]; aiy++ ){
								if( map[aix][aiy].getMapObject() != null && map[aix][aiy].getMapObject().typeId == 42 ){
									Vector2	freePosition = new Vector2( aix, aiy );
									freePositions.Add( freePosition );
								}else if( map[aix][aiy].getUnitObject() == null && map[aix][aiy].getMapObject() == null && map[aix][aiy].checkMoveCost( DefineData.MOVE_TYPE_NORMAL ) ){
									Vector2	freePosition = new Vector2( aix, aiy );
									freePositions.Add( freePosition );
								}
							}
						}
						//	抽選
						int	pickIndex = -1;
						if( 0 < freePositions.Count ){
							pickIndex = GlobalData.Get().getRandom( 0, freePositions.Count );
						}
						if( 0 <= pickIndex ){
							//	処理
							MapChipObject	mapChipObject = map[(int)freePositions[pickIndex].x][(int)freePositions[pickIndex].y];
							MapObject	newObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, 5, mapChipObject.x, mapChipObject.y, map );
							//	マップオブジェクトID
							newObject.mapObjectId = _at[7];
							//	マップオブジェクトデータ設定
							newObject.setMapChipObject( mapChipObject );
							newObject.setMapObject();
							//	宝箱の設定
							//	ランダム抽選から指定に変更
							if( 0 <= _at[6] ){
								int	itemId = treasureManager.lotItem( _at[6] );
								mapChipObject.setTreasureId( itemId );
							}
							mapObjectList.Add( newObject );
						}
					}
				}
				break;
			//----------
			//	戦闘セットアップ
			//----------
			case	39:
				//	対象マップオブジェクトを参照
				int	objectType = 0;
				// Token 39 maps _at[3] to an object type: 0 gives 7, 1 gives 8, and any other
				// value gives 27. All three use the overload that takes "MAP_01", -1 and 0.
				if( _at[3] == 0 ){
					objectType = 7;
				}else if( _at[3] == 1 ){
					objectType = 8;
				}else{
					//	戦闘パラメータ追加型
					objectType = 27;
				}
				MapChipObject	setupChip = map[_at[1]][_at[2]];
				MapObject	setupObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, objectType, setupChip.x, setupChip.y, "MAP_01", -1, 0, map );
				setupObject.setMapChipObject( setupChip );
				setupObject.setMapObject();
				mapObjectList.Add( setupObject );
				break;
			//----------
			//	戦闘開始
			//----------
			case	40:
				// Token 40 takes the object type from _at[4] directly. Types 7 and 8 use the same
				// extended overload as token 39. The object gets id _at[3] and is passed to
				// setHouseObject.
				MapChipObject	placeChip = map[_at[1]][_at[2]];
				MapObject	placeObject;
				if( _at[4] == 7 || _at[4] == 8 ){
					placeObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, _at[4], placeChip.x, placeChip.y, "MAP_01", -1, 0, map );
				}else{
					placeObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, _at[4], placeChip.x, placeChip.y, map );
				}
				placeObject.setMapChipObject( placeChip );
				placeObject.setMapObject();
				placeObject.setMapObjectId( _at[3] );
				mapObjectList.Add( placeObject );
				setHouseObject( placeObject );
				break;
			//----------
			//	戦闘開始（マップオブジェクト削除）
			//----------
			case	41:
				//	削除
				MapObject	removeObject = getMapObjectMapId( _at[1] );
				// Token 41 removes the object from mapObjectList before deleting it. An unknown id
				// is ignored.
				if( removeObject != null ){
					mapObjectList.Remove( removeObject );
					removeObject.delete();
				}
				break;
			//----------
			//	戦闘開始
			//----------
			case	42:
				// Token 42 only switches state, with the back state set first, and does nothing
				// while skipping.
				if( mapEventSkipFlag == true ){
				}else{
					setBackState( STATE_EVENT_MAP );
					//	ユニット戦闘ステージ終了待ちに設定
					setState( STATE_EVENT_MAP_WAIT_UNIT_RETREAT );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	戦闘終了（対象指定）
			//----------
			case	43:
				// Token 43 acts only on a living unit and removes its lose-condition entries
				// first. While skipping, the unit is destroyed. From data version 41, _at[2] picks
				// the outcome: 0 destroys, 1 plays STATE_RETREAT, and any other value plays
				// STATE_RETREAT_2. Older data always plays STATE_RETREAT.
				UnitObject	retreatTarget = getMapUnitIdObject( _at[1] );
				if( retreatTarget != null && retreatTarget.checkDead() == false ){
					//	救出条件削除
					if( loseConditionsTarget != null && 0 < loseConditionsTarget.Count ){
						for( int i=loseConditionsTarget.Count-1; 0<=i; i-- ){
							if( retreatTarget.getMapUnitId() == loseConditionsTarget[i] ){
								//	対象のユニットが撤退したので終了
								loseConditionsTarget.RemoveAt( i );
							}
						}
					}
					if( mapEventSkipFlag == true ){
						unitList.Remove( retreatTarget );
						retreatTarget.destroyAll();
					}else{
						//	退却演出
						if( 41 <= stageData.dataVersion ){
							if( _at[2] == 0 ){
								unitList.Remove( retreatTarget );
								retreatTarget.destroyAll();
							}else if( _at[2] == 1 ){
								retreatTarget.setState( UnitObject.STATE_RETREAT );
							}else{
								retreatTarget.setState( UnitObject.STATE_RETREAT_2 );
							}
						}else{
							retreatTarget.setState( UnitObject.STATE_RETREAT );
						}
					}
				}
				break;
			//----------
			//	戦闘終了（ユーザーユニット孤立）
			//----------
			case	44:
				if( mapEventSkipFlag == true ){
					// Token 44 picks living allies by attributeColorId. The backward loop means
					// removing a unit does not shift units that have not been visited yet.
					for( int i=unitList.Count-1; 0<=i; i-- ){
						if( unitList[i].attributeColorId == UnitObject.ATTRIBUTE_ALLY && unitList[i].checkDead() == false ){
							UnitObject	removeUnit = unitList[i];
							unitList.Remove( removeUnit );
							removeUnit.destroyAll();
						}
					}
				}else{
					// Outside skip mode, _at[1] picks destroy, retreat or retreat 2 as in token
					// 43, with the same version 41 gate.
					for( int i=unitList.Count-1; 0<=i; i-- ){
						if( unitList[i].attributeColorId == UnitObject.ATTRIBUTE_ALLY && unitList[i].checkDead() == false ){
							if( 41 <= stageData.dataVersion ){
								//	退却演出
								if( _at[1] == 0 ){
									UnitObject	removeUnit = unitList[i];
									unitList.Remove( removeUnit );
									removeUnit.destroyAll();
								}else if( _at[1] == 1 ){
									unitList[i].setState( UnitObject.STATE_RETREAT );
								}else{
									unitList[i].setState( UnitObject.STATE_RETREAT_2 );
								}
							}else{
								unitList[i].setState( UnitObject.STATE_RETREAT );
							}
						}
					}
				}
				break;
			//----------
			//	戦闘終了（ドール死亡）
			//----------
			case	45:
				// Token 45 targets living friends by attributeColorId, leaves out object units,
				// and removes any lose-condition entries for them before they leave.
				for( int i=unitList.Count-1; 0<=i; i-- ){
					if( unitList[i].attributeColorId == UnitObject.ATTRIBUTE_FRIEND && unitList[i].checkDead() == false && unitList[i].checkObject() == false ){
						//	救出条件削除
						if( loseConditionsTarget != null && 0 < loseConditionsTarget.Count ){
							for( int j=loseConditionsTarget.Count-1; 0<=j; j-- ){
								if( unitList[i].getMapUnitId() == loseConditionsTarget[j] ){
									//	対象のユニットが撤退したので終了
									loseConditionsTarget.RemoveAt( j );
								}
							}
						}
						//	退却演出
						if( mapEventSkipFlag == true ){
							UnitObject	removeUnit = unitList[i];
							unitList.Remove( removeUnit );
							removeUnit.destroyAll();
						}else{
							if( 41 <= stageData.dataVersion ){
								if( _at[1] == 0 ){
									UnitObject	removeUnit = unitList[i];
									unitList.Remove( removeUnit );
									removeUnit.destroyAll();
								}else if( _at[1] == 1 ){
									unitList[i].setState( UnitObject.STATE_RETREAT );
								}else{
									unitList[i].setState( UnitObject.STATE_RETREAT_2 );
								}
							}else{
								unitList[i].setState( UnitObject.STATE_RETREAT );
							}
						}
					}
				}
				break;
			//----------
			//	戦闘終了（敵孤立）
			//----------
			case	46:
				// Token 46 targets living enemies that are not objects. It checks attribute, not
				// attributeColorId as tokens 44 and 45 do.
				if( mapEventSkipFlag == true ){
					for( int i=unitList.Count-1; 0<=i; i-- ){
						if( unitList[i].attribute == UnitObject.ATTRIBUTE_ENEMY && unitList[i].checkDead() == false && unitList[i].checkObject() == false ){
							UnitObject	removeUnit = unitList[i];
							unitList.Remove( removeUnit );
							removeUnit.destroyAll();
						}
					}
				}else{
					for( int i=unitList.Count-1; 0<=i; i-- ){
						if( unitList[i].attribute == UnitObject.ATTRIBUTE_ENEMY && unitList[i].checkDead() == false && unitList[i].checkObject() == false ){
							//	退却演出
							if( 41 <= stageData.dataVersion ){
								if( _at[1] == 0 ){
									UnitObject	removeUnit = unitList[i];
									unitList.Remove( removeUnit );
									removeUnit.destroyAll();
								}else if( _at[1] == 1 ){
									unitList[i].setState( UnitObject.STATE_RETREAT );
								}else{
									unitList[i].setState( UnitObject.STATE_RETREAT_2 );
								}
							}else{
								unitList[i].setState( UnitObject.STATE_RETREAT );
							}
						}
					}
				}
				break;
			//----------
			//	戦闘終了
			//----------
			case	47:
				// Token 47 has no effect. Tokens 65, 78, 79, 166 and 184 are also empty cases.
				break;
			//----------
			//	ステージクリア条件表示
			//----------
			case	48:
				if( mapEventSkipFlag == true ){
				}else{
					// Token 48 shows the clear-condition screen and returns to event processing.
					// It does nothing while skipping.
					setBackState( STATE_EVENT_MAP );
					setState( STATE_STAGE_CLEAR_CONDITION );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	勝敗条件の初期化
			//----------
			case	49:
				// Token 49 resets the win and lose conditions through clearWinLoseCondition.
				clearWinLoseCondition();
				break;
			//----------
			//	勝利条件（撃破対象）
			//----------
			case	50:
				// Condition lists are created on first use. Repeated tokens add duplicate ids
				// without any check, and tokens 54, 57, 58 and 84 follow the same pattern.
				if( winConditionsTarget == null ){
					winConditionsTarget = new List<int>();
				}
				winConditionsTarget.Add( _at[1] );
				break;
			//----------
			//	勝利条件（到達エリア）
			//----------
			case	51:
				if( winConditionsArrive == null ){
					winConditionsArrive = new List<ConditionsArriveData>();
				}
				// winArea is declared without new and filled field by field. C# allows this only
				// for a struct, so every field must be set before the Add.
				ConditionsArriveData	winArea;
				winArea.x = _at[1];
				winArea.y = _at[2];
				winArea.w = _at[3];
				winArea.h = _at[4];
				winArea.id = _at[5];
				winConditionsArrive.Add( winArea );
				break;
			//----------
			//	勝利条件（段階判定）
			//----------
			case	52:
				// Token 52 turns on the step win condition with no target unit, using -1. Token
				// 162 sets the same fields with a target map id, and its type comes from _at[2]
				// instead.
				winConditionStep = true;
				winStepFlag = false;
				winStepType = _at[1];
				winStepTargetUnitMapId = -1;
				break;
			//----------
			//	敗北条件（死亡対象）
			//----------
			case	54:
				if( loseConditionsTarget == null ){
					loseConditionsTarget = new List<int>();
				}
				loseConditionsTarget.Add( _at[1] );
				break;
			//----------
			//	敗北条件（到達エリア）
			//----------
			case	55:
				if( loseConditionsArrive == null ){
					loseConditionsArrive = new List<ConditionsArriveData>();
				}
				ConditionsArriveData	loseArea;
				loseArea.x = _at[1];
				loseArea.y = _at[2];
				loseArea.w = _at[3];
				loseArea.h = _at[4];
				loseArea.id = _at[5];
				loseConditionsArrive.Add( loseArea );
				break;
			//----------
			//	敗北条件（ターン）
			//----------
			case	56:
				// Token 56 overwrites any earlier lose turn. Token 53 does the same for the win
				// turn.
				loseConditionsTurn = _at[1];
				break;
			//----------
			//	ステージ開始へ
			//----------
			case	59:
				if( mapEventSkipFlag == true ){
				}else{
					// Token 59 enters STATE_STAGE_START without setting a back state, and does
					// nothing while skipping.
					setState( STATE_STAGE_START );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	ステージクリアへ
			//----------
			case	60:
				// Token 60 turns skip mode off and enters stage clear in both modes.
				if( mapEventSkipFlag == true ){
					mapEventSkipFlag = false;
				}
				setState( STATE_STAGE_CLEAR );
				//	イベントトークンｎ回実行スキップ
				mapEventOneFlag = true;
				res = true;
				break;
			//----------
			//	イベント戦闘
			//----------
			case	61:
				// Token 61 stores both units, their damage values and their attack types, then
				// loads the event battle.
				if( mapEventSkipFlag == true ){
				}else{
					//	戦闘終了処理へ
					eventBattleAllyUnitId = _at[1];
					eventBattleEnemyUnitId = _at[2];
					eventBattleAllyDamage = _at[3];
					eventBattleEnemyDamage = _at[4];
					eventBattleAllyAttackType = _at[5];
					eventBattleEnemyAttackType = _at[6];
					// The battle skip choice from _at[7] is read only from data version 51, where
					// 0 means skip. Older data always skips.
					if( 51 <= stageData.dataVersion ){
						if( _at[7] == 0 ){
							eventBattleSkipFlag = true;
						}else{
							eventBattleSkipFlag = false;
						}
					}else{
						eventBattleSkipFlag = true;
					}
					setBackState( STATE_EVENT_MAP );
					setState( STATE_EVENT_BATTLE_LOADING );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	BGM変更
			//----------
			case	62:
				// Token 62 plays field BGM _at[1] with false as the second argument. Token 63
				// pauses with 0.5f, and token 64 only sets battleBgmSkipOrder.
				soundManager.playBgmField( _at[1], false );
				break;
			//----------
			//	扉
			//----------
			case	63:
				soundManager.pauseBgmField( 0.5f );
				break;
			//----------
			//	戦闘BGM変更（アドベンチャーから戦闘画面へ）
			//----------
			case	64:
				battleBgmSkipOrder = true;
				break;
			//----------
			//	チュートリアル
			//----------
			case	66:
				// The tutorial key is the selected stage data id, a dash and _at[1]. For example,
				// stage data id 12 with _at[1]=3 gives "12-3". It applies only from data version
				// 12, and res is true only when setTutorial returns true.
				if( 12 <= stageData.dataVersion && TutorialWindow.checkTutorialData( GlobalData.Get().selectStageDataId+"-"+_at[1] ) == true ){
					if( setTutorial( _at[1], _at[2] ) == true ){
						//	イベントトークンｎ回実行スキップ
						mapEventOneFlag = true;
						//	イベント終了
						res = true;

					}
				}
				break;
			//----------
			//	カットイン入力待ち
			//----------
			case	67:
				// Token 67 turns skip mode off, finishes the stage with stageClearState and sets
				// mapEventFinishState to -1. It returns true without setting mapEventOneFlag.
				if( mapEventSkipFlag == true ){
					mapEventSkipFlag = false;
				}
				stageFinish( stageClearState );
				mapEventFinishState = -1;
				res = true;
				break;
			//----------
			//	判定条件（ドロップフラグ消化判定）
			//----------
			case	57:
				// Tokens 57 and 58 collect text ids for the win and lose condition displays.
				if( winConditionText == null ){
					winConditionText = new List<int>();
				}
				winConditionText.Add( _at[1] );
				break;
			//----------
			//	ドロップフラグ
			//----------
			case	58:
				if( loseConditionText == null ){
					loseConditionText = new List<int>();
				}
				loseConditionText.Add( _at[1] );
				break;
			//----------
			//	鬼占拠のシーン移動
			//----------
			case	65:
				break;
			//----------
			//	勝利条件（ターン）
			//----------
			case	53:
				winConditionsTurn = _at[1];
				break;
			//----------
			//	黒画面からのフェードイン
			//----------
			case	68:
				// Token 68 clears duringFadeFlag and calls fade.fadeOut with _at[1]. The duration
				// is _at[2] tenths of a second and is not divided by game speed, unlike camera
				// moves. While skipping, the fade object is only deactivated.
				duringFadeFlag = false;
				if( mapEventSkipFlag == true ){
					fade.gameObject.SetActive( false );
				}else{
					fade.Init();
					fade.alpha_in = 1;
					fade.time = _at[2]/10.0f;
					fade.fadeOut( _at[1] );
					//	フェード終了待ち
					setState( STATE_EVENT_MAP_WAIT_SCREEN_FADE_IN );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	黒画面へのフェードアウト
			//----------
			case	69:
				// Token 69 sets duringFadeFlag, hides the action window text and calls fade.fadeIn
				// with the same argument layout as token 68.
				duringFadeFlag = true;
				if( mapEventSkipFlag == true ){
					fade.gameObject.SetActive( false );
				}else{
					uiActWindow.setActiveText( false );
					fade.Init();
					fade.alpha_in = 1;
					fade.time = _at[2]/10.0f;
					fade.fadeIn( _at[1] );
					//	フェード終了待ち
					setState( STATE_EVENT_MAP_WAIT_SCREEN_FADE_OUT );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	禁止ユニット
			//----------
			case	70:
				// Tokens 70 and 71 pass a unit id to the sortie preparation window as banned or
				// forced.
				uiSortiePrepareWindow.setSortieBanUnitId( _at[1] );
				break;
			//----------
			//	強制ユニット
			//----------
			case	71:
				uiSortiePrepareWindow.setSortieForceUnitId( _at[1] );
				break;
			//----------
			//	素材連結
			//----------
			case	72:
				// The three item-condition lists grow together, so one index refers to the item
				// id, its counter starting at 0, and its target count.
				winConditionItemId.Add( _at[1] );
				winConditionItemCounter.Add( 0 );
				winConditionItemMax.Add( _at[2] );
				break;
			//----------
			//	対象の名前変更
			//----------
			case	73:
				UnitObject	renameUnit = getMapUnitIdObject( _at[1] );
				if( renameUnit != null && renameUnit.checkDead() == false ){
					// The new name comes from the stage string table at index _at[2], and the
					// index is passed along too. Dead units are left alone.
					renameUnit.setParamName( stageData.strList[_at[2]], _at[2] );
				}
				break;
			//----------
			//	対象の名前変更解除
			//----------
			case	74:
				UnitObject	nameResetUnit = getMapUnitIdObject( _at[1] );
				if( nameResetUnit != null && nameResetUnit.checkDead() == false ){
					// Calling setParamName with no arguments is the reset used by token 74.
					nameResetUnit.setParamName();
				}
				break;
			//----------
			//	昇級制度イベント
			//----------
			case	75:
				// Token 75 takes the unit off its chip and places it by tile coordinates times
				// MAP_CHIP_SIZE, with y negated. With a chip size of 32, (3, 2) gives (96, -64).
				// Only in-map coordinates also get a chip.
				UnitObject	warpUnit = getMapUnitIdObject( _at[3] );
				if( warpUnit != null ){
					//	仮登録
					warpUnit.deleteUnitObject();
					warpUnit.setNowMapChip( null );
					warpUnit.setXY( _at[1]*DefineData.MAP_CHIP_SIZE, -_at[2]*DefineData.MAP_CHIP_SIZE );
					//	マップに存在するなら座標修正
					if( 0 <= _at[1] && _at[1] < map.Count && 0 <= _at[2] && _at[2] < map[0].Count ){
						MapChipObject	warpChip = map[_at[1]][_at[2]];
						warpUnit.setXY( warpChip.x, warpChip.y );
						warpUnit.setNowMapChip( warpChip );
						warpUnit.setUnitObject( true );
					}
				}
				break;
			//----------
			//	昇級制度イベント
			//----------
			case	76:
				// While skipping, token 76 warps the unit only when the target is inside the map.
				// Otherwise the unit is left off its old chip with no new one.
				if( mapEventSkipFlag == true ){
					//	即時
					mapEventTargetUnitObject = getMapUnitIdObject( _at[3] );
					if( mapEventTargetUnitObject != null ){
						mapEventTargetUnitObject.deleteUnitObject();
						if( 0 <= _at[1] && _at[1] < map.Count && 0 <= _at[2] && _at[2] < map[0].Count ){
							MapChipObject	warpChip = map[_at[1]][_at[2]];
							mapEventTargetUnitObject.setXY( warpChip.x, warpChip.y );
							mapEventTargetUnitObject.setNowMapChip( warpChip );
							mapEventTargetUnitObject.setUnitObject( true );
						}
					}
				}else{
					//	移動イベント
					mapEventTargetUnitObject = getMapUnitIdObject( _at[3] );
					// Outside skip mode the unit walks to an absolute target at speed _at[4].
					// Camera modes 0 and 2 match token 22, but other values neither wait nor set
					// moveAfterExecFlag.
					if( mapEventTargetUnitObject != null ){
						mapEventTargetUnitObject.deleteUnitObject();
						mapEventTargetUnitObject.setMoveSpeed( _at[4] );
						mapEventTargetUnitObject.setMovePositionAbsolutely( _at[1], _at[2] );
						//	移動モーション
						if( _at[5] == 0 ){
							//	カメラ誘導
							setMapMove( _at[1], _at[2], 2f );
							//	カメラ誘導完了待ち
							setState( STATE_EVENT_MAP_WAIT_UNIT_MOVE );
							setBackState( STATE_EVENT_MAP );
							//	イベントトークンｎ回実行スキップ
							mapEventOneFlag = true;
							res = true;
						}else if( _at[5] == 2 ){
							//	カメラは対象を追いかける
							//	カメラ誘導完了待ち
							setState( STATE_EVENT_MAP_WAIT_UNIT_MOVE );
							setBackState( STATE_EVENT_MAP );
							//	イベントトークンｎ回実行スキップ
							mapEventOneFlag = true;
							res = true;
						}
					}
				}
				break;
			//----------
			//	効果音再生
			//----------
			case	77:
				if( mapEventSkipFlag == true ){
				}else{
					// The sound effect plays only when GlobalData has a sound manager and skip
					// mode is off.
					if( GlobalData.Get().soundManager != null ){
						GlobalData.Get().soundManager.playSe( _at[1], 0.0f, 0.0f, 1.0f, 0.0f, 0 );
					}
				}
				break;
			//----------
			//	重要シーン（発言後にゲームオーバー無視）
			//----------
			case	78:
				break;
			//----------
			//	コンティ（データ確保）
			//----------
			case	79:
				break;
			//----------
			//	連結ステージクリアへ
			//----------
			case	80:
				// Token 80 enters the connected-stage clear state. The next stage id from the
				// string table is stored only if none has been set yet.
				setState( STATE_CONNECT_STAGE_CLEAR_2 );
				if( continueStageNextStageId == null ){
					continueStageNextStageId = GlobalData.Get().stageData.strList[_at[1]];
				}
				//	イベントトークンｎ回実行スキップ
				mapEventOneFlag = true;
				res = true;
				break;
			//----------
			//	戦闘画面のウィンドウを閉じる
			//----------
			case	81:
				// Token 81 closes both battle windows and changes no state.
				uiActiveBattleWindow.close();
				uiActWindow.close();
				break;
			//----------
			//	メッセージ表示
			//----------
			case	82:
				if( mapEventSkipFlag == true ){
				}else{
					//	名前と発言を取得
					int	row = 1;
					// The message height is chosen from a line count that starts at 1 and adds one
					// per newline found from index 1 on. It stops once the count passes 10. For
					// example, "A\nB\nC" gives 3 rows, and very long texts stop at 11.
					int	serch = 0;
					string	messageText = GlobalData.Get().stageData.strList[_at[1]];
					//	文章の長さを取得
					while( true ){
						serch = messageText.IndexOf( "\n", serch+1 );
						if( serch < 0 ){
							break;
						}
						row++;
						if( 10 < row ){
							break;
						}
					}
					//	イベント開始
					messageWindow = MessageWindow.CreateObject( GlobalData.Get().uiPanel.gameObject, messageText, MessageWindow.getHeight( row ), false );
					// _at[2] sets the window's vertical position, and the message wait returns to
					// event processing.
					messageWindow.setY( _at[2] );
					//	メッセージの終了待ち
					setState( STATE_WAIT_MESSAGE );
					setBackState( STATE_EVENT_MAP );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	指定ユニットのHPゲージとアクションアイコンを消す
			//----------
			case	83:
				// Token 83 hides the HP gauge and deletes the unit's battle icon from both the
				// window and the unit.
				UnitObject	hideUnit = getMapUnitIdObject( _at[1] );
				if( hideUnit != null ){
					//	HPゲージを消す
					hideUnit.setHpGaugeDraw( false );
					//	アクションアイコン削除
					uiActiveBattleWindow.deleteIcon( hideUnit.getUiActiveBattleIcon() );
					hideUnit.deleteUiActiveBattleIcon();
				}
				break;
			//----------
			//	敗北条件を加える
			//----------
			case	84:
				if( loseConditionsTargetUnitId == null ){
					loseConditionsTargetUnitId = new List<int>();
				}
				loseConditionsTargetUnitId.Add( _at[1] );
				break;
			//----------
			//	トリガー系イベント実行
			//----------
			case	86:
				//	トリガーイベントｎ回実行スキップ
				triggerEventId = _at[1];
				// Trigger event _at[1] is run repeatedly while triggerEventId is 0 or more. The
				// loop ends on the first run that returns true, or when triggerEventId becomes
				// negative.
				while( 0 <= triggerEventId ){
					bool	triggerResult = exeTriggerEvent( triggerEventId );
					if( triggerResult == true ){
						// The back state is first set to event processing. If triggerEventId is
						// still 0 or more, it is replaced by STATE_TRIGGER_EVENT. res is set only
						// outside skip mode.
						setBackState( STATE_EVENT_MAP );
						if( 0 <= triggerEventId ){
							//	トリガーイベント呼び出し時の戻り場所に指定
							setBackState( STATE_TRIGGER_EVENT );
						}
						if( mapEventSkipFlag == true ){
						}else{
							//	トリガー継続するので終了
							//	イベントトークンｎ回実行スキップ
							mapEventOneFlag = true;
							res = true;
						}
						break;
					}
				}
				break;
			//----------
			//	マップチップにトリガーイベント登録
			//----------
			case	87:
				// Tokens 87 and 88 stamp a trigger event and unit id into the first or second
				// trigger slot of every chip in the area. This lets one chip hold two triggers.
				EventMapChipData	firstTriggerArea = new EventMapChipData();
				firstTriggerArea.x = _at[1];
				firstTriggerArea.y = _at[2];
				firstTriggerArea.w = _at[3];
				firstTriggerArea.h = _at[4];
				firstTriggerArea.mapChipTriggerEventUnitId_1 = _at[5];
				firstTriggerArea.mapChipTriggerEventId_1 = _at[6];
				eventMapChipDataList.Add( firstTriggerArea );
				//	設置エリアにIDを登録
				for( int offsetX=0; offsetX<_at[3]; offsetX++ ){
					for( int offsetY=0; offsetY<_at[4]; offsetY++ ){
						MapChipObject	eventChip = map[_at[1]+offsetX][_at[2]+offsetY];
						eventChip.mapChipTriggerEventId_1 = _at[6];
						eventChip.mapChipTriggerEventUnitId_1 = _at[5];
						eventMapChipList.Add( eventChip );
					}
				}
				break;
			//----------
			//	マップチップにトリガーイベント登録（２）
			//----------
			case	88:
				EventMapChipData	secondTriggerArea = new EventMapChipData();
				secondTriggerArea.x = _at[1];
				secondTriggerArea.y = _at[2];
				secondTriggerArea.w = _at[3];
				secondTriggerArea.h = _at[4];
				secondTriggerArea.mapChipTriggerEventUnitId_2 = _at[5];
				secondTriggerArea.mapChipTriggerEventId_2 = _at[6];
				eventMapChipDataList.Add( secondTriggerArea );
				//	設置エリアにIDを登録
				for( int offsetX=0; offsetX<_at[3]; offsetX++ ){
					for( int offsetY=0; offsetY<_at[4]; offsetY++ ){
						MapChipObject	eventChip = map[_at[1]+offsetX][_at[2]+offsetY];
						eventChip.mapChipTriggerEventId_2 = _at[6];
						eventChip.mapChipTriggerEventUnitId_2 = _at[5];
						eventMapChipList.Add( eventChip );
					}
				}
				break;
			//----------
			//	ユニット死亡後のイベント
			//----------
			case	89:
				if( deadTriggerEventList == null ){
					deadTriggerEventList = new List<triggerUnitEventData>();
				}
				// Token 89 registers a death trigger for unit _at[1] with state 0 and no map id.
				triggerUnitEventData	deadTrigger = default( triggerUnitEventData );
				deadTrigger.state = 0;
				deadTrigger.unitId = _at[1];
				deadTrigger.eventId = _at[2];
				deadTriggerEventList.Add( deadTrigger );
				break;
			//----------
			//	ユニットの移動終了後のアドベンチャー
			//----------
			case	90:
				addAdvEventData( _at[1]-1, 4, _at[2] );
				break;
			//----------
			//	指定ターン後のトリガーイベント
			//----------
			case	91:
				// The turn is made absolute: on turn 4, _at[1]=2 schedules trigger _at[2] for turn
				// 6.
				addTriggerEventWaitTurn( turn+_at[1], _at[2] );
				break;
			//----------
			//	調べる時のトリガーイベント
			//----------
			case	92:
				// From data version 19, examine triggers take seven values. Older data passes 0 in
				// the sixth position.
				if( 19 <= stageData.dataVersion ){
					addTriggerEventExamine( _at[1], _at[2], _at[3], _at[4], _at[5], _at[6], _at[7] );
				}else{
					addTriggerEventExamine( _at[1], _at[2], _at[3], _at[4], _at[5], 0, _at[6] );
				}
				break;
			//----------
			//	マップオブジェクトを調べる時のトリガーイベント
			//----------
			case	93:
				MapObject	examineObject = getMapObjectMapId( _at[1] );
				if( examineObject != null ){
					// For map-object examine triggers, version 19 adds a middle value. Older data
					// passes 0 there.
					if( 19 <= stageData.dataVersion ){
						addTriggerEventExamine( examineObject, _at[2], _at[3], _at[4] );
					}else{
						addTriggerEventExamine( examineObject, _at[2], 0, _at[3] );
					}
				}
				break;
			//----------
			//	宝箱を開けた後のトリガーイベント
			//----------
			case	94:
				// Tokens 94 and 125 both add to openChestTriggerEventList, and only token 125
				// fills mapId.
				if( openChestTriggerEventList == null ){
					openChestTriggerEventList = new List<triggerUnitEventData>();
				}
				triggerUnitEventData	chestTrigger = default( triggerUnitEventData );
				chestTrigger.unitId = _at[1];
				chestTrigger.eventId = _at[2];
				openChestTriggerEventList.Add( chestTrigger );
				break;
			//----------
			//	戦闘後のトリガーイベント
			//----------
			case	95:
				if( battleTriggerEventList == null ){
					battleTriggerEventList = new List<triggerUnitEventData>();
				}
				triggerUnitEventData	battleTrigger = default( triggerUnitEventData );
				battleTrigger.unitId = _at[1];
				battleTrigger.eventId = _at[2];
				// Tokens 95 and 96 share battleTriggerEventList. mapId 0 marks a normal battle
				// trigger and 1 a map-attack trigger.
				battleTrigger.mapId = 0;
				battleTriggerEventList.Add( battleTrigger );
				break;
			//----------
			//	マップ攻撃演出の終了後のトリガーイベント
			//----------
			case	96:
				if( battleTriggerEventList == null ){
					battleTriggerEventList = new List<triggerUnitEventData>();
				}
				triggerUnitEventData	mapAttackTrigger = default( triggerUnitEventData );
				mapAttackTrigger.unitId = _at[1];
				mapAttackTrigger.eventId = _at[2];
				mapAttackTrigger.mapId = 1;
				battleTriggerEventList.Add( mapAttackTrigger );
				break;
			//----------
			//	ユニットポップ
			//----------
			case	97:
				// From here on, many kinds only store the whole token in triggerEventList under an
				// event id. That id's position in _at differs by kind.
				triggerEventList.Add( _at[6], _at );
				break;
			//----------
			//	ユニットポップ終了待ち
			//----------
			case	98:
				// Token 98 reads its key from _at[7] from data version 19, and from _at[5] before
				// that.
				if( 19 <= stageData.dataVersion ){
					triggerEventList.Add( _at[7], _at );
				}else{
					triggerEventList.Add( _at[5], _at );
				}
				break;
			//----------
			//	ユニット蘇生
			//----------
			case	99:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	ユニット蘇生終了待ち
			//----------
			case	100:
				triggerEventList.Add( _at[9], _at );
				break;
			//----------
			//	ユニット蘇生終了待ち
			//----------
			case	101:
				triggerEventList.Add( _at[8], _at );
				break;
			//----------
			//	説得演出窓
			//----------
			case	102:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	説得演出窓
			//----------
			case	103:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	説得演出窓（成功）
			//----------
			case	104:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	説得演出窓（失敗1）
			//----------
			case	105:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	説得演出窓（失敗2）
			//----------
			case	106:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	説得演出窓（失敗3）
			//----------
			case	107:
				if( 25 <= stageData.dataVersion ){
					// Token 107 moved its key from _at[2] to _at[3] at data version 25.
					triggerEventList.Add( _at[3], _at );
				}else{
					triggerEventList.Add( _at[2], _at );
				}
				break;
			//----------
			//	説得演出窓（失敗4）
			//----------
			case	108:
				triggerEventList.Add( _at[4], _at );
				break;
			//----------
			//	説得演出窓（去る）
			//----------
			case	109:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	説得演出窓（対象照準）
			//----------
			case	110:
				triggerEventList.Add( _at[4], _at );
				break;
			//----------
			//	マップ設置になりました
			//----------
			case	111:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	続行しますか（YES）
			//----------
			case	112:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	ステージクリアヒストリーに登録
			//----------
			case	113:
				triggerEventList.Add( _at[9], _at );
				break;
			//----------
			//	コンティニューポップ
			//----------
			case	114:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	コンティニューポップ（YES）
			//----------
			case	115:
				if( 20 <= stageData.dataVersion ){
					// Token 115 moved its key from _at[2] to _at[3] at data version 20.
					triggerEventList.Add( _at[3], _at );
				}else{
					triggerEventList.Add( _at[2], _at );
				}
				break;
			//----------
			//	コンティニュー演出
			//----------
			case	116:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	トリガーイベント終了待ち
			//----------
			case	117:
				// Token 117 waits for trigger event _at[1] and returns true without setting
				// mapEventOneFlag.
				mapEventWaitState = MAP_EVENT_WAIT_TRIGGER_EVENT;
				mapEventWaitTriggerEventId = _at[1];
				res = true;
				break;
			//----------
			//	出撃条件登録
			//----------
			case	118:
				if( setSortieConditionList == null ){
					setSortieConditionList = new List<int>();
				}
				setSortieConditionList.Add( _at[1] );
				break;
			//----------
			//	環境音オブジェクト生成
			//----------
			case	119:
				// Only _at[1]=2 creates the ambient sound object, and only once, because an
				// existing one is kept.
				if( _at[1] == 2 ){
					if( environSoundObject == null ){
						environSoundObject = EnvironSoundObject.CreateObject( gameObject, 0 );
					}
				}
				break;
			//----------
			//	連結ステージクリア（勝利条件判定を有効にする）
			//----------
			case	120:
				// Token 120 turns on win-condition checking and also registers its token under
				// _at[1].
				winConditionTrigger = true;
				triggerEventList.Add( _at[1], _at );
				break;
			//----------
			//	連結ステージセーブ
			//----------
			case	121:
				triggerEventList.Add( _at[1], _at );
				break;
			//----------
			//	マップコンティニュー
			//----------
			case	122:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	マップ説得（お金を使うかい？）
			//----------
			case	123:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	気力回復スポット
			//----------
			case	124:
				triggerEventList.Add( _at[1], _at );
				break;
			//----------
			//	回復スポット
			//----------
			case	125:
				if( openChestTriggerEventList == null ){
					openChestTriggerEventList = new List<triggerUnitEventData>();
				}
				triggerUnitEventData	chestMapTrigger = default( triggerUnitEventData );
				chestMapTrigger.unitId = _at[1];
				chestMapTrigger.mapId = _at[2];
				chestMapTrigger.eventId = _at[3];
				openChestTriggerEventList.Add( chestMapTrigger );
				break;
			//----------
			//	HP割合によるトリガーイベント
			//----------
			case	126:
				// Token 126 keeps one HP-percentage trigger. A later token replaces the unit,
				// percentage and event.
				unitHpParcentTriggerEventId = _at[3];
				unitHpParcentTriggerEventUnitId = _at[1];
				unitHpParcentTriggerEventHpParcent = _at[2];
				break;
			//----------
			//	呼び出しトリガーイベント
			//----------
			case	127:
				// Token 127 passes seven values to addTriggerEventCall. Token 128 uses the
				// map-object overload with three.
				addTriggerEventCall( _at[1], _at[2], _at[3], _at[4], _at[5], _at[6], _at[7] );
				break;
			//----------
			//	マップオブジェクトの呼び出しトリガーイベント
			//----------
			case	128:
				MapObject	callObject = getMapObjectMapId( _at[1] );
				if( callObject != null ){
					addTriggerEventCall( callObject, _at[2], _at[3], _at[4] );
				}
				break;
			//----------
			//	左回復スポットのポップアップ
			//----------
			case	129:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	左回復スポットのポップアップ
			//----------
			case	130:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	動画を見ますか
			//----------
			case	131:
				triggerEventList.Add( _at[4], _at );
				break;
			//----------
			//	会話割り込み
			//----------
			case	132:
				triggerEventList.Add( _at[6], _at );
				break;
			//----------
			//	会話割り込み
			//----------
			case	133:
				triggerEventList.Add( _at[6], _at );
				break;
			//----------
			//	宝石の購入
			//----------
			case	134:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	メッセージウィンドウ表示
			//----------
			case	135:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	会話条件
			//----------
			case	136:
				//	condition 表示したメッセージ主が死亡したら条件解除判定
				winConditionTalkUnitId = _at[1];
				//	condition 指定したターゲットが死亡したら条件解除判定
				winConditionTalkTargetMapUnitId = _at[2];
				// The talk condition starts unmet each time token 136 runs.
				winConditionTalkFlag = false;
				break;
			//----------
			//	敵全滅でクリア
			//----------
			case	137:
				//	味方が全滅してもクリア判定を有効にする
				winConditionEnemyAllDeadFlag = true;
				// Token 137 only sets winConditionEnemyAllDeadFlag.
				break;
			//----------
			//	つづきからのリトライ
			//----------
			case	138:
				triggerEventList.Add( _at[4], _at );
				break;
			//----------
			//	マップ揺れ
			//----------
			case	139:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	カメラを対象へ移動(ロスト道中の罠演出で使用）
			//----------
			case	140:
				//	戻るイベントを追加
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	雲設定
			//----------
			case	141:
				//	雲設定
				cloudSpeed = _at[1];
				// Token 141 keeps the cloud values on GameManager and also passes them to the
				// cloud manager after activating it.
				cloudKakudo = _at[2];
				cloudNumber = _at[3];
				cloudSize = _at[4];
				//	有効化
				mapCloudManager.gameObject.SetActive( true );
				//	発生雲種類に指定
				mapCloudManager.setCloudData( _at[1], _at[2], _at[3], _at[4] );
				break;
			//----------
			//	エリアワープの開始
			//----------
			case	142:
				triggerEventList.Add( _at[1], _at );
				break;
			//----------
			//	エリアワープの終了
			//----------
			case	143:
				if( 26 <= stageData.dataVersion ){
					// Token 143 moved its key from _at[5] to _at[6] at data version 26.
					triggerEventList.Add( _at[6], _at );
				}else{
					triggerEventList.Add( _at[5], _at );
				}
				break;
			//----------
			//	コンティニュー称号セット
			//----------
			case	144:
				// Tokens 144 and 145 store message set ids. Token 223 also overwrites
				// uniqueLoseMessageSetId.
				uniqueTitleMessageSetId = _at[1];
				break;
			//----------
			//	ロスト表記変更セット
			//----------
			case	145:
				uniqueLoseMessageSetId = _at[1];
				break;
			//----------
			//	抽選接戦演出
			//----------
			case	146:
				//	戻るイベントを追加
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	ターン終了時にポップアップ
			//----------
			case	147:
				//	戻るイベントを追加
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	ターン終了時に指定MapIDが存在したら待ち
			//----------
			case	148:
				//	戻るイベントを追加
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	ターン終了時に指定MapIDのユニット移動デモ後にセリフスタート
			//----------
			case	149:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	ターン終了時にポップアップ
			//----------
			case	150:
				triggerEventList.Add( _at[6], _at );
				break;
			//----------
			//	ADVを発言のみで開始（未操作なら破棄処理だけ）
			//----------
			case	151:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	トリガーイベントを実行（戻るイベトなどをセット可能）
			//----------
			case	152:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	トリガーイベントを実行（戻るイベトなどをセット可能）
			//----------
			case	153:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	ダメージ床
			//----------
			case	154:
				//	有効なダメージ床情報を全て新しい情報に更新
				bool	updateFlag = false;
				// Token 154 walks the list backwards and updates every entry for chip id _at[1],
				// or removes it when _at[3] is 0 or less. A new entry is added only when none
				// matched, and it is added even with a value of 0 or less.
				for( int damageIndex=mapChipDamageDataList.Count-1; 0<=damageIndex; damageIndex-- ){
					if( mapChipDamageDataList[damageIndex].mapChipId == _at[1] ){
						if( _at[3] <= 0 ){
							mapChipDamageDataList.RemoveAt( damageIndex );
						}else{
							mapChipDamageDataList[damageIndex].damageType = _at[2];
							mapChipDamageDataList[damageIndex].damageValue = _at[3];
						}
						updateFlag = true;
					}
				}
				if( updateFlag == false ){
					mapChipDamageData	damageData = new mapChipDamageData();
					damageData.mapChipId = _at[1];
					damageData.damageType = _at[2];
					damageData.damageValue = _at[3];
					mapChipDamageDataList.Add( damageData );
				}
				break;
			//----------
			//	範囲
			//----------
			case	163:
				//	範囲
				bool	rangeUpdateFlag = false;
				// Token 163 does the same for each chip id from _at[1] to _at[2] inclusive. For
				// example, 5 to 7 handles ids 5, 6 and 7. The flag is reset for each id.
				for( int chipId=_at[1]; chipId<=_at[2]; chipId++ ){
					rangeUpdateFlag = false;
					for( int damageIndex=mapChipDamageDataList.Count-1; 0<=damageIndex; damageIndex-- ){
						if( mapChipDamageDataList[damageIndex].mapChipId == chipId ){
							if( _at[4] <= 0 ){
								mapChipDamageDataList.RemoveAt( damageIndex );
							}else{
								mapChipDamageDataList[damageIndex].damageType = _at[3];
								mapChipDamageDataList[damageIndex].damageValue = _at[4];
							}
							rangeUpdateFlag = true;
						}
					}
					if( rangeUpdateFlag == false ){
						mapChipDamageData	damageData = new mapChipDamageData();
						damageData.mapChipId = chipId;
						damageData.damageType = _at[3];
						damageData.damageValue = _at[4];
						mapChipDamageDataList.Add( damageData );
					}
				}
				break;
			//----------
			//	ユニットがワープ可能エリア
			//----------
			case	155:
				//	範囲
				mapWarpArea	warpArea = new mapWarpArea();
				// Token 155 records a warp area with two endpoint positions and a warp type under
				// id _at[1].
				warpArea.id = _at[1];
				warpArea.a_posX = _at[2];
				warpArea.a_posY = _at[3];
				warpArea.b_posX = _at[4];
				warpArea.b_posY = _at[5];
				warpArea.warpType = _at[6];
				mapWarpAreaList.Add( warpArea );
				break;
			//----------
			//	ワープエリア削除
			//	EVENT_ID
			//----------
			case	156:
				// Token 156 walks backwards and removes every warp area with id _at[1].
				for( int warpIndex=mapWarpAreaList.Count-1; 0<=warpIndex; warpIndex-- ){
					if( mapWarpAreaList[warpIndex].id == _at[1] ){
						mapWarpAreaList.Remove( mapWarpAreaList[warpIndex] );
					}
				}
				break;
			//----------
			//	ワープを指定した回数数えて発動
			//	EVENT_ID
			//	TRIGGER_ID
			//----------
			case	157:
				// Token 157 records a counter and trigger id for warp id _at[1].
				mapWarpCounterTriggerData	warpCounterTrigger = new mapWarpCounterTriggerData();
				warpCounterTrigger.id = _at[1];
				warpCounterTrigger.counter = _at[2];
				warpCounterTrigger.triggerId = _at[3];
				mapWarpCounterTriggerDataList.Add( warpCounterTrigger );
				break;
			//----------
			//	味方ユニットを読み込んだ時に発動
			//	EVENT_ID
			//	TRIGGER_ID
			//----------
			case	158:
				//	トリガーイベントに登録
				triggerEventList.Add( _at[4], _at );
				break;
			//----------
			//	敵ユニットを読み込んだ時に発動
			//	EVENT_ID
			//	TRIGGER_ID
			//----------
			case	164:
				//	トリガーイベントに登録
				triggerEventList.Add( _at[5], _at );
				break;
			//----------
			//	シーンが去った時に発動
			//	EVENT_ID
			//	TRIGGER_ID
			//----------
			case	159:
				//	トリガーイベントに登録
				triggerEventList.Add( _at[7], _at );
				break;
			//----------
			//	マスタータイムに入ったら発動
			//	EVENT_ID
			//	TRIGGER_ID
			//----------
			case	160:
				//	トリガーイベントに登録
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	マスタータイムの操作に入ったら発動
			//	EVENT_ID
			//	TRIGGER_ID
			//----------
			case	161:
				//	トリガーイベントに登録
				triggerEventList.Add( _at[4], _at );
				break;
			//----------
			//	ユニットがシーンを去ったら勝敗決着（勝利判定優先）
			//	MapID
			//	TYPE
			//----------
			case	162:
				// Token 162 sets a target map id, unlike token 52.
				winConditionStep = true;
				winStepFlag = false;
				winStepTargetUnitMapId = _at[1];
				winStepType = _at[2];
				break;
			//----------
			//	マスタータイムが思考を開始したら発動
			//	EVENT_ID
			//	TRIGGER_ID
			//----------
			case	165:
				//	トリガーイベントに登録
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	勝利時（処理なし）
			//----------
			case	166:
				break;
			//----------
			//	バック
			//----------
			case	167:
				// Token 167 jumps mapEventTokenIndex to the index stored under _at[1] and deletes
				// that entry, so each stored return index is used once.
				mapEventTokenIndex = subRoutineExecBackIndexList[_at[1]];
				subRoutineExecBackIndexList.Remove( _at[1] );
				res = true;
				break;
			//----------
			//	爆発罠
			//----------
			case	168:
				//	オブジェクト種類決定
				Vector2	explosionPosition = getTrapRandomPosition( _at[1], _at[2], _at[3], _at[4] );
				// Trap tokens 168 to 171 share a layout: area _at[1] to _at[4], map id _at[5] and
				// on type _at[6], then values for each trap kind. Each trap is attached to a
				// random chip in the area and kept in trapObjectList.
				TrapObject	explosionTrap = new TrapObject();
				explosionTrap.trapType = TrapObject.TRAP_TYPE_EXPLOSION;
				explosionTrap.mapId = _at[5];
				explosionTrap.onType = _at[6];
				explosionTrap.explosionDamage = _at[7];
				map[(int)explosionPosition.x][(int)explosionPosition.y].setTrapObject( explosionTrap );
				trapObjectList.Add( explosionTrap );
				break;
			//----------
			//	毒罠
			//----------
			case	169:
				//	オブジェクト種類決定
				Vector2	poisonPosition = getTrapRandomPosition( _at[1], _at[2], _at[3], _at[4] );
				TrapObject	poisonTrap = new TrapObject();
				poisonTrap.trapType = TrapObject.TRAP_TYPE_POISON;
				poisonTrap.mapId = _at[5];
				poisonTrap.onType = _at[6];
				poisonTrap.poisonDamage = _at[7];
				poisonTrap.poisonTurn = _at[8];
				map[(int)poisonPosition.x][(int)poisonPosition.y].setTrapObject( poisonTrap );
				trapObjectList.Add( poisonTrap );
				break;
			//----------
			//	ステータスダウン
			//----------
			case	170:
				//	オブジェクト種類決定
				Vector2	darkPosition = getTrapRandomPosition( _at[1], _at[2], _at[3], _at[4] );
				TrapObject	darkTrap = new TrapObject();
				darkTrap.trapType = TrapObject.TRAP_TYPE_DARK;
				darkTrap.mapId = _at[5];
				darkTrap.onType = _at[6];
				darkTrap.darkDownHit = _at[7];
				darkTrap.darkTurn = _at[8];
				map[(int)darkPosition.x][(int)darkPosition.y].setTrapObject( darkTrap );
				trapObjectList.Add( darkTrap );
				break;
			//----------
			//	スタン罠
			//----------
			case	171:
				//	オブジェクト種類決定
				Vector2	stanPosition = getTrapRandomPosition( _at[1], _at[2], _at[3], _at[4] );
				TrapObject	stanTrap = new TrapObject();
				stanTrap.trapType = TrapObject.TRAP_TYPE_STAN;
				stanTrap.mapId = _at[5];
				stanTrap.onType = _at[6];
				stanTrap.stanTurn = _at[7];
				map[(int)stanPosition.x][(int)stanPosition.y].setTrapObject( stanTrap );
				trapObjectList.Add( stanTrap );
				break;
			//----------
			//	トリガーイベント登録
			//----------
			case	172:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	トラップにトリガーイベントを登録
			//----------
			case	173:
				if( trapObjectList != null ){
					for( int trapIndex=0; trapIndex<trapObjectList.Count; trapIndex++ ){
						if( trapObjectList[trapIndex].mapId == _at[1] ){
							// Token 173 gives trigger _at[2] to every trap with map id _at[1], not
							// just the first one.
							trapObjectList[trapIndex].triggerEventId = _at[2];
						}
					}
				}
				break;
			//----------
			//	連鎖ダメージ処理を行わなくする
			//----------
			case	174:
				// Token 174 only sets loseConditionOneDeadFlag.
				loseConditionOneDeadFlag = true;
				break;
			//----------
			//	特殊復活フラグ
			//----------
			case	175:
				// Token 175 turns systemResurrectionFlag off for 0 and on for any other value.
				if( _at[1] == 0 ){
					systemResurrectionFlag = false;
				}else{
					systemResurrectionFlag = true;
				}
				break;
			//----------
			//	くらい
			//----------
			case	177:
				// Token 177 passes _at[1] to mapFilterObject.Init.
				mapFilterObject.Init( _at[1] );
				break;
			//----------
			//	マップチップ生成
			//----------
			case	178:
				MapChipObject	addChip = map[_at[1]][_at[2]];
				// Token 178 stacks a new sprite one sort order above the chip's last one. It fades
				// in over _at[4] tenths of a second from data version 45, or over 0.3s before
				// that. It appears at once when skipping or when _at[4] is 0.
				int	sortOrder = addChip.getMapChipLastOrder()+1;
				MapChipSprite	addSprite = MapChipSprite.CreateObject( mapLayerPanel[MAP_LAYER_6].gameObject, addChip.x, addChip.y, sortOrder, _at[3] );
				addChip.addMapChipSprite( addSprite );
				if( mapEventSkipFlag == true || _at[4] == 0 ){
				}else{
					if( 45 <= stageData.dataVersion ){
						addSprite.fadeIn( _at[4]*0.1f );
					}else{
						addSprite.fadeIn( 0.3f );
					}
				}
				//	表示チェック（フォグ時は表示を消す）
				int	drawFlag = MapChipData.Instance.getMapChipDrawFlag( _at[3] );
				// Draw flags 6 and 7 for this chip id hide the sprite as soon as it is created.
				if( drawFlag == 6 || drawFlag == 7 ){
					addSprite.setHide();
				}
				//	迂回路の再設定
				addChip.createRouteObject( map );
				//	保存用に記録
				MapChipAddHistoryData	addHistory = new MapChipAddHistoryData();
				addHistory.x = _at[1];
				addHistory.y = _at[2];
				addHistory.mapChipId = _at[3];
				mapChipAddHistoryDataList.Add( addHistory );
				break;
			//----------
			//	マップチップ削除
			//----------
			case	179:
				MapChipObject	deleteChip = map[_at[1]][_at[2]];
				// Token 179 destroys the sprite at once when skipping or when _at[3] is 0.
				// Otherwise it fades out with the same version 45 timing as token 178.
				MapChipSprite	deleteSprite = deleteChip.deleteMapChipSprite();
				if( mapEventSkipFlag == true || _at[3] == 0 ){
					Destroy( deleteSprite.gameObject );
				}else{
					if( 45 <= stageData.dataVersion ){
						deleteSprite.fadeOut( _at[3]*0.1f );
					}else{
						deleteSprite.fadeOut( 0.3f );
					}
				}
				//	迂回路の再設定
				deleteChip.createRouteObject( map );
				//	保存用に記録
				MapChipAddHistoryData	deleteHistory = new MapChipAddHistoryData();
				deleteHistory.x = _at[1];
				deleteHistory.y = _at[2];
				// A history entry with mapChipId -1 marks a removal, as opposed to the chip ids
				// that token 178 records.
				deleteHistory.mapChipId = -1;
				mapChipAddHistoryDataList.Add( deleteHistory );
				break;
			//----------
			//	出撃場所を複数指定
			//----------
			case	180:
				// Token 180 adds a placement area with its own id, which token 7 always sets to 0.
				AllyUnitInitPos	idInitArea = new AllyUnitInitPos();
				idInitArea.id = _at[1];
				idInitArea.x = _at[2];
				idInitArea.y = _at[3];
				idInitArea.w = _at[4];
				idInitArea.h = _at[5];
				allyUnitInitPosList.Add( idInitArea );
				break;
			//----------
			//	対戦ステージ出撃準備完了
			//----------
			case	181:
				// Token 181 waits in STATE_VS_PLAYER_WAIT_1 and does nothing while skipping.
				if( mapEventSkipFlag == true ){
				}else{
					//	対戦ステージ出撃準備完了
					setBackState( STATE_EVENT_MAP );
					setState( STATE_VS_PLAYER_WAIT_1 );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	対戦ステージスコア（ALLY_SORTIE_ANGLE_LEFTに自分のスコア）
			//----------
			case	182:
				// Tokens 182 and 183 store the versus win points and turn limit.
				vsWinPoint = _at[1];
				break;
			//----------
			//	対戦ステージターン数（ALLY_SORTIE_ANGLE_RIGHTにターン数を表示）
			//----------
			case	183:
				vsTurnLimit = _at[1];
				break;
			//----------
			//	処理なし
			//----------
			case	184:
				break;
			//----------
			//	ランキング次ステージ候補登録
			//----------
			case	185:
				MapObject	rankingObject = getMapObjectMapId( _at[1] );
				// Token 185 adds a candidate next stage to the map object with id _at[1], creating
				// the list on first use. Its stage id comes from the string table at _at[3].
				if( rankingObject != null ){
					//	配列確認
					if( rankingObject.rankingNextStageData == null ){
						rankingObject.rankingNextStageData = new List<MapObject.RankingNextStageData>();
					}
					MapObject.RankingNextStageData	nextStageData = new MapObject.RankingNextStageData();
					nextStageData.lotValue = _at[2];
					nextStageData.stageId = GlobalData.Get().stageData.strList[_at[3]];
					nextStageData.addLevel = _at[4];
					//	記録
					rankingObject.rankingNextStageData.Add( nextStageData );
				}
				break;
			//----------
			//	ランキングステージ抽選
			//----------
			case	186:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	行先ポータル演出
			//----------
			case	187:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	入れ決め演出
			//----------
			case	188:
				//	設定
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	出撃演出
			//----------
			case	189:
				if( mapEventSkipFlag == true ){
				}else{
					// Token 189 enters STATE_RANKING_DRAW and returns to event processing. Tokens
					// 194 to 196 follow the same pattern for the demo states.
					setState( STATE_RANKING_DRAW );
					//	戻るを指定
					setBackState( STATE_EVENT_MAP );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	ユニットグループ設定
			//----------
			case	190:
				// Token 190 turns any nonzero value into 1.
				if( _at[1] == 0 ){
					unitGroupSetFlag = 0;
				}else{
					unitGroupSetFlag = 1;
				}
				break;
			//----------
			//	ランキングステージのユニットレベル加算
			//----------
			case	192:
				// Token 192 adds to rankingStageUnitLevel, so repeated tokens stack, while token
				// 193 overwrites its id.
				rankingStageUnitLevel += _at[1];
				break;
			//----------
			//	ランキングポイントアイテム
			//----------
			case	193:
				rankingPointItemId = _at[1];
				break;
			//----------
			//	デモ開始
			//----------
			case	194:
				if( mapEventSkipFlag == true ){
				}else{
					//	演出
					setState( STATE_DEMO_START );
					//	戻るを指定
					setBackState( STATE_EVENT_MAP );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	デモ終了(AI再開しない状態で待機→演出)
			//----------
			case	195:
				if( mapEventSkipFlag == true ){
				}else{
					//	演出開始
					setState( STATE_DEMO_END );
					//	戻るを指定
					setBackState( STATE_EVENT_MAP );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	デモADV開始（ウィンドウ表示）
			//----------
			case	196:
				if( mapEventSkipFlag == true ){
				}else{
					// Token 196 converts a 1-based adventure id and shows it in message-only mode.
					advId = _at[1]-1;
					//	戻るを指定
					setBackState( STATE_EVENT_MAP );
					//	演出
					setState( STATE_ADV_START_MESSAGE_ONLY );
					//	イベントトークンｎ回実行スキップ
					mapEventOneFlag = true;
					res = true;
				}
				break;
			//----------
			//	天気
			//----------
			case	197:
				//	吹雪削除
				if( _at[1] == 0 ){
					// Token 197 keeps at most one of each snow effect. 0 removes both, 1 replaces
					// the snowstorm with falling snow, and 2 does the reverse. Only 1 and 2
					// activate cameraMapEffect3D, and 0 does not deactivate it.
					if( mapEffectSnowstorm != null ){
						mapEffectSnowstorm.Close();
						mapEffectSnowstorm = null;
					}
					if( mapEffectFallingSnow != null ){
						mapEffectFallingSnow.Close();
						mapEffectFallingSnow = null;
					}
					snowEffectId = 0;
				}else if( _at[1] == 1 ){
					//	吹雪削除
					if( mapEffectSnowstorm != null ){
						mapEffectSnowstorm.Close();
						mapEffectSnowstorm = null;
					}
					if( mapEffectFallingSnow == null ){
						mapEffectFallingSnow = MapEffectFallingSnow.CreateObject( rootMapEffect3D, GlobalData.Get().mapChipNumber_w, GlobalData.Get().mapChipNumber_h, 0, 0f );
						mapEffectFallingSnow.Open();
					}
					//	雪が降るならカメラ演出も許可する
					cameraMapEffect3D.SetActive( true );
					// snowEffectId records the weather setting as 0, 1 or 2.
					snowEffectId = 1;
				}else if( _at[1] == 2 ){
					//	降雪削除
					if( mapEffectFallingSnow != null ){
						mapEffectFallingSnow.Close();
						mapEffectFallingSnow = null;
					}
					//	吹雪生成
					if( mapEffectSnowstorm == null ){
						mapEffectSnowstorm = MapEffectSnowstorm.CreateObject( cameraMapEffect3D, 0, 0 );
						mapEffectSnowstorm.Open();
					}
					//	吹雪が降るならカメラ演出も許可する
					cameraMapEffect3D.SetActive( true );
					snowEffectId = 2;
				}
				break;
			//----------
			//	ターン何回目でステージクリアと判定するか
			//----------
			case	198:
				// Token 198 overwrites loseConditionsCourseTurn.
				loseConditionsCourseTurn = _at[1];
				break;
			//----------
			//	雪罠が置ける範囲設定
			//----------
			case	199:
				MapChipData	snowAreaChipData = MapChipData.Instance;
				MapData	snowAreaMapData = MapData.Get();
				// Token 199 runs only for a snow map image and scans every chip whose last chip id
				// counts as snow.
				if( snowAreaChipData.checkSnowObject( stageData.mapChipImageId ) == true ){
					//	フィールド内だけ処理
					for( int x=0; x<map.Count; x++ ){
						for( int y=0; y<map[x].Count; y++ ){
							//	雪チップなら
							if( snowAreaChipData.checkSnowId( map[x][y].getMapChipLastId() ) == true ){
								//	オブジェクトがあるなら
								if( map[x][y].getMapObject() != null ){
									// Chips with a type-42 placeholder stay as they are, and chips
									// with any other map object have their snow cleared.
									if( map[x][y].getMapObject().getTypeId() != 42 ){
										//	雪を除去して通行可へ
										map[x][y].OnSnowMapChip();
									}
								}else if( map[x][y].getUnitObject() != null ){
									// A chip with a unit has its snow cleared when the unit's move
									// type value is at most MOVE_TYPE_WEIGHT.
									if( map[x][y].getUnitObject().getParamMoveType() <= DefineData.MOVE_TYPE_WEIGHT ){
										//	雪を除去して通行可へ
										map[x][y].OnSnowMapChip();
									}
								}else{
									//	エフェクトもUnitもないので復活（罠を置ける場所にする為）
									MapChipObject	snowChip = map[x][y];
									// Empty snow chips get a placeholder object of type
									// 42, which marks them as places where traps can go.
									MapObject	placeholderObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, 42, snowChip.x, snowChip.y, map );
									// An empty snow chip gets a placeholder with map object id -1,
									// kept in mapObjectList like other objects.
									placeholderObject.setMapChipObject( snowChip );
									placeholderObject.setMapObject();
									placeholderObject.setMapObjectId(-1);
									mapObjectList.Add( placeholderObject );
								}
							}
						}
					}
				}
				break;
			//----------
			//	雪が降っている状態にする
			//----------
			case	201:
				MapChipData	snowfallChipData = MapChipData.Instance;
				MapData	snowfallMapData = MapData.Get();
				// Token 201 covers only the camera area interior. For example, a 30-wide map with
				// cameraMoveArea_x 2 and cameraMoveArea_w 2 covers x from 2 to 27.
				if( snowfallChipData.checkSnowObject( stageData.mapChipImageId ) == true ){
					//	カメラ外を復活させる為データ操作
					for( int x=GlobalData.Get().cameraMoveArea_x; x<snowfallMapData.mapChipNumber_w-GlobalData.Get().cameraMoveArea_w; x++ ){
						for( int y=GlobalData.Get().cameraMoveArea_y; y<snowfallMapData.mapChipNumber_h-GlobalData.Get().cameraMoveArea_h; y++ ){
							//	復活可能
							if( map[x][y].onSnowFlag == true ){
								//	対象座標に何も無いなら
								bool	rebornFlag = true;
								//	他が居る
								if( map[x][y].getMapObject() != null ){
									// An existing placeholder is deleted and made again after
									// rebirth. Any other object or any unit blocks the snow from
									// coming back.
									if( map[x][y].getMapObject().typeId == 42 ){
										//	仮のオブジェクトを削除
										mapObjectList.Remove( map[x][y].getMapObject() );
										map[x][y].getMapObject().delete();
									}else{
										rebornFlag = false;
									}
								}
								if( map[x][y].getUnitObject() != null ){
									rebornFlag = false;
								}
								//	復活
								if( rebornFlag == true ){
									// RebornSnowMapChip(true) runs before the new placeholder is
									// created on the same chip.
									map[x][y].RebornSnowMapChip( true );
									//	罠を置けるオブジェクトを配置
									MapChipObject	snowChip = map[x][y];
									MapObject	placeholderObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, 42, snowChip.x, snowChip.y, map );
									placeholderObject.setMapChipObject( snowChip );
									placeholderObject.setMapObject();
									placeholderObject.setMapObjectId(-1);
									mapObjectList.Add( placeholderObject );
								}
							}
						}
					}
				}
				break;
			//----------
			//	ありとあらゆるチップの上に置かれた罠を取り除く（シーン終了時に呼んで雪罠だけにする）
			//----------
			case	200:
				MapChipData	clearChipData = MapChipData.Instance;
				MapData	clearMapData = MapData.Get();
				if( clearChipData.checkSnowObject( stageData.mapChipImageId ) == true ){
					// Token 200 deletes every type-42 placeholder across the full mapChipNumber
					// width and height from MapData.
					for( int x=0; x<clearMapData.mapChipNumber_w; x++ ){
						for( int y=0; y<clearMapData.mapChipNumber_h; y++ ){
							//	罠を消す
							if( map[x][y].getMapObject() != null && map[x][y].getMapObject().typeId == 42 ){
								//	仮のオブジェクトを削除
								mapObjectList.Remove( map[x][y].getMapObject() );
								map[x][y].getMapObject().delete();
							}
						}
					}
				}
				break;
			//----------
			//	フィールド上に地雷生成
			//----------
			case	202:
				//	配置チップ取得
				MapChipObject	mineChip = map[_at[1]][_at[2]];
				//	種類決め
				MapObject	mineObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, 43, mineChip.x, mineChip.y, map );
				// Token 202 places a map object of type 43 at (_at[1], _at[2]) with id _at[3]. It
				// scales up from zero to 5 times _at[4] over _at[5] tenths of a second. For
				// example, _at[4]=2 and _at[5]=10 reach scale 10 in one second.
				if( mineObject != null ){
					mineObject.setMapChipObject( mineChip );
					mineObject.setMapObject();
					mineObject.setMapObjectId( _at[3] );
					mapObjectList.Add( mineObject );
					//	演出
					float tweenTime = _at[5]/10.0f;
					Util.set_scale( mineObject.gameObject, 0.0f, 0.0f );
					MyTween.Add( mineObject.gameObject, tweenTime, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one*5.0f*_at[4], null );
				}
				break;
			//----------
			//	フィールド上の地雷削除
			//----------
			case	203:
				//	種類決め
				MapObject	removeMineObject = getMapObjectMapId( _at[1] );
				// Token 203 takes the object off its layer first. With a positive _at[2] it
				// shrinks over _at[2]/10 seconds and is destroyed 0.1 second later. Otherwise it
				// is destroyed at once.
				if( removeMineObject != null ){
					//	レイヤーから除外
					removeMineObject.deleteMapObject();
					//	消える演出
					float tweenTime = _at[2]/10.0f;
					if( 0.0f < tweenTime ){
						MyTween.Add( removeMineObject.gameObject, tweenTime, 0f, MyTween.Loop.ONCE ).Scale( Vector3.zero, null );
						StartCoroutine( Util.DelayDestroy( removeMineObject.gameObject, tweenTime+0.1f ) );
					}else{
						Destroy( removeMineObject.gameObject );
					}
				}
				break;
			//----------
			//	自身エフェクトを覚醒状態にする
			//----------
			case	204:
				//	対象
				UnitObject	arousalUnit = getMapUnitIdObject( _at[1] );
				if( arousalUnit != null ){
					// Token 204 with _at[2]=0 turns the arousal effect on with four values from
					// the token. Any other value turns it off with zeros.
					if( _at[2] == 0 ){
						arousalUnit.setEffectArousal( true, _at[3], _at[4], _at[5], _at[6] );
					}else{
						arousalUnit.setEffectArousal( false, 0f, 0f, 0f, 0f );
					}
				}
				break;
			//----------
			//	不安範囲内に味方ユニットが入ったら終了
			//----------
			case	205:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	不安範囲内に味方ユニットが入ったら終了
			//----------
			case	206:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	ユニット死亡時にイベント
			//----------
			case	207:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	ユニット死亡時にイベント
			//----------
			case	208:
				triggerEventList.Add( _at[4], _at );
				break;
			//----------
			//	ユニット説得
			//----------
			case	209:
				//	対象
				UnitObject	persuadedByUnit = getMapUnitIdObject( _at[1] );
				if( persuadedByUnit != null ){
					// setPersuasionEventParcentUnit takes _at[3] before _at[2], and both adventure
					// ids are converted from 1-based.
					persuadedByUnit.setPersuasionEventParcentUnit( _at[3], _at[2], _at[4], _at[5], _at[6]-1, _at[7]-1 );
				}
				break;
			//----------
			//	復活して初期化
			//----------
			case	210:
				// Token 210 first takes every growFlag unit off the map. This way, an ally still
				// standing on another ally's start chip does not block it in the second pass.
				for( int i=0; i<unitList.Count; i++ ){
					if( unitList[i].growFlag == true ){
						//	一旦消す
						unitList[i].deleteUnitObject();
					}
				}
				for( int i=0; i<unitList.Count; i++ ){
					//	味方だけ処理
					if( unitList[i].growFlag == true ){
						//	配置場所
						int	ax = unitList[i].initX;
						int	ay = unitList[i].initY;
						//	移動可能判定
						if( map[ax][ay].getUnitObject() == null && map[ax][ay].checkMoveCost( DefineData.MOVE_TYPE_NORMAL ) ){
							//	配置
							unitList[i].setNowMapChip( map[ax][ay] );
							map[ax][ay].setUnitObject( unitList[i] );
							unitList[i].setXY( map[ax][ay].x, map[ax][ay].y );
						}
					}
				}
				break;
			//----------
			//	復活して初期化
			//----------
			case	211:
				//	エリア
				int	x1 = _at[1];
				// _at[3] and _at[4] are used as the area's width and height, not as end
				// coordinates.
				int	y1 = _at[2];
				int	x2 = _at[3];
				int	y2 = _at[4];
				//	ユニットを消す
				for( int i=0; i<unitList.Count; i++ ){
					//	味方だけ処理
					if( unitList[i].growFlag == true ){
						//	一旦消す
						unitList[i].deleteUnitObject();
					}
				}
				//	設置
				int	placeCount = 0;
				// placeCount counts cells used, including blocked ones, so a blocked cell is
				// skipped and not retried.
				int	sx = 0;
				int	sy = 0;
				
				for( int i=0; i<unitList.Count; i++ ){
					//	味方だけ処理
					if( unitList[i].growFlag == true ){
						//	配置場所
						sx = x1+placeCount%x2;
						// Fills the area row by row with width x2. For example, x1=4, x2=3 and
						// placeCount=5 gives (4+2, y1+1).
						sy = y1+placeCount/x2;
						//	移動可能判定
						if( map[sx][sy].getUnitObject() == null && map[sx][sy].checkMoveCost( DefineData.MOVE_TYPE_NORMAL ) ){
							//	配置
							unitList[i].setNowMapChip( map[sx][sy] );
							map[sx][sy].setUnitObject( unitList[i] );
							unitList[i].setXY( map[sx][sy].x, map[sx][sy].y );
						}
						
						//	カウンタ加算
						placeCount++;
						//	設置エリア数に達せ脱出
						if( x2*y2 <= placeCount ){
							// Placement stops after width times height cells. Any allies beyond
							// that stay off the map.
							break;
						}
					}
				}
				break;
			//----------
			//	仮オブジェクト削除
			//----------
			case	212:
				//	エリア内のオブジェクトのみ処理
				for( int x=_at[1]; x<_at[1]+_at[3]; x++ ){
					// Token 212 deletes type-42 placeholders inside the area through
					// deleteMapObject and clears the snow on those chips.
					for( int y=_at[2]; y<_at[2]+_at[4]; y++ ){
						//	罠
						if( map[x][y].getMapObject() != null && map[x][y].getMapObject().getTypeId() == 42 ){
							//	罠を消す
							deleteMapObject( map[x][y].getMapObject() );
							map[x][y].OnSnowMapChip();
						}
					}
				}
				break;
			//----------
			//	GAMEOVERを無視する
			//----------
			case	213:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	味方ユニット受け渡し前にYES
			//	ゲームリスタート
			//----------
			case	214:
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	ユニットの移動速度を変更
			//----------
			case	215:
				//	対象
				UnitObject	speedUnit = getMapUnitIdObject( _at[1] );
				if( speedUnit != null ){
					// Token 215 passes _at[2] to setMoveSpeedDefault for the unit with map unit id
					// _at[1].
					speedUnit.setMoveSpeedDefault( _at[2] );
				}
				break;
			//----------
			//	明るさ変更
			//----------
			case	216:
				//	対象
				MapObject	alphaObject = getMapObjectMapId( _at[1] );
				if( alphaObject != null ){
					// Alpha is given in percent. For example, 50 becomes 0.5.
					alphaObject.setAlpha( _at[2]/100.0f );
				}
				break;
			//----------
			//	色変更
			//----------
			case	217:
				//	対象
				MapObject	colorObject = getMapObjectMapId( _at[1] );
				if( colorObject != null ){
					// Token 217 passes three color values from the token unchanged to setColor.
					colorObject.setColor( _at[2], _at[3], _at[4] );
				}
				break;
			//----------
			//	雪罠が置ける範囲設定
			//----------
			case	218:
				//	範囲
				for( int x=_at[1]; x<_at[1]+_at[3]; x++ ){
					for( int y=_at[2]; y<_at[2]+_at[4]; y++ ){
						//	雪チップなら
						if( map[x][y].onSnowFlag == true ){
							// Token 218 does what token 201 does for the area _at[1] to _at[4].
							// Here a unit blocks rebirth only when checkImpactTerainEffect returns
							// true.
							bool	rebornFlag = true;
							//	他が居る
							if( map[x][y].getMapObject() != null ){
								if( map[x][y].getMapObject().typeId == 42 ){
									//	仮のオブジェクトを削除
									mapObjectList.Remove( map[x][y].getMapObject() );
									map[x][y].getMapObject().delete();
								}else{
									rebornFlag = false;
								}
							}
							if( map[x][y].getUnitObject() != null && map[x][y].getUnitObject().checkImpactTerainEffect() == true ){
								rebornFlag = false;
							}
							if( rebornFlag == true ){
								map[x][y].RebornSnowMapChip( true );
								//	罠を置けるオブジェクトを配置
								MapChipObject	snowChip = map[x][y];
								MapObject	placeholderObject = MapObject.CreateObject( mapLayerPanel[MAP_LAYER_UNIT].gameObject, 42, snowChip.x, snowChip.y, map );
								placeholderObject.setMapChipObject( snowChip );
								placeholderObject.setMapObject();
								placeholderObject.setMapObjectId(-1);
								mapObjectList.Add( placeholderObject );
							}
						}
					}
				}
				break;
			//----------
			//	シーンが去った時に発動（戦闘前から会話に切り替えるイベント）
			//----------
			case	219:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	カメラの誘導エリアを拡張
			//----------
			case	220:
				//	エリア拡張
				GlobalData.Get().cameraMoveArea_x = _at[1];
				// Token 220 writes the camera area that token 201 later uses as its bounds.
				GlobalData.Get().cameraMoveArea_y = _at[2];
				GlobalData.Get().cameraMoveArea_w = _at[3];
				GlobalData.Get().cameraMoveArea_h = _at[4];
				break;
			//----------
			//	アサルトオン
			//----------
			case	221:
				//	戦闘突入時に発言が発生するトリガーイベント
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	戦闘突入時に発動
			//----------
			case	222:
				triggerEventList.Add( _at[4], _at );
				break;
			//----------
			//	敗北時の表記セット
			//----------
			case	223:
				// Token 223 sets the character, name and message ids for the defeat display
				// together.
				uniqueLoseCharaSetId = _at[1];
				uniqueLoseNameSetId = _at[2];
				uniqueLoseMessageSetId = _at[3];
				break;
			//----------
			//	システムボイスを固定
			//----------
			case	224:
				// Token 224 stores _at[1] in system_sound_set.
				system_sound_set = _at[1];
				break;
			//----------
			//	コンティニューに戻らない
			//	・勝利条件チェックと敗北条挿入判定即時ストップ
			//		終了判定をスキップするのでconditionアドベンチャートークンは中で起動させておく事
			//----------
			case	225:
				//	戦闘突入時に発動
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	味方ユニット受け渡し前にYESを押したか
			//----------
			case	226:
				//	死んだ時に発動
				triggerEventList.Add( _at[5], _at );
				break;
			//----------
			//	味方ユニット受け渡し前にYESを押したか
			//----------
			case	227:
				//	死んだ時に発動
				triggerEventList.Add( _at[5], _at );
				break;
			//----------
			//	味方ユニット受け渡し前にYESを押したか
			//----------
			case	228:
				//	死んだ時に発動
				triggerEventList.Add( _at[3], _at );
				break;
			//----------
			//	味方ユニット受け渡し前にYESを押したか
			//----------
			case	229:
				//	死んだ時に発動
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	説得イベントデータ登録
			//----------
			case	230:
				//	データ登録
				persuasionTargetUnitMapId = _at[1];
				// Token 230 builds a new pending persuasion record and remembers its target map
				// id. A later token 230 replaces both. Adventure ids are converted from 1-based.
				persuasionEventData = new UnitObject.PersuasionEventData();
				persuasionEventData.persuasionEventState = 1;
				persuasionEventData.persuasionEventParcent = _at[3];
				persuasionEventData.persuasionCounterMax = _at[4];
				persuasionEventData.persuasionCounter = 0;
				persuasionEventData.persuationMoney = 0;
				persuasionEventData.persuasionEventType = 1;
				persuasionEventData.persuasionEventTargetUnitId = _at[2];
				persuasionEventData.persuasinEventFailSetting = _at[5];
				persuasionEventData.persuasinEventSuccessAdvId = _at[6]-1;
				persuasionEventData.persuasinEventFailAdvId = _at[7]-1;
				persuasionEventData.changeParcentUnitId = _at[8];
				persuasionEventData.changeParcent = _at[9];
				break;
			//----------
			//	説得イベントデータを対象に設定
			//----------
			case	231:
				//	対象
				UnitObject	persuasionTarget = getMapUnitIdObject( persuasionTargetUnitMapId );
				if( persuasionTarget != null ){
					// Token 231 fills the remaining fields of the record from token 230 and
					// attaches it to that target. Token 230 must come first, because the target id
					// and the record come from it.
					persuasionEventData.failAfter = _at[1];
					persuasionEventData.persuasinEventSuccessAdvId_2 = _at[2]-1;
					persuasionEventData.persuasinEventFailAdvId_2 = _at[3]-1;
					persuasionEventData.persuasinEventFailAdvId_3 = _at[4]-1;
					persuasionTarget.addPersuasionEvent( persuasionEventData );
				}
				break;
			//----------
			//	味方ユニット受け渡し前にYESを押したか
			//----------
			case	232:
				//	死んだ時に発動
				if( deadTriggerEventList == null ){
					deadTriggerEventList = new List<triggerUnitEventData>();
				}
				// triggerUnitEventData starts from default, so fields that are not set keep their
				// zero values.
				triggerUnitEventData	deadMapTrigger = default( triggerUnitEventData );
				// State 1 with a map id, unlike token 89, which
				// uses state 0 and no map id.
				deadMapTrigger.state = 1;
				deadMapTrigger.unitId = _at[1];
				deadMapTrigger.eventId = _at[2];
				deadMapTrigger.mapId = _at[3];
				deadTriggerEventList.Add( deadMapTrigger );
				break;
			//----------
			//	BGアニメ削除
			//----------
			case	233:
				// Token 233 records the class and chara ids in two lists created on first use,
				// then unloads that asset bundle right away.
				if( unLoadAssetBundleClassId == null ){
					unLoadAssetBundleClassId = new List<int>();
				}
				if( unLoadAssetBundleCharaId == null ){
					unLoadAssetBundleCharaId = new List<int>();
				}
				unLoadAssetBundleClassId.Add( _at[1] );
				unLoadAssetBundleCharaId.Add( _at[2] );
				//	即座に破棄
				unloadAssetBundleUnit( _at[1], _at[2] );
				break;
			//----------
			//	トリガーイベント登録
			//----------
			case	234:
				triggerEventList.Add( _at[2], _at );
				break;
			//----------
			//	敵ユニット数が指定数以下になるまで待つ
			//----------
			case	235:
				// Token 235 waits until the enemy count reaches _at[1] or fewer, and returns true
				// without setting mapEventOneFlag.
				mapEventWaitState = MAP_EVENT_WAIT_ENEMY_NUMBER_LESS;
				waitEnemyNumberLess = _at[1];
				res = true;
				break;
		}

		// Kinds not listed in the switch fall through with res still false.
		return	res;
	}

}
