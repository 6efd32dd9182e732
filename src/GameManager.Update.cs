/*
 * Each frame, this Unity Update advances the battle-map state machine: one branch of a long
 * if/else-if chain runs for the current `state`. That branch polls a window, timer, connection,
 * animation or flag and calls setState once that thing is done. Many branches store a resume
 * target with setBackState before entering a shared sub-state (message wait, trigger chain,
 * connection error, timed wait), and those sub-states leave with getBackState. A turn goes from
 * turn start through AP payment and reborn handling, then STATE_NEXT_UNIT walks unitList, and each
 * chosen unit runs pre-action effects, input or AI, battle, results and STATE_UNIT_END's checks
 * until the list is used up. After the dispatch, a few tasks run every frame whatever the state:
 * the background AP payment monitor, touch-protect expiry, snow camera placement and screen shake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス
/// </summary>
public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Because the chain is if/else-if, at most one state branch runs per frame; setState only
	/// changes `state`, so the new branch starts on the next frame, while code after a setState in
	/// the same branch still runs.
	/// </summary>
	private void Update()
	{
		// An open tutorial window stops the whole method, including the trailing per-frame tasks.
		// Once it reports finished, the reference is dropped and the same frame carries on into
		// the state dispatch.
		if(tutorialWindow != null)
		{
			if(tutorialWindow.checkFinish() == true)
			{
				tutorialWindow = null;
			}
			else
			{
				return;
			}
		}

		// プレイヤーの状態別
		if(state == STATE_MAP_VIEW_START)
		{
			// mapEventFinishState is written before entering STATE_EVENT_MAP because that state
			// reads it once map events have been analysed; here it makes play continue into
			// STATE_TURN_START.
			if(waitTime.checkWaitTime() == true)
			{
				mapEventFinishState = STATE_TURN_START;
				setState(STATE_EVENT_MAP);
			}
		}
		else if(state == STATE_NEXT_SCENE_INIT)
		{
			// nextStageLoadState is a three-step counter advanced at the end of each step, so each
			// step runs on its own frame: 0 starts loading, 1 waits for the asset bundle flag, 2
			// hands over to the map view.
			if(nextStageLoadState == 0)
			{
				nextStageInit();

				// The new StageData is assigned both to this field and to GlobalData before Load
				// is called with the selected stage id.
				stageData = new StageData();
				GlobalData.Get().stageData = stageData;
				stageData.Load(GlobalData.Get().selectStageDataId);

				// アセットバンドル読込
				StartCoroutine(LoadAssetBundleBattleField());
				// The coroutine runs over later frames; step 1 does nothing until
				// assetbundleLoadFlg becomes true.
				nextStageLoadState++;
			}
			else if(nextStageLoadState == 1)
			{
				if(assetbundleLoadFlg == true)
				{
					// Stage data and map unit objects are built only once the bundle flag is set,
					// in this order, and on the same frame.
					stageDataInit();
					LoadMapUnitObject();
					nextStageLoadState++;
				}
			}
			else if(nextStageLoadState == 2)
			{
				setState(STATE_MAP_VIEW_START);
			}
		}
		// 戦場オプション
		else if(state == STATE_OPTION)
		{
			// The option window returns to whatever state was stored with setBackState before the
			// option state was entered.
			if(uiOptionWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_SORTIE_PREPARE_START)
		{
			// 戻る
			if(uiSortiePrepareWindow.checkBackGame() == true)
			{
				// Quest type 1 returns to the sub-quest selection scene and any other type to the
				// quest selection scene; the scene itself is loaded by STATE_WAIT_SCENE_OUT once
				// its timer ends.
				if(GlobalData.Get().selectQuestTypeId != 1)
				{
					nextSceneName = "SceneQuestSelect";
				}
				else
				{
					nextSceneName = "SceneSubQuestSelect";
				}
				setState(STATE_WAIT_SCENE_OUT);
			}
			// 選択中
			else if(uiSortiePrepareWindow.checkFinish() == true)
			{
				// This inner back check repeats the outer one, so in practice finishing the window
				// leads to the sortie branch below.
				if(uiSortiePrepareWindow.checkBackGame() == true)
				{
					// 次のシーンを設定
					if(GlobalData.Get().selectQuestTypeId != 1)
					{
						nextSceneName = "SceneQuestSelect";
					}
					else
					{
						nextSceneName = "SceneSubQuestSelect";
					}
				    setState(STATE_WAIT_SCENE_OUT);
				}
				else
				{
					// 自陣をオート状態
					unitMapAutoSet();
					// 待機位置を戻して初期位置を保存
					for(int i = 0;i < unitList.Count;i++)
					{
						// Only growFlag units have the map chip they stand on recorded as
						// initX/initY. This happens after unitMapAutoSet and before unitAllyInit.
						if(unitList[i].growFlag == true)
						{
							MapChipObject tmpMapChip = unitList[i].getNowMapChip();
							unitList[i].initX = tmpMapChip.posX;
							unitList[i].initY = tmpMapChip.posY;
						}
					}
					// ステージマップバトルユニットとステージマップユニットの
					// 共通部分にある情報からバトルユニットを初期化
					unitAllyInit();

					// Setting mapEventNewUnit makes STATE_UNIT_END_CHECK pause 1.0 / gameSpeed
					// seconds before choosing the next unit, instead of moving on at once.
					mapEventNewUnit = true;

					uiActWindow.setActive(true);
					// The load-wait state leaves through getBackState in normal mode, so the back
					// state already in place when this runs decides where play resumes after the
					// ally battle units load.
					setState(STATE_WAIT_LOAD_ALLY_BATTLE_UNIT);
				}
			}
		}
		else if(state == STATE_MAP_VIEW_END)
		{
		}
		// ターン開始
		else if(state == STATE_TURN_START)
		{
			// The turn-start work waits for the timer that was running when this state was
			// entered.
			if(waitTime.checkWaitTime() == true)
			{
				// STATE_NEXT_UNIT walks unitList by index, so reordering the list here sets the
				// action order for the turn.
				unitListSortSpeed();

				// turnStart on the battle window runs before setIconState so the icons reflect
				// durability changes made at turn start.
				uiActiveBattleWindow.turnStart();// ターン開始時に耐久度が変化する部分で動くもの
				uiActiveBattleWindow.setIconState();

				// ユニットリザレクションターン減らし
				bool tmpWaitFlag = false;
				// A living unit with a positive resurrection counter loses one each turn; reaching
				// 0 flags the reborn pass, which resurrects it and stores -1. For example, a
				// counter of 2 becomes 1 now and 0 next turn, and that turn resurrects the unit.
				for(int i = 0;i < unitList.Count;i++)
				{
					if(unitList[i].checkDead() == false && 0 < unitList[i].resurrectionTurnCounter)
					{
						unitList[i].resurrectionTurnCounter--;
						if(unitList[i].resurrectionTurnCounter == 0)
						{
							tmpWaitFlag = true;
						}
					}
				}

				// リポップ仕掛けなどを掘り起こすか？
				if((rebornEnemyList != null && 0 < rebornEnemyList.Count) || tmpWaitFlag == true)
				{
					// This back state is where STATE_CONNECT_ACT_PAY resumes after paying. Reborn
					// processing is visited only if reborn entries exist or a resurrection came
					// due; otherwise play goes straight to the unit end check.
					setBackState(STATE_TURN_START_REBORN);
				}
				else
				{
					// 1ユニットの終了チェックへ
					setBackState(STATE_UNIT_END_CHECK);
				}
				// The turn's AP is paid first.
				setState(STATE_CONNECT_ACT_PAY);
			}
		}
		// ターン開始時にリポップチェック
		else if(state == STATE_TURN_START_REBORN)
		{
			// This state is entered repeatedly: each pass starts at most one pop or resurrection
			// and stores itself as the back state. It only moves on to the unit end check once a
			// pass starts nothing.
			bool tmpMoveFlag = false;
			// Entries already marked doFlag are skipped, so re-entering after a pop continues with
			// the entries not yet handled. The scan runs from the end of the list.
			for(int j = rebornEnemyList.Count - 1;0 <= j; j--)
			{
				// チェック終わったか？
				if(rebornEnemyList[j].doFlag == false)
				{
					rebornEnemyList[j].doFlag = true;

					bool tmpReborn = false;
					// rebornTurn 0 means pop again only once the unit it popped last is gone
					// (checkUnitObject is null). Otherwise nextReborn counts down each pass and
					// pops at 0 or below; for example, rebornTurn 3 pops on every third countdown
					// after a reset.
					if(rebornEnemyList[j].rebornTurn == 0)
					{
						// 前のやつが倒された場合
						if(rebornEnemyList[j].checkUnitObject == null)
						{
							tmpReborn = true;
						}
					}
					else
					{
						rebornEnemyList[j].nextReborn--;
						if(rebornEnemyList[j].nextReborn <= 0)
						{
							tmpReborn = true;
						}
					}

					if(tmpReborn == true)
					{
						// A negative group unit id means nothing is popped, but the entry stays
						// marked done and keeps its decremented counter.
						int tmpPopUnitId = getStageGroupUnitId(rebornEnemyList[j].groupId);
						if(0 <= tmpPopUnitId)
						{
							int tmpMoveType = DefineData.MOVE_TYPE_NORMAL;
							List<Vector2> tmpPositionList = new List<Vector2>();

							// Candidates are every cell in the w-by-h rectangle starting at x,y
							// that has no unit and is passable for the normal move type. For
							// example, x=2, w=2, y=5, h=1 checks (2,5) and (3,5).
							for(int i = rebornEnemyList[j].x;i < rebornEnemyList[j].x + rebornEnemyList[j].w;i++)
							{
								for(int k = rebornEnemyList[j].y;k < rebornEnemyList[j].y + rebornEnemyList[j].h;k++)
								{
									if(map[i][k].getUnitObject() == null &&  map[i][k].checkMoveCost(tmpMoveType) == true)
									{
										tmpPositionList.Add(new Vector2(i,k));
									}
								}
							}

							int tmpIndex = 0;
							// If no cell qualifies, no unit appears this pass; the entry is
							// already marked done, so it is not retried until doFlag is cleared.
							if(0 <= tmpPopUnitId && 0 < tmpPositionList.Count)
							{
								// The random value is used directly as an index into the candidate
								// list, picking one free cell.
								tmpIndex = GlobalData.Get().getRandom(0,tmpPositionList.Count);

								// The new unit comes from the stage data for the chosen group unit
								// id, placed on the picked cell.
								UnitObject tmpPopUnitObject = createStageDataUnitObject(tmpPopUnitId,(int)tmpPositionList[tmpIndex].x,(int)tmpPositionList[tmpIndex].y);
								mapEventNewUnit = true;

								// The popped unit starts fully transparent and runs its set effect
								// after 1.0 second. Its map unit id is set to 0 and its
								// appear-wait flag to true, so STATE_NEXT_UNIT skips it this turn.
								tmpPopUnitObject.setAlpha(0.0f);
								tmpPopUnitObject.setStateWaitTime(UnitObject.STATE_SET_EFFECT,1.0f);
								tmpPopUnitObject.setMapUnitId(0);

								tmpPopUnitObject.setAppearWaitFlag(true);

								unitList.Add(tmpPopUnitObject);

								if(rebornEnemyList[j].rebornTurn == 0)
								{
									// For rebornTurn 0 entries, the entry and the unit point at
									// each other, which is how the null test above later sees that
									// this unit has gone.
									rebornEnemyList[j].checkUnitObject = tmpPopUnitObject;
									tmpPopUnitObject.reborn = rebornEnemyList[j];
								}

								// loop counts the pops left: at 0 or below the entry is removed,
								// otherwise nextReborn restarts from rebornTurn.
								rebornEnemyList[j].loop--;
								// ループ回数終わったら消す
								if(rebornEnemyList[j].loop <= 0)
								{
									rebornEnemyList.Remove(rebornEnemyList[j]);
								}
								else
								{
									// リポップターンを再設定
									rebornEnemyList[j].nextReborn = rebornEnemyList[j].rebornTurn;
								}

								// doFlag marks the new unit as already acted, so it takes no
								// action in the turn it appears.
								tmpPopUnitObject.doFlag = true;

								popUnitObject = tmpPopUnitObject;

								tmpMoveFlag = true;

								// Storing this state as the back state lets the pop camera move
								// and pop wait come back here. The break ends this pass so only
								// one unit pops per visit.
								setBackState(STATE_TURN_START_REBORN);
								setState(STATE_EVENT_UNIT_POP_MOVE);

								break;
							}
						}
					}
				}
			}

			// ユニットのリザレクション監視
			if(tmpMoveFlag == false)
			{
				// Resurrections run only when no pop started on this pass. The first living unit
				// with counter 0 is set to -1 so it is not picked again, and the resurrection
				// states return here.
				for(int i = 0;i < unitList.Count;i++)
				{
					if(unitList[i].checkDead() == false && unitList[i].resurrectionTurnCounter == 0)
					{
						unitList[i].resurrectionTurnCounter = -1;
						popUnitObject = unitList[i];
						tmpMoveFlag = true;
						setBackState(STATE_TURN_START_REBORN);
						setState(STATE_EVENT_UNIT_RESURRECTION_MOVE);
						break;
					}
				}
			}

			// 監視完了
			if(tmpMoveFlag == false)
			{
				// Nothing more to pop or resurrect, so unit processing for the turn begins.
				setState(STATE_UNIT_END_CHECK);
			}
		}
		// ターン終了状態
		else if(state == STATE_TURN_END)
		{
			// ターン終了までの処理終わり
			if(waitTime.checkWaitTime() == true)
			{
				// turnEnd on the active battle window runs before the win and lose conditions are
				// checked.
				uiActiveBattleWindow.turnEnd();
				setState(STATE_WIN_CONDITION_CLEAR_CHECK);
			}
		}
		// 勝利条件・敗北条件を確認
		else if(state == STATE_WIN_CONDITION_CLEAR_CHECK)
		{
			if(waitTime.checkWaitTime() == true)
			{
				bool tmpCheckWin = false;
				bool tmpCheckLose = false;
				bool tmpCheckFlag = false;

				int tmpNextState = 0;

				// A negative winConditionsTurn turns off the turn-count win. Otherwise the turn
				// reaching it wins, and earlier turns show the turns left; for example, a limit of
				// 10 at turn 7 shows 3.
				if(0 <= winConditionsTurn)
				{
					if(winConditionsTurn <= turn)
					{
						tmpCheckWin = true;
					}
					else
					{
						tmpCheckFlag = true;
						// Each countdown message overwrites messageWindow; STATE_WAIT_MESSAGE
						// waits on whichever window was stored last.
						messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
                                                                    "勝利まで\n残り" +
																	(winConditionsTurn-turn) + "ターン",
																	180,
																	true);
                    }
				}
				
				// A negative loseConditionsTurn turns off the fixed-turn loss. The elapsed-turn
				// limit in the else-if below is only consulted when this one is off.
				if(0 <= loseConditionsTurn)
				{
					if(loseConditionsTurn <= turn)
					{
						tmpCheckLose = true;
					}
					else
					{
						tmpCheckFlag = true;
						messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
																	"敗北まで\n残り" +
																	(loseConditionsTurn-turn) + "ターン",
																	180,
																	true);
                    }
				}
				// 経過ターン制限
				else if(0 <= loseConditionsCourseTurn)
				{
					// loseConditionsCourseTurn is decremented once per end-of-turn check and loses
					// when it is 1 or less. For example, 3 shows 2 left, then 1 left, then loses
					// on the third check.
					if(loseConditionsCourseTurn <= 1)
					{
						tmpCheckLose = true;
					}
					else
					{
						loseConditionsCourseTurn--;

						tmpCheckFlag = true;
						messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
																	"敗北まで\n残り" +
																	loseConditionsCourseTurn + "ターン",
																	180,
																	true);
                    }
				}

				// The debug win applies only in a debug build whose post URL flag is not the
				// release value.
				if(debugWinFlag == true)
				{
                    if(Debug.isDebugBuild == true)
                    {
						if(DebugDefine.postUrlFlag != DebugDefine.POST_URL_FLAG_RELEASE)
                        {
                            tmpCheckWin = true;
						}
					}
                }

				// 勝利チェック
				if(tmpCheckWin == true)
				{
					// A win is tested before a loss, so if both hold on the same turn the stage is
					// won. The win goes through the map event state, which then resumes at the
					// unit end check.
					mapEventWaitState = -1;
					mapEventFinishState = STATE_UNIT_END_CHECK;
					tmpNextState = STATE_EVENT_MAP;
				}
				// 敗北チェック
				else if(tmpCheckLose == true)
				{
					// A turn-limit loss sets gameOverType 1 and gameOverSayId 3 and moves to
					// STATE_BATTLE_KEGA_2, which waits for the dead window and then starts the
					// game over.
					gameOverType = 1;
					gameOverSayId = 3;
					tmpNextState = STATE_BATTLE_KEGA_2;
				}
                else
                {
					tmpNextState = STATE_TRIGGER_EVENT_END;
				}

				// When any countdown message was created, STATE_WAIT_MESSAGE holds until it closes
				// and then goes to the chosen next state through the back state.
				if(tmpCheckFlag == true)
				{
					setBackState(tmpNextState);
					setState(STATE_WAIT_MESSAGE);
				}
				else
				{
					setState(tmpNextState);
				}
			}
		}
		// ターン終了時のイベント発生
		else if(state == STATE_TRIGGER_EVENT_END)
		{
			// A wait-turn trigger for the current turn runs as a chain: exeTriggerEvent is called
			// until it returns true or triggerEventId goes negative. When it returns true, this
			// state is stored to resume, and STATE_TRIGGER_EVENT is stored as well if the chain
			// still has an id.
			TriggerEventWaitTurn tmpWaitTurn = getTriggerEventWaitTurn(turn);
			if(tmpWaitTurn != null)
			{
				triggerEventId = tmpWaitTurn.triggerEventId;
				setBackState(STATE_TRIGGER_EVENT_END);
				while(0 <= triggerEventId)
				{
					if(exeTriggerEvent(triggerEventId) == true)
					{
						setBackState(STATE_TRIGGER_EVENT_END);
						
						if(0 <= triggerEventId)
						{
							setBackState(STATE_TRIGGER_EVENT);
						}
						
						break;
					}
				}
			}
			else
			{
				// 指定したターン数生き残る状態
				if(mapEventWaitState == MAP_EVENT_WAIT_STATE_TURN)
				{
					mapEventWaitTurnNumber--;
					if(mapEventWaitTurnNumber <= 0)
					{
						mapEventWaitState = -1;
						mapEventFinishState = STATE_TURN_START;
						setState(STATE_EVENT_MAP);
					}
					else
					{
						setState(STATE_TURN_START);
					}
				}
				else
				{
					setState(STATE_TURN_START);
				}
			}
		}
		// 次のユニット選択へ
		else if(state == STATE_NEXT_UNIT)
		{
			// The loop moves activeIndex forward, increasing it before testing each unit, so the
			// next visit starts after the unit chosen now. A unit is chosen only if it is alive,
			// shows an HP bar, has not acted, is not waiting to appear and has a battle icon.
			while(true)
			{
				if(unitList.Count <= activeIndex)
				{
					//  ユニット検索が終わったらターン終了状態へ
					actionUnit = null;
					// Running off the end of unitList ends the turn with no acting unit.
					setState(STATE_TURN_END);
					break;
				}
				else
				{
					// ユニット取得
					actionUnit = unitList[activeIndex];
					activeIndex++;
					
					// 死亡撃破ユニット除外
					if(actionUnit.checkDead() == false &&
                        actionUnit.checkDrawHpBar() == true &&
                        actionUnit.doFlag == false &&
                        actionUnit.getAppearWaitFlag() == false &&
                        actionUnit.getUiActiveBattleIcon() != null)
					{
						// The chosen unit first has the camera scroll to it; the healing state
						// follows once the map stops moving.
						setState(STATE_MOVE_MAP);
						break;
					}
				}
			}
		}
		// ユニットが動き終わるまで待つ
		else if(state == STATE_MOVE_MAP)
		{
			// 移動が終わったら
			if(mapMoveFlag == false)
			{
				setState(STATE_UNIT_HEALING);
			}
		}
		// 行動前の効果処理
		else if(state == STATE_UNIT_HEALING)
		{
			// This state loops on its own timer: each time the timer is null or done it plays one
			// queued pre-action effect and starts a new timer. Once the queue is empty it handles
			// stun or hands over to input or AI. HP is checked first on every pass, so a unit
			// killed by an effect goes to death handling before more effects play.
			if(waitTime == null || waitTime.checkWaitTime() == true)
			{
				// ユニット死亡イベント処理部分
				if(actionUnit.getParamHpNow() <= 0)
				{
					// 死亡トリガーイベント調査
					if(deadTriggerEventList != null)
					{
						// Only state-0 death triggers are matched here, by map unit id. The first
						// match is removed and its event id kept for STATE_UNIT_END to run later.
						for(int i = 0;i < deadTriggerEventList.Count;i++)
						{
							if(deadTriggerEventList[i].state == 0)
							{
								if(deadTriggerEventList[i].unitId == actionUnit.getMapUnitId())
								{
									unitDeadTriggerEventId = deadTriggerEventList[i].eventId;
									deadTriggerEventList.RemoveAt(i);
									break;
								}
							}
						}
					}

					deadUnit = actionUnit;
					setState(STATE_UNIT_DEAD);
				}
				else
				{
					// 効果前アクション
					if(0 < actionBeforEffectList.Count)
					{
						// Effects are taken in order from the front of the list, one per pass.
						ActionBeforEffect tmpBefore = actionBeforEffectList[0];
						actionBeforEffectList.Remove(tmpBefore);

						// 回復
						if(tmpBefore.type == 0)
						{
							// Each effect's wait is divided by gameSpeed; at speed 2.0 the 1.6
							// second heal-text wait becomes 0.8 seconds. The unit is reset to
							// STATE_NON before the heal text effect is set.
							actionUnit.healingOnMap(tmpBefore.value);
							actionUnit.setState(UnitObject.STATE_NON);
							actionUnit.setState(UnitObject.STATE_HEAL_TEXT_EFFECT);
							// 数値表記の待ち時間分
							waitTime = WaitTimeObject.startTime(1.6f / GlobalData.Get().gameSpeed);
						}
						// ダメージ
						else if(tmpBefore.type == 1)
						{
							// Damage type 1 shows the poison effect if the unit is poisoned,
							// clearing the poison once poisonTurn is 0 or less; otherwise it shows
							// plain damage text.
							actionUnit.damageOnMap(tmpBefore.value,1);

							if(actionUnit.poisonFlag == true)
							{
								actionUnit.setState(UnitObject.STATE_POISON_DAMAGE_EFFECT);
								if(actionUnit.poisonTurn <= 0)
								{
									actionUnit.setPoison(false);
								}
							}
							else
							{
								actionUnit.setState(UnitObject.STATE_DAMAGE_TEXT_EFFECT);
							}

							// 数値表記の待ち時間分
							waitTime = WaitTimeObject.startTime(1.4f / GlobalData.Get().gameSpeed);
						}
						// エリア回復
						else if(tmpBefore.type == 2)
						{
							// When the area heal skill does not run, the timer is nulled so the
							// next frame goes straight on to the next effect.
							if(actionUnit.exeSkillAreaAllyHeal() == true)
							{
								waitTime = WaitTimeObject.startTime(1.4f / GlobalData.Get().gameSpeed);
							}
							else
							{
								waitTime = null;
							}
						}
						// スタン
						else if(tmpBefore.type == 3)
						{
							// A type 3 effect only plays the stun effect and waits; skipping the
							// action is handled by stanFlag below once the queue is empty.
							actionUnit.setState(UnitObject.STATE_STAN_EFFECT);
							waitTime = WaitTimeObject.startTime(1.0f / GlobalData.Get().gameSpeed);
						}
						else
						{
							// Unknown effect types are dropped with no wait.
							waitTime = null;
						}
					}
					// スタン処理
					else if(actionUnit.stanFlag == true)
					{
						// A stunned unit does not act: after the effect delay the wait state moves
						// it straight to unit end.
						actionUnit.setState(UnitObject.STATE_STAN_EFFECT);
						setWaitTimeState(STATE_UNIT_END,1.0f / GlobalData.Get().gameSpeed);
					}
					// 通常状態
					else
					{
						// Auto units go to the AI wait. Manual units go to input, unless the
						// player earlier confirmed ending the turn, in which case they finish at
						// once.
						actionUnit.setState(UnitObject.STATE_WAIT_ACTIVE);


						if(actionUnit.autoFlag == true)
						{
							setState(STATE_ENEMY_AI_WAIT);
						}
						else
						{
							// ターン終了監視
							if(turnEndSelectFlag == true)
							{
								setState(STATE_WAIT_TURN_END);
							}
							else
							{
								setState(STATE_INPUT_UNIT);
							}
						}
					}
				}
			}
		}
		// ユニット選択中
		else if(state == STATE_INPUT_UNIT)
		{
			// The portrait in the unit info window is drawn opaque when any of the four tests puts
			// the unit outside a region built from the map panel offset and half the screen size,
			// and semitransparent when the unit is inside it.
			Vector3 mapPos = panelMap.transform.localPosition;
			Vector3 charaPos = actionUnit.transform.localPosition;

			// ユニットが画面からはみ出ていないか？
			if(mapPos.y + 2000f < charaPos.y + GlobalData.Get().screenHeight / 2f - 400f ||
				charaPos.y + GlobalData.Get().screenHeight / 2f - 100f < mapPos.y + 2000f ||
				charaPos.x - 10f < mapPos.x - 1000f ||
				mapPos.x - 1000f < charaPos.x - GlobalData.Get().screenWidth / 2f)
			{
				uiUnitInfoWindow.setCharaSemitransparent(false);
			}
			else
			{
				uiUnitInfoWindow.setCharaSemitransparent(true);
			}

			// 一時停止からの復帰
			if(pauseFlag != 0)
			{
				pauseFlag = 0;
				setBackState(state);
				setState(STATE_RESUME_CONNECT_START);
			}
		}
		else if(state == STATE_MOVE_UNIT)
		{
			// キャラ状態が通常&&移動待機中
			if(actionUnit != null && actionUnit.checkWalkFinish() == true)
			{
				updataUnitSkillParam(false);
				setMapChipDamageEffect(actionUnit);
				drawSkillAll();
				setState(STATE_COMMAND_ATTACK);
			}
		}
		// コマンド移動状態待機
		else if(state == STATE_MOVE_UNIT_ATTACK)
		{
			// キャラ状態が通常&&移動待機中
			if(actionUnit != null && actionUnit.checkWalkFinish() == true)
			{
				// With input stored as the back state, leaving weapon selection returns to unit
				// input.
				setBackState(STATE_INPUT_UNIT);
				setState(STATE_UNIT_WEAPON_SELECT);
			}
		}
		// コマンド攻撃中
		else if(state == STATE_COMMAND_ATTACK)
		{
		}
		// コマンド移動表示中
		else if(state == STATE_COMMAND_ACTION_ORDER)
		{
		}
		// コマンド移動切り替え確認
		else if(state == STATE_COMMAND_ORDER_CHANGE)
		{
			// The order change waits for its timer and then goes to the unit end check.
			if(waitTime.checkWaitTime() == true)
			{
				setState(STATE_UNIT_END_CHECK);
			}
		}
		else if(state == STATE_ITEM_LIST)
		{
			// 所持アイテム情報ウインドウを終了する
			if(uiUnitHandItemWindow.checkFinish() == true)
			{
				// Closing the hand item window returns to the state stored before it opened.
				setState(getBackState());
			}
		}
		else if(state == STATE_ITEM_USE_CONFIRM)
		{
			// ウインドウ終了した場合
			if(selectWindow.checkFinish() == true)
			{
				// OKを選択した
				if(selectWindow.getSelectButton() == 0)
				{
					// Button 0 is OK. The item id in the chosen slot is looked up in the item
					// master to decide what the use does.
					int tmpItemId = useItemUnit.getHandItemId(useItemIndex);
					ItemMasterData.Data tmpItem = ItemMasterData.Get(tmpItemId);

					// The three result types share one effect state: HEAL_1 and REPAIR carry the
					// master's value, and HEAL_2 carries 0.
					if(tmpItem.resultType == DefineData.ITEM_RESULT_USE_HEAL_1)
					{
						itemResultTargetUnit = useItemUnit;
						itemResultType = tmpItem.resultType;
						itemResultValue = tmpItem.resultValue;

						setState(STATE_UNIT_ITEM_EFFECT);
					}
					else if(tmpItem.resultType == DefineData.ITEM_RESULT_USE_HEAL_2)
					{
						itemResultTargetUnit = useItemUnit;
						itemResultType = tmpItem.resultType;
						itemResultValue = 0;

						setState(STATE_UNIT_ITEM_EFFECT);
					}
					else if(tmpItem.resultType == DefineData.ITEM_RESULT_USE_REPAIR)
					{
						itemResultTargetUnit = useItemUnit;
						itemResultType = tmpItem.resultType;
						itemResultValue = tmpItem.resultValue;

						setState(STATE_UNIT_ITEM_EFFECT);
					}
					// 消費アイテム使用
					if(0 < useItemUnit.getHandItemCounter(useItemIndex))
					{
						useItemUnit.useHandItem(useItemIndex);
					}
				}
				else
				{
					setState(getBackState());
				}

			}
		}
		else if(state == STATE_ITEM_CHANGE_SELECT_UNIT)
		{
		}
		else if(state == STATE_ITEM_CHANGE)
		{
			if(uiUnitHandItemWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		// エネミーAI待機
		else if(state == STATE_ENEMY_AI_WAIT)
		{
			// The AI waits both for its timer and for searchUnitRouteFlg to be true before moving.
			if(waitTime.checkWaitTime() == true && searchUnitRouteFlg == true)
			{
				setState(STATE_ENEMY_AI_MOVE);
			}
		}
		// 敵AI移動前のチェック
		else if(state == STATE_ENEMY_AI_MOVE)
		{
			// 即移動の場合
			if(waitTime == null)
			{
				// A null timer means the immediate path: a unit that has spotted a target
				// (exclamation flag with an attack target) wakes first, otherwise it moves at
				// once.
				if(actionUnit.findExclamationFlag == true && 
					targetAttackEnemy != null)
				{
					actionUnit.findExclamationFlag = false;
					setState(STATE_UNIT_GET_UP);
				}
				else
				{
					setState(STATE_ENEMY_AI_MOVE_2);
				}
			}
			// 寝ている場合
			else if(actionUnit.sleepFlag == true)
			{
				// A sleeping unit always goes through the get-up state first, and its exclamation
				// flag is cleared.
				actionUnit.findExclamationFlag = false;
				setState(STATE_UNIT_GET_UP);
			}
			// 起きているかつ、ターゲットが存在するか
			else if(actionUnit.findExclamationFlag == true && 
					targetAttackEnemy != null)
			{
				actionUnit.findExclamationFlag = false;
				setState(STATE_UNIT_GET_UP);
			}
			else
			{
				// With no wake-up needed, the move starts after 0.3 / gameSpeed seconds.
				setWaitTimeState(STATE_ENEMY_AI_MOVE_2,0.3f / GlobalData.Get().gameSpeed);
			}
		}
		// 敵AI移動中
		else if(state == STATE_ENEMY_AI_MOVE_2)
		{
			// 移動が終わったら
			if(actionUnit != null && actionUnit.state == UnitObject.STATE_WAIT)
			{
				updataUnitSkillParam(false);
				drawSkillAll();
				setMapChipDamageEffect(actionUnit);
				actionUnit.clearNextMapChip();

				// 目的地に到着した場合
				if(actionUnit.moveTargetMapChip != null && 
					actionUnit.moveTargetMapChip == actionUnit.getNowMapChip())
				{
					actionUnit.moveTargetMapChip = null;

					// アドベンチャー
					if(0 <= actionUnit.moveTargetMapChipAdvEventId)
					{
						// The adventure id is taken and reset to -1 on the unit so it plays once;
						// afterwards the unit's action ends.
						advId = actionUnit.moveTargetMapChipAdvEventId;
						actionUnit.moveTargetMapChipAdvEventId = -1;
						setBackState(STATE_UNIT_END);
						setState(STATE_EVENT_ADV_LOAD);
					}
					else if(targetHealEnemy != null)
					{
						// The heal result type recorded here separates a HEAL_1 heal from the
						// HEAL_2 medical heal below; both use the same heal state.
						itemResultType = DefineData.ITEM_RESULT_USE_HEAL_1;
						setState(STATE_ENEMY_AI_HEAL);
					}
					else if(targetMedicalEnemy != null)
					{
						itemResultType = DefineData.ITEM_RESULT_USE_HEAL_2;
						setState(STATE_ENEMY_AI_HEAL);
					}
					else if(targetAttackEnemy != null)
					{
						setState(STATE_ENEMY_AI_ATTACK);
					}
					else if(targetChest != null)
					{
						// The chest opens after 0.3 seconds, a delay not scaled by gameSpeed.
						setWaitTimeState(STATE_ENEMY_AI_CHEST_OPEN,0.3f);
					}
					else
					{
						// When the unit may attack after moving, a target is picked at random from
						// the units its weapons can reach; with none in range the unit simply ends
						// its action.
						if(actionUnit.checkAiAttackTargetMoveAfterNear() == true)
						{
                            List<UnitObject> tmpList = getWeaponRangeUnitList(actionUnit);
                            if(tmpList != null && 0 < tmpList.Count)
							{
								targetAttackEnemy = tmpList[GlobalData.Get().getRandom(0,tmpList.Count)];
							}
						}

						if(targetAttackEnemy != null)
						{
							setState(STATE_ENEMY_AI_ATTACK);
						}
						else
						{
							setState(STATE_UNIT_END);
						}
					}
				}
				else
				{
					// 回復薬使用判定
					if(targetHealEnemy != null)
					{
						itemResultType = DefineData.ITEM_RESULT_USE_HEAL_1;
						setState(STATE_ENEMY_AI_HEAL);
					}
					else if(targetMedicalEnemy != null)
					{
						itemResultType = DefineData.ITEM_RESULT_USE_HEAL_2;
						setState(STATE_ENEMY_AI_HEAL);
					}
					// 攻撃チェック
					else if(targetAttackEnemy != null)
					{
						setState(STATE_ENEMY_AI_ATTACK);
					}
					// 宝箱あける判定
					else if(targetChest != null)
					{
						setWaitTimeState(STATE_ENEMY_AI_CHEST_OPEN,0.3f);
					}
					else
					{
						if(actionUnit.checkAiAttackTargetMoveAfterNear() == true)
						{
                            List<UnitObject> tmpList = getWeaponRangeUnitList(actionUnit);
                            if(tmpList != null && 0 < tmpList.Count)
							{
								targetAttackEnemy = tmpList[GlobalData.Get().getRandom(0,tmpList.Count)];
							}
						}

						if(targetAttackEnemy != null)
						{
							setState(STATE_ENEMY_AI_ATTACK);
						}
						else
						{
							setState(STATE_UNIT_END);
						}
					}
				}
			}
		}
		// エネミーAI攻撃
		else if(state == STATE_ENEMY_AI_ATTACK)
		{
			// The weapon check is called with the map-chip distance as both arguments, and
			// bestWeapon is called only when it returns a positive count.
			attackTargetUnit = targetAttackEnemy;

			// 攻撃武器を決める
			int tmpDistance = MapUtil.getMapChipDistance(actionUnit,attackTargetUnit);

			// 距離に合う武器をチェック
			int tmpNumber =  actionUnit.getAttackPossibleWeaponNumber(tmpDistance,tmpDistance);

			if(0 < tmpNumber)
			{
				actionUnit.bestWeapon(tmpDistance);
			}

			// A non-auto target lets the player pick the counter weapon. An auto target picks its
			// own weapon for the same distance, both sides are flagged to attack, and the NPC
			// battle wait follows.
			if(attackTargetUnit.autoFlag == false)
			{
				// カウンター武器きめ
				setState(STATE_UNIT_COUNTER_SELECT);
			}
			else
			{
				// 距離に合う武器をチェック
				tmpNumber =  attackTargetUnit.getAttackPossibleWeaponNumber(tmpDistance,tmpDistance);

				if(0 < tmpNumber)
				{
					attackTargetUnit.bestWeapon(tmpDistance);
				}

				actionUnit.attackFlag = true;
				attackTargetUnit.attackFlag = true;
				
				battleHealFlag = false;
				setState(STATE_NPC_BATTLE_WAIT);
			}
		}
		else if(state == STATE_ENEMY_AI_HEAL)
		{
			// Healing is a battle with neither attack flag set. battleHealFlag makes
			// STATE_BATTLE_END skip the battle triggers and death checks and go straight to the
			// result.
			attackTargetUnit = targetHealEnemy;

			actionUnit.attackFlag = false;
			attackTargetUnit.attackFlag = false;

			// 攻撃武器を決める
			int tmpDistance = MapUtil.getMapChipDistance(actionUnit,attackTargetUnit);
			
			int tmpNumber = actionUnit.getHealPossibleWeaponNumber(tmpDistance);

			if(0 < tmpNumber)
			{
				// 回復武器を選択
				actionUnit.bestHealWeapon(tmpDistance);
			}

			battleHealFlag = true;
			setState(STATE_NPC_BATTLE_WAIT);
		}
		// 敵ＡＩ宝箱開け
		else if(state == STATE_ENEMY_AI_CHEST_OPEN)
		{
			// Opening a chest has two phases: while targetChest is set, the animation is awaited
			// and the item granted; once targetChest is nulled, later frames wait for the message
			// and then check chest triggers.
			if(targetChest != null)
			{
				if(targetChest.checkAnimation() == false)
				{
					TreasureData tmpTreasure = treasureManager.getTreasureData(targetChest.treasureId);

					// The treasure id is set to -1 so the chest cannot give its item again.
					targetChest.treasureId = -1;

					// The empty slot index is read before the item is added, so chestGetItemIndex
					// points to the slot the new item lands in; STATE_UNIT_DEAD uses it to drop
					// that item if the unit dies.
					actionUnit.chestGetItemIndex = actionUnit.getUnitData().getBlankHandItemIndex();
					actionUnit.addHandItem(tmpTreasure.itemType, tmpTreasure.itemId);

					// アイテム名取得
					string tmpItemName = string.Empty;
					// The item name is looked up by item type: 1 in the weapon master, 2 in the
					// item master, 8 in the strengthening material master. Any other type leaves
					// the name empty in the message.
					if(tmpTreasure.itemType == 1)
					{
						tmpItemName = WeaponMasterData.Get(tmpTreasure.itemId).name;
					}
					else if(tmpTreasure.itemType == 2)
					{
						tmpItemName = ItemMasterData.Get(tmpTreasure.itemId).name;
					}
					else if(tmpTreasure.itemType == 8)
					{
						tmpItemName = WeaponStrengthMaterialMasterData.Get(tmpTreasure.itemId).name;
					}

					messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
															actionUnit.getParamName() + "は" + tmpItemName + "を手に入れた",
															180,
															true);

					targetChest = null;
					actionUnit.targetChestMapChip = null;
				}
			}
			else
			{
				if(messageWindow.checkFinish() == true)
				{
					int tmpEvent = -1;
					if(openChestTriggerEventList != null)
					{
						// Every matching chest trigger is removed and the last match wins; the
						// index is stepped back after RemoveAt, so the entry that shifts into the
						// removed slot is checked too.
						for(int i = 0;i < openChestTriggerEventList.Count;i++)
						{
							if(openChestTriggerEventList[i].unitId == actionUnit.getMapUnitId())
							{
								tmpEvent = openChestTriggerEventList[i].eventId;
								openChestTriggerEventList.RemoveAt(i);
								i--;
							}
						}
					}

					// 宝箱を開けた時のイベント
					if(0 <= tmpEvent)
					{
						// The chest event runs as a trigger chain. The method returns once an
						// event starts, so the STATE_UNIT_END below is not set and the stored back
						// states take over.
						triggerEventId = tmpEvent;
						while(0 <= triggerEventId)
						{
							if(exeTriggerEvent(triggerEventId) == true)
							{
								setBackState(STATE_UNIT_END);
								
								if(0 <= triggerEventId)
								{
									setBackState(STATE_TRIGGER_EVENT);
								}
								
								return;
							}
						}
					}
					
					setState(STATE_UNIT_END);
				}
			}
		}
		// ユニット情報ウインドウ動作
		else if(state == STATE_UNIT_INFO)
		{
			// The touch-protect timer is cleared once it expires; the same check also runs after
			// the dispatch every frame.
			if(unitTouchProtectTime != null)
			{
				if(unitTouchProtectTime.checkWaitTime() == true)
				{
					unitTouchProtectTime = null;
				}
			}
		}
		// ユニット詳細:閉じると情報へ戻る
		else if(state == STATE_UNIT_INFO_DETAIL)
		{
			// The detail window counts as closed once its GameObject is inactive.
			if(uiUnitDetailInfoWindow.gameObject.activeSelf == false)
			{
				setState(STATE_UNIT_INFO);
			}
		}
		// ユニット情報ウインドウ中
		else if(state == STATE_UNIT_INFO_BACK)
		{
			if(waitTime.checkWaitTime() == true)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_UNIT_EQUIP_WEAPON_INFO)
		{
		}
		// 武器選択
		else if(state == STATE_UNIT_WEAPON_SELECT)
		{
		}
		// カウンター武器選択
		else if(state == STATE_UNIT_COUNTER_SELECT)
		{
		}
		// 杖選択
		else if(state == STATE_UNIT_CANE_SELECT)
		{
		}
		// 攻撃場所選択
		else if(state == STATE_UNIT_ATTACK_SELECT)
		{
		}
		// 回復場所選択
		else if(state == STATE_UNIT_HEAL_SELECT)
		{
		}
		// NPC戦闘ウエイト
		else if(state == STATE_NPC_BATTLE_WAIT)
		{
			// The NPC battle wait only moves on once a timer exists and has run out; while
			// waitTime is null the state holds.
			if(waitTime != null)
			{
				if(waitTime.checkWaitTime() == true)
				{
					setState(STATE_BATTLE_LOADING);
				}
			}
		}
		// 戦闘ロード
		else if(state == STATE_BATTLE_LOADING)
		{
			// 戦闘スキップフラグがOFFもしくは、強制戦闘の場合
			if(UserSystemData.Get().battleAnimeSkipFlag == 0 || 
                eventBattleFlag == true)
			{
				// 戦闘のロード終わったら戦闘ウインドウへ
				if(battleManager.checkLoadingEnd() == true)
				{
                    setState(STATE_BATTLE_START_WINDOW);
				}
			}
			else
			{
				setState(STATE_DRAW_BATTLE_SKIP);
			}
		}
		// 戦闘ウインドウ開始中
		else if(state == STATE_BATTLE_START_WINDOW)
		{
			// 戦闘ウインドウ開いてる最中
			battleWindowOpenHeight = battleWindow.windowHeight();

			// Both battle cameras clip to the battle window's current open height every frame
			// while it opens.
			cameraBattle.setClipHeight(battleWindowOpenHeight);
			cameraBattleEffect3D.setClipHeight(battleWindowOpenHeight);

			// Reaching the open end moves to the battle start, but the rest of this branch still
			// runs on this frame.
			if(battleWindow.endOpen() == true)
			{
				setState(STATE_BATTLE_START);
			}

			// 戦闘開始時の音楽
			if(0 <= battleBgmId)
			{
				// The battle BGM starts once its timer runs out. It pauses the field BGM and plays
				// the battle BGM looped. The id and timer are then cleared so this happens once,
				// and the battle window text is created.
				if(waitTime != null)
				{
					if(waitTime.checkWaitTime() == true)
					{
						// 戦闘BGMに切り替え
						soundManager.pauseBgmField(0.5f);
						soundManager.playBgm (battleBgmId,true);
						battleBgmId = -1;
						waitTime = null;
						createBattleWindowText();
					}
				}
			}
		}
		// 戦闘開始中
		else if(state == STATE_BATTLE_START)
		{
			// The battle start state lasts a single frame.
			setState(STATE_BATTLE);
		}
		// 戦闘中
		else if(state == STATE_BATTLE)
		{
			// 戦闘が終わったら
			if(battleManager.checkBattleEnd() == true)
			{
				// Until the battle ends, a skip press on the battle window is passed to the battle
				// manager.
				setState(STATE_BATTLE_END);
			}
			else
			{
				// スキップしてる場合
				if(battleWindow.checkSkip() == true)
				{
					battleManager.setSkip();
				}
			}
		}
		// 戦闘結果ウインドウ
		else if(state == STATE_BATTLE_RESULT)
		{
			// 戦果ウインドウが終わったら次へ
			if(uiBattleResultWindow.chechFinish() == true)
			{
				// A unit learning from experience gets an extra result step before the fade-out;
				// otherwise the act window text returns, the screen fades out and the post-battle
				// checks follow.
				if(expLearningUnit != null)
				{
					setState(STATE_BATTLE_RESULT_EXP_LEARNING);
				}
				else
				{
					uiActWindow.setActiveText(true);
					fade.fadeOut();
					setState(STATE_BATTLE_RESULT_2);
				}
			}
		}
		// 戦闘結果ウインドウ
		else if(state == STATE_BATTLE_RESULT_EXP_LEARNING)
		{
			// 戦果ウインドウが終わったら次へ
			if(uiBattleResultWindow.chechFinish() == true)
			{
				uiActWindow.setActiveText(true);
				fade.fadeOut();
				setState(STATE_BATTLE_RESULT_2);
			}
		}
		// 戦闘死亡ウインドウ
		else if(state == STATE_BATTLE_DEAD)
		{
			// Closing the dead window fades out and resumes at the stored state, which
			// STATE_BATTLE_END sets to STATE_BATTLE_RESULT_2.
			if(uiBattleDeadWindow.checkFinish() == true)
			{
				fade.fadeOut();
				setState(getBackState());
			}
		}
		// 戦闘後死亡チェック
		else if(state == STATE_BATTLE_RESULT_2)
		{
			// Post-battle checks wait until both units are idle and any message is closed. The
			// pending death trigger is cleared first, so only a death found in this pass can set
			// it.
			if(actionUnit.checkWait() == true &&
                attackTargetUnit.checkWait() == true)
			{
				if(messageWindow == null || messageWindow.checkFinish() == true)
				{
					unitDeadTriggerEventId = -1;
					
					actionUnit.clearShortEffectList();
					attackTargetUnit.clearShortEffectList();

					// Event battles skip the durability notice and death handling and return to
					// the state stored before they began.
					if(eventBattleFlag == true)
					{
						setState(getBackState());
					}
					else if(weaponZeroFlag == 1)
					{
						// weaponZeroFlag 1 shows the durability notice for an attack weapon and 2
						// the one for a heal weapon. The flag is reset so the notice appears once,
						// and a later frame reruns these checks once the message closes.
						messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
																	"武器の耐久度が0になりました。\n" +
                                                                    "武器の耐久度が0になると\n" +
                                                                    "攻撃力が通常の1/3になります。",
																	MessageWindow.getHeight(2),
																	false);
						weaponZeroFlag = 0;
					}
					else if(weaponZeroFlag == 2)
					{
						messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
																	"武器の耐久度が0になりました。\n" +
                                                                    "武器の耐久度が0になると\n" +
                                                                    "回復力が通常の1/3になります。",
																	MessageWindow.getHeight(2),
																	false);
						weaponZeroFlag = 0;
					}
					else if(attackTargetUnit != null)
					{
						// 相手が死んでいるか
						if(attackTargetUnit != null && attackTargetUnit.hpNow == 0)
						{
							if(actionUnit.fellowFlag == true && attackTargetUnit.checkObject() == false)
							{
								actionUnit.getUnitData().addLogWin();
							}
							if(attackTargetUnit.fellowFlag == true)
							{
								attackTargetUnit.getUnitData().addLogLose();
							}

							deadUnit = attackTargetUnit;

							// ランキングモードならば撃破数加算
							if(GlobalData.Get().rankingStageType != 0)
							{
								if(deadUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
								{
									rankingEnemyKillCounter += 1;
								}
							}

							// 死亡イベントチェック
							if(deadTriggerEventList != null)
							{
								// State-0 death triggers fire for any killer. State-1 triggers
								// fire only when the killer's colour attribute is ally (using
								// eventId) or friend (using mapId as the event id). Only the first
								// match is taken and removed.
								for(int i = 0;i < deadTriggerEventList.Count;i++)
								{
									if(deadTriggerEventList[i].state == 0)
									{
										if(deadTriggerEventList[i].unitId == deadUnit.getMapUnitId())
										{
											unitDeadTriggerEventId = deadTriggerEventList[i].eventId;
											deadTriggerEventList.RemoveAt(i);
											break;
										}
									}
									else if(deadTriggerEventList[i].state == 1)
									{
										if(deadTriggerEventList[i].unitId == deadUnit.getMapUnitId())
										{
											if(actionUnit != null && actionUnit.attributeColorId == UnitObject.ATTRIBUTE_ALLY)
											{
												unitDeadTriggerEventId = deadTriggerEventList[i].eventId;
												deadTriggerEventList.RemoveAt(i);
												break;
											}
											else if(actionUnit != null && actionUnit.attributeColorId == UnitObject.ATTRIBUTE_FRIEND)
											{
												unitDeadTriggerEventId = deadTriggerEventList[i].mapId;
												deadTriggerEventList.RemoveAt(i);
												break;
											}
										}
									}
								}
							}

							// treasureUnit is the killer, and STATE_UNIT_DEAD uses it to decide
							// whether loot drops.
							treasureUnit = actionUnit;

							// アドベンチャー
							if(0 <= deadUnit.deadAdvId)
							{
								setBackState(STATE_UNIT_DEAD);
								advId = deadUnit.deadAdvId;
								deadUnit.deadAdvId = -1;
								setState(STATE_EVENT_ADV_LOAD);
							}
							else
							{
								setState(STATE_UNIT_DEAD);
							}
						}
						// 自分が死んでいるか
						else if(actionUnit != null && actionUnit.hpNow == 0)
						{
							if(attackTargetUnit.fellowFlag == true)
							{
								attackTargetUnit.getUnitData().addLogWin();
							}
							if(actionUnit.fellowFlag == true)
							{
								actionUnit.getUnitData().addLogLose();
							}

							deadUnit = actionUnit;

							// ランキングモードならば撃破数加算
							if(GlobalData.Get().rankingStageType != 0)
							{
								if(deadUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
								{
									rankingEnemyKillCounter += 1;
								}
							}

							// 死亡イベントチェック
							if(deadTriggerEventList != null)
							{
								for(int i = 0;i < deadTriggerEventList.Count;i++)
								{
									if(deadTriggerEventList[i].state == 0)
									{
										if(deadTriggerEventList[i].unitId == deadUnit.getMapUnitId())
										{
											unitDeadTriggerEventId = deadTriggerEventList[i].eventId;
											deadTriggerEventList.RemoveAt(i);
											break;
										}
									}
									else if(deadTriggerEventList[i].state == 1)
									{
										if(deadTriggerEventList[i].unitId == deadUnit.getMapUnitId())
										{
											if(attackTargetUnit != null && attackTargetUnit.attributeColorId == UnitObject.ATTRIBUTE_ALLY)
											{
												unitDeadTriggerEventId = deadTriggerEventList[i].eventId;
												deadTriggerEventList.RemoveAt(i);
												break;
											}
											else if(attackTargetUnit != null && attackTargetUnit.attributeColorId == UnitObject.ATTRIBUTE_FRIEND)
											{
												unitDeadTriggerEventId = deadTriggerEventList[i].mapId;
												deadTriggerEventList.RemoveAt(i);
												break;
											}
										}
									}
								}
							}
							
							treasureUnit = attackTargetUnit;

							// アドベンチャー
							if(0 <= deadUnit.deadAdvId)
							{
								setBackState(STATE_UNIT_DEAD);
								advId = deadUnit.deadAdvId;
								deadUnit.deadAdvId = -1;
								setState(STATE_EVENT_ADV_LOAD);
							}
							else
							{
								setState(STATE_UNIT_DEAD);
							}
						}
						else
						{
							setState(STATE_UNIT_END);
						}
					}
					else
					{
						setState(STATE_UNIT_END);
					}
				}
			}
		}
		// 戦闘終了
		else if(state == STATE_BATTLE_END)
		{
			// 戦闘ウインドウの終了演出
			if(0.0f < battleWindowOpenHeight)
			{
				battleWindowOpenHeight -= BATTLE_WINDOW_OPEN_SPEED * Time.deltaTime / BATTLE_WINDOW_OPEN_TIME * GlobalData.Get().gameSpeed;

				cameraBattle.setClipHeight(battleWindowOpenHeight);
				cameraBattleEffect3D.setClipHeight(battleWindowOpenHeight);

				waitTime = WaitTimeObject.startTime(0.2f / GlobalData.Get().gameSpeed);
			}
			else if(waitTime != null)
			{
				if(waitTime.checkWaitTime() == true)
				{
					waitTime = null;
				}
			}
			else
			{
				// Both battle cameras are forced to 0 clip height so no sliver of the window stays
				// visible after the shrink overshoots.
				cameraBattle.setClipHeight(0.0f);
				cameraBattleEffect3D.setClipHeight(0.0f);

				// 戦闘発生時トリガーイベント調査
				if(battleTriggerEventList != null && battleHealFlag == false)
				{
					for(int i = 0;i < battleTriggerEventList.Count;i++)
					{
						// ステージ全体で使うトリガー
						if(battleTriggerEventList[i].mapId == 0)
						{
							if(battleTriggerEventList[i].unitId < 0 || 
                                actionUnit.checkUnitId(battleTriggerEventList[i].unitId) == true)
							{
								battleTriggerEventId = battleTriggerEventList[i].eventId;
								battleTriggerEventList.RemoveAt(i);
								break;
							}
						}
						// ユニット指定のトリガー
						else
						{
							if(battleTriggerEventList[i].unitId == actionUnit.getMapUnitId() ||
                                battleTriggerEventList[i].unitId == attackTargetUnit.getMapUnitId())
							{
								battleTriggerEventId = battleTriggerEventList[i].eventId;
								battleTriggerEventList.RemoveAt(i);
								break;
							}
						}
					}
				}

				// 回復の場合
				if(battleHealFlag == true)
				{
					// 戦闘終了画面へ
					setState(STATE_BATTLE_RESULT);
				}
				// 防御側の味方が死ぬかどうか
				else if(defenseUnit.hpNow <= damageDefenseAll && 
						defenseUnit.attribute == UnitObject.ATTRIBUTE_ALLY)
				{
					if(defenseUnit.growFlag == true && 
						defenseUnit.checkDeadResurrection() == false)
					{
						deadMessageUnit = defenseUnit;
						setBackState(STATE_BATTLE_RESULT_2);
						setState(STATE_BATTLE_DEAD);
					}
					else
					{
						fade.fadeOut();
						setState(STATE_BATTLE_RESULT_2);
					}
				}
				// 攻撃側の味方が死ぬかどうか
				else if(attackUnit.hpNow <= damageAttackAll && 
						attackUnit.attribute == UnitObject.ATTRIBUTE_ALLY)
				{
					if(attackUnit.growFlag == true &&
						attackUnit.checkDeadResurrection()==false)
					{
						deadMessageUnit = attackUnit;
						setBackState(STATE_BATTLE_RESULT_2);
						setState(STATE_BATTLE_DEAD);
					}
					else
					{
						fade.fadeOut();
						setState(STATE_BATTLE_RESULT_2);
					}
				}
				else
				{
					setState(STATE_BATTLE_RESULT);
				}
			}
		}
		// ユニット敗北メッセージ
		else if(state == STATE_BATTLE_KEGA)
		{
			// After the defeat message, the loss decides the game over type: 2 when a lose-target
			// unit died.
			if(messageWindow.checkFinish() == true)
			{
				// The loss is checked against map unit ids in loseConditionsTarget and unit ids in
				// loseConditionsTargetUnitId.
				bool tmpLoseConditionsTargetFlag = false;

				if(loseConditionsTarget != null)
				{
					for(int i = 0;i < loseConditionsTarget.Count;i++)
					{
						if(loseConditionsTarget[i] == deadUnit.getMapUnitId())
						{
							tmpLoseConditionsTargetFlag = true;
							break;
						}
					}
				}

				if(loseConditionsTargetUnitId != null)
				{
					for(int i = 0;i < loseConditionsTargetUnitId.Count;i++)
					{
						if(deadUnit.checkUnitId(loseConditionsTargetUnitId[i]) == true)
						{
							tmpLoseConditionsTargetFlag = true;
							break;
						}
					}
				}

				// ゲームオーバー
				if(tmpLoseConditionsTargetFlag == true)
				{
					gameOverType = 2;

					// コンティニューできるかどうか？
					if(loadResurrectionFlag() == true)
					{
						setState(STATE_CONNECT_CONTINUE);
					}
					else if(systemResurrectionFlag == true)
					{
						setState(STATE_GAMEOVER_WINDOW);
					}
					else
					{
						fade.fadeOut();
						setState(STATE_UNIT_DEAD_CONTINUE);
					}
				}
				else
				{
					// 生存している味方の数
					int tmpAliveNumber = 0;
					// When no living growFlag unit with an HP bar remains, gameOverType is 2 even
					// if the dead unit was not a lose target; otherwise it is 0.
					for(int i = 0;i < unitList.Count;i++)
					{
						if(unitList[i].growFlag == true && unitList[i].checkDead() == false && unitList[i].checkDrawHpBar() == true)
						{
							tmpAliveNumber++;
						}
					}

					if(tmpAliveNumber <= 0)
					{
						gameOverType = 2;
					}
					else
					{
						gameOverType = 0;
					}

					// コンティニューできるかどうか？
					if(loadResurrectionFlag() == true)
					{
						setState(STATE_CONNECT_CONTINUE);
					}
					else if(systemResurrectionFlag == true)
					{
						setState(STATE_GAMEOVER_WINDOW);
					}
					else
					{
						fade.fadeOut();
						setState(STATE_UNIT_DEAD_CONTINUE);
					}
				}
			}
		}
		// ゲームオーバー移行状態
		else if(state == STATE_BATTLE_KEGA_2)
		{
			// The turn-limit and lose-condition paths start the game over only after the dead
			// window closes.
			if(uiBattleDeadWindow.checkFinish() == true)
			{
				setState(STATE_GAMEOVER);
			}
		}
		// ユニット行動終了
		else if(state == STATE_UNIT_END)
		{
			// Unit end runs its checks in a fixed priority. Any check that starts something
			// returns at once, and most store STATE_UNIT_END so this state runs again afterwards.
			// Consumed ids are set to -1 so each event fires only once.
			if(actionUnit != null)
			{
				actionUnit.setDirectionDefault();
			}
			if(attackTargetUnit != null)
			{
				attackTargetUnit.setDirectionDefault();
			}

			// ターン終了フラグ
			if(actionUnit != null)
			{
				// doFlag marks the unit as acted so STATE_NEXT_UNIT skips it for the rest of the
				// turn.
				actionUnit.doFlag = true;
			}

			// 説得
			if(persuasionUnit != null && persuasionData != null)
			{
				// A persuasion whose count has reached a non-negative maximum is finished; for
				// example, max 3 with counter 3. Fail setting 0 makes the unit leave, keeping
				// persuasionUnit for the leave message; other settings just delete the persuasion
				// event.
				if(0 <= persuasionData.persuasionCounterMax && 
					persuasionData.persuasionCounterMax <= persuasionData.persuasionCounter)
				{
					if(persuasionData.persuasinEventFailSetting == 0)
					{
						setBackState(STATE_UNIT_END);
						setState(STATE_EVENT_PERSUASION_LEAVE);
						return;
					}

					persuasionUnit.deletePersuasionEvent(persuasionData);
				}
				persuasionUnit = null;
			}

			// マップイベント待ち状態の勝利判定
			bool tmpClearFlag = false;

			// The clear result computed here is applied only at the end, after the trap, event,
			// repair, warp and lose checks, and a loss beats a clear.
			if(mapEventWaitState == MAP_EVENT_WIN)
			{
				tmpClearFlag = true;
			}
			// 敵全滅
			else if(mapEventWaitState == MAP_EVENT_WAIT_ENEMY_DESTROY)
			{
				// In versus mode (gameModeType 1) the annihilation check is handed to the versus
				// wait state instead of being decided here.
				if(gameModeType == 1)
				{
					setState(STATE_VS_PLAYER_WAIT_2);
					return;
				}

				tmpClearFlag = checkEnemyAnnihilation();
			}
			// 敵を残りn体まで減らす
			else if(mapEventWaitState == MAP_EVENT_WAIT_ENEMY_NUMBER_LESS)
			{
				// デバッグで勝利させる
				if(debugWinFlag == true && Debug.isDebugBuild == true && DebugDefine.postUrlFlag != DebugDefine.POST_URL_FLAG_RELEASE)
				{
					tmpClearFlag = true;
				}
				else
				{
					// Counts living enemies that are not objects and show an HP bar; the stage
					// clears when the count is at or below waitEnemyNumberLess. For example, a
					// threshold of 2 with 3 alive does not clear.
					int aliveNumber = 0;
					
					// 敵数チェック
					for(int i = unitList.Count - 1;0 <= i;i--)
					{
						// 生存している、かつ、敵、かつ、オブジェクトではない、かつ、HPバー表示対象
						if(unitList[i].checkDead() == false &&
                            unitList[i].attribute == UnitObject.ATTRIBUTE_ENEMY &&
							unitList[i].checkObject() == false &&
                            unitList[i].checkDrawHpBar() == true)
						{
							aliveNumber++;
						}
					}

					if(aliveNumber <= waitEnemyNumberLess)
					{
						tmpClearFlag = true;
					}
				}
			}
			// 勝利条件判定
			else if(mapEventWaitState == MAP_EVENT_WAIT_WIN_CONDTION_END)
			{
				if(gameModeType == 1)
				{
					setState(STATE_VS_PLAYER_WAIT_2);
					return;
				}

				tmpClearFlag = checkWinCondition();
			}
			// 終了条件がない場合はクリア
			else if(mapEventWaitState == MAP_EVENT_WAIT_TRIGGER_EVENT && mapEventWaitTriggerEventId < 0)
			{
				tmpClearFlag = true;
			}

			// マップ罠発動チェック
			if(actionUnit != null && actionUnit.checkDead() == false && actionUnit.getNowMapChip().checkTrap() == true)
			{
				setBackState(STATE_UNIT_END);
				setState(STATE_UNIT_TRAP_ON);
				return;
			}

			// マップイベント調査
			if(actionUnit != null && actionUnit.fellowFlag == true && actionUnit.checkDead() == false)
			{
				// アドベンチャー
				if(0 <= actionUnit.getNowMapChip().mapChipAdvEventId)
				{
					// A negative adventure unit id lets any fellow unit fire the event; otherwise
					// the unit must match that id. Every chip in the movable area that has the
					// same event id is cleared, along with the event chip list entries, so it
					// fires only once.
					int tmpUnitId = actionUnit.getNowMapChip().mapChipAdvUnitId;

					if(tmpUnitId < 0 || actionUnit.checkUnitId(tmpUnitId) == true)
					{
						int tmpEventId = actionUnit.getNowMapChip().mapChipAdvEventId;
	
						// The loops use mapMovePossible_x/_y as start and mapMovePossible_w/_h as
						// exclusive end indices into map.
						for(int i = GlobalData.Get().mapMovePossible_x;i < GlobalData.Get().mapMovePossible_w;i++)
						{
							for(int j = GlobalData.Get().mapMovePossible_y;j < GlobalData.Get().mapMovePossible_h;j++)
							{
								if(tmpEventId == map[i][j].mapChipAdvEventId){
									map[i][j].mapChipAdvEventId = -1;
								}
							}
						}
						for(int i = eventMapChipDataList.Count-1;0 <= i;i--)
						{
							if(tmpEventId == eventMapChipDataList[i].mapChipAdvEventId)
							{
								eventMapChipDataList.RemoveAt(i);
							}
						}
						
						advId = tmpEventId;
						mapEventFinishState = STATE_UNIT_END;
						setBackState(STATE_UNIT_END);
						setState(STATE_EVENT_ADV_LOAD);
						return;
					}
				}

				MapObject tmpMapObject = actionUnit.getNowMapChip().getMapObject();
				
				// 宝の場合
				if(tmpMapObject != null && tmpMapObject.typeId == 5 && 0 <= actionUnit.getNowMapChip().getTreasureId())
				{
					treasureUnit = actionUnit;
					dropItemTreasureId = actionUnit.getNowMapChip().getTreasureId();

					actionUnit.getNowMapChip().setTreasureId(-1);
				
					if(tmpMapObject != null)
					{
						tmpMapObject.delete();
						actionUnit.getNowMapChip().setMapObject(null);
						mapObjectList.Remove(tmpMapObject);
					}

					treasureEnemyDropFlag = false;

					setBackState(STATE_UNIT_END);
					setState(STATE_UNIT_ITEM_DROP);
					return;
				}
			}
			
			// トリガーイベント調査
			int tmpTriggerEventId = -1;

			// ユニット死亡トリガー
			if(0 <= unitDeadTriggerEventId)
			{
				// The death trigger found during the battle result is run here, with its id reset
				// first so it cannot run twice.
				triggerEventId = unitDeadTriggerEventId;
				unitDeadTriggerEventId = -1;
				while(0 <= triggerEventId)
				{
					if(exeTriggerEvent(triggerEventId) == true)
					{
						setBackState(STATE_UNIT_END);
						
						if(0 <= triggerEventId)
						{
							setBackState(STATE_TRIGGER_EVENT);
						}
						
						return;
					}
				}
			}

			// 戦闘トリガー
			if(0 <= battleTriggerEventId)
			{
				// The battle trigger picked at battle end runs next, again with its id cleared
				// first.
				triggerEventId = battleTriggerEventId;
				battleTriggerEventId = -1;
				while(0 <= triggerEventId)
				{
					if(exeTriggerEvent(triggerEventId) == true)
					{
						setBackState(STATE_UNIT_END);
						
						if(0 <= triggerEventId)
						{
							setBackState(STATE_TRIGGER_EVENT);
						}
						
						return;
					}
				}
			}
			
			// トリガーイベント発生地点１
			if(actionUnit != null && actionUnit.fellowFlag == true && 0 <= actionUnit.getNowMapChip().mapChipTriggerEventId_1)
			{
				// 特殊な発動条件
				int tmpUnitId = actionUnit.getNowMapChip().mapChipTriggerEventUnitId_1;
				if(tmpUnitId < 0 || actionUnit.checkUnitId(tmpUnitId) == true)
				{
					tmpTriggerEventId = actionUnit.getNowMapChip().mapChipTriggerEventId_1;

					for(int i = GlobalData.Get().mapMovePossible_x;i < GlobalData.Get().mapMovePossible_w;i++)
					{
						for(int j = GlobalData.Get().mapMovePossible_y;j < GlobalData.Get().mapMovePossible_h;j++)
						{
							if(tmpTriggerEventId == map[i][j].mapChipTriggerEventId_1)
							{
								map[i][j].mapChipTriggerEventId_1 = -1;
							}
						}
					}

					for(int i = eventMapChipDataList.Count - 1;0 <= i;i--)
					{
						if(tmpTriggerEventId == eventMapChipDataList[i].mapChipTriggerEventId_1)
						{
							eventMapChipDataList.RemoveAt(i);
						}
					}

					if(0 <= tmpTriggerEventId)
					{
						triggerEventId = tmpTriggerEventId;
						while(0 <= triggerEventId)
						{
							if(exeTriggerEvent(triggerEventId) == true)
							{
								setBackState(STATE_UNIT_END);
								
								if(0 <= triggerEventId)
								{
									setBackState(STATE_TRIGGER_EVENT);
								}
								
								return;
							}
						}
					}
				}
			}

			// トリガーイベント発生地点２：ユニット
			if(actionUnit != null && 0 <= actionUnit.getNowMapChip().mapChipTriggerEventId_2)
			{
				// トリガーユニット調査
				int tmpUnitId = actionUnit.getNowMapChip().mapChipTriggerEventUnitId_2;
				if(tmpUnitId == actionUnit.getMapUnitId())
				{
					tmpTriggerEventId = actionUnit.getNowMapChip().mapChipTriggerEventId_2;

					for(int i = GlobalData.Get().mapMovePossible_x;i < GlobalData.Get().mapMovePossible_w;i++)
					{
						for(int j = GlobalData.Get().mapMovePossible_y;j < GlobalData.Get().mapMovePossible_h;j++)
						{
							if(tmpTriggerEventId == map[i][j].mapChipTriggerEventId_2)
							{
								map[i][j].mapChipTriggerEventId_2 = -1;
							}
						}
					}
					for(int i = eventMapChipDataList.Count-1;0 <= i;i--)
					{
						if(tmpTriggerEventId == eventMapChipDataList[i].mapChipTriggerEventId_2)
						{
							eventMapChipDataList.RemoveAt(i);
						}
					}

					if(0 <= tmpTriggerEventId)
					{
						triggerEventId = tmpTriggerEventId;
						while(0 <= triggerEventId)
						{
							if(exeTriggerEvent(triggerEventId) == true)
							{
								setBackState(STATE_UNIT_END);
								
								if(0 <= triggerEventId)
								{
									setBackState(STATE_TRIGGER_EVENT);
								}
								
								return;
							}
						}
					}
				}
			}

			// HP割合発生条件
			if(0 <= unitHpParcentTriggerEventId)
			{
				// The HP-percent trigger watches one map unit and fires when its HP percent is at
				// or below the threshold. If the unit is not found, the trigger stays armed.
				UnitObject tmpUnit = getMapUnitIdObject(unitHpParcentTriggerEventUnitId);

				if(tmpUnit != null)
				{
					if(tmpUnit.getParamHpNowPercent() <= unitHpParcentTriggerEventHpParcent)
					{
						triggerEventId = unitHpParcentTriggerEventId;
						unitHpParcentTriggerEventId = -1;
						while(0 <= triggerEventId)
						{
							if(exeTriggerEvent(triggerEventId) == true)
							{
								setBackState(STATE_UNIT_END);
								
								if(0 <= triggerEventId)
								{
									setBackState(STATE_TRIGGER_EVENT);
								}
								
								return;
							}
						}
					}
				}
			}

			// 修理地点調査
			if(actionUnit != null &&
				actionUnit.repairFlag == false &&
                actionUnit.checkDead() == false &&
				actionUnit.checkDrawHpBar() == true && 
				actionUnit.growFlag == true)
			{
				MapChipObject tmpMapChip = actionUnit.getNowMapChip();

				if(tmpMapChip != null)
				{
					// リペアポイントかどうか
					if(tmpMapChip.checkRepair() == true)
					{
						setState(STATE_UNIT_MAP_REPAIR_CAMERA_MOVE);
						return;
					}
				}
			}

			// マップワープの地点か
			if(actionUnit != null && mapWarpIndex < 0 && actionUnit.checkDead() == false && actionUnit.checkDrawHpBar() == true)
			{
				MapChipObject tmpMapChip = actionUnit.getNowMapChip();
				if(tmpMapChip != null)
				{
					for(int i = 0;i < mapWarpAreaList.Count;i++)
					{
						if(tmpMapChip.posX == mapWarpAreaList[i].a_posX && tmpMapChip.posY == mapWarpAreaList[i].a_posY)
						{
							if(mapWarpAreaList[i].warpType == 0 || mapWarpAreaList[i].warpType == 1)
							{
								mapWarpIndex = i;
								mapWarpType = 0;
								setBackState(STATE_UNIT_END);
								setState(STATE_UNIT_MAP_WARP_CAMERA_MOVE);
								return;
							}
						}
						else if(tmpMapChip.posX == mapWarpAreaList[i].b_posX && tmpMapChip.posY == mapWarpAreaList[i].b_posY)
						{
							if(mapWarpAreaList[i].warpType == 0 || mapWarpAreaList[i].warpType == 2)
							{
								mapWarpIndex = i;
								mapWarpType = 1;
								setBackState(STATE_UNIT_END);
								setState(STATE_UNIT_MAP_WARP_CAMERA_MOVE);
								return;
							}
						}
					}
				}
			}

			// 勝利条件地点到達
			if(winConditionStep == true && actionUnit.fellowFlag == false && actionUnit.getMapUnitId() == winStepTargetUnitMapId && actionUnit.winConditionStepFlag == false)
			{
				MapObject tmpMapObject = actionUnit.getNowMapChip().getMapObject();

				if(tmpMapObject != null)
				{
					if(tmpMapObject.getTypeId() == 7 || 
                        tmpMapObject.getTypeId() == 8 || 
                        tmpMapObject.getTypeId() == 27)
					{
						actionUnit.winConditionStepFlag = true;
						setBackState(state);
						setState(STATE_EVENT_DIALOG_STAGE_CONTINUE_1);
						return;
					}
				}
			}

			// 敗北条件をチェック
			bool tmpGameOverFlag = checkLoseCondition();
			
			// A loss found by checkLoseCondition waits 0.5 / gameSpeed seconds and then goes to
			// the game over path, even if the clear flag was also set.
			if(tmpGameOverFlag == true)
			{
				setWaitTimeState(STATE_BATTLE_KEGA_2,0.5f / GlobalData.Get().gameSpeed);
			}
			// 勝利条件を満たした場合
			else if(tmpClearFlag == true)
			{
				// A clear resets the map event wait and goes through the map event state, which
				// then resumes at the unit end check.
				mapEventWaitState = -1;
				mapEventFinishState = STATE_UNIT_END_CHECK;
				setState(STATE_EVENT_MAP);
			}
			else
			{
				setState(STATE_UNIT_END_CHECK);
			}
		}
		// 1ユニットの終了チェック
		else if(state == STATE_UNIT_END_CHECK)
		{
			// When new units have appeared, the next unit is chosen only after 1.0 / gameSpeed
			// seconds; the flag is not reset here.
			if(mapEventNewUnit == true)
			{
				setWaitTimeState(STATE_NEXT_UNIT,1.0f / GlobalData.Get().gameSpeed);
			}
			else
			{
				setState(STATE_NEXT_UNIT);
			}
		}
		// 死亡チェック
		else if(state == STATE_UNIT_DEAD)
		{
			// ユニット死亡時はアイテムを落とす
			if(deadUnit.state == UnitObject.STATE_DEAD_END || deadUnit.state == UnitObject.STATE_WAIT_RESURRECTION)
			{
				bool tmpDropFlag = false;
				
				if(deadUnit.deadCounter <= 1)
				{
					// Only an enemy killed by a fellow unit can drop loot. An item the enemy took
					// from a chest is tried first with its own drop percent; otherwise the unit
					// data's drop percent is used. Both draws share the itemDropAmount fields by
					// ref.
					if(deadUnit.attribute == UnitObject.ATTRIBUTE_ENEMY && 
                        treasureUnit != null && 
                        treasureUnit.fellowFlag == true)
                    {
						// 宝箱から取得したアイテム
						if(0 <= deadUnit.chestGetItemIndex &&
							Util.RandamManagementLots(deadUnit.chestGetItemDropPercent, 100, ref itemDropAmountHitPoint, ref itemDropAmount) == true)
						{
							tmpDropFlag = true;
							ItemData tmpItem = deadUnit.getHandItem(deadUnit.chestGetItemIndex);
							dropItemItemType = tmpItem.type;
							dropItemItemId = tmpItem.id;
						}
						else
						{
							int tmpDropItemPercent = deadUnit.getUnitData().dropItemParcent;

							if(0 < tmpDropItemPercent)
							{
								// The drop-up skill counts only when the killer is the acting
								// unit. It adds param[0] percent of the base rate with integer
								// division; for example, 20 with param 50 becomes 20 + 1000/100 =
								// 30.
								if(treasureUnit == actionUnit)
								{
									// アイテムドロップＵＰチェック
									SkillMasterData.Data tmpDropItemUpSkillMasterData = treasureUnit.checkSkillItemDropTrigger(SkillTypeDefine.SKILL_TYPE_ATTACK_UP_ITEM_DROP);

									if(tmpDropItemUpSkillMasterData.type == SkillTypeDefine.SKILL_TYPE_ATTACK_UP_ITEM_DROP)
									{
										tmpDropItemPercent += tmpDropItemPercent * tmpDropItemUpSkillMasterData.param[0] / 100;
									}
								}

								// 確率による抽選
								if(Util.RandamManagementLots(tmpDropItemPercent, 100, ref itemDropAmountHitPoint, ref itemDropAmount) == true)
								{
									tmpDropFlag = true;
									dropItemTreasureId = deadUnit.getUnitData().dropItemTreasureId;
								}
							}
						}
					}

					// 味方で倒した場合はアイテム獲得判定
					if(treasureUnit == actionUnit && actionUnit.fellowFlag == true)
					{
						SkillMasterData.Data tmpSkillMasterData = treasureUnit.checkSkillItemDropTrigger(SkillTypeDefine.SKILL_TYPE_ATTACK_GET_ITME);

						if(tmpSkillMasterData.type == SkillTypeDefine.SKILL_TYPE_ATTACK_GET_ITME)
						{
							tmpDropFlag = true;
							dropItemItemType = tmpSkillMasterData.param[0];
							dropItemItemId = tmpSkillMasterData.param[1];
						}
					}
				}
				
				// With loot, the drop check runs and then resumes at the icon wait. Without loot,
				// a death message unit not in STATE_DEAD_3 shows the defeat message, which resumes
				// at unit end.
				if(tmpDropFlag == true)
				{
					treasureEnemyDropFlag = true;
					setBackState(STATE_UI_ACTIVE_ICON_WAIT);
					setState(STATE_UNIT_ITEM_DROP_CHECK);
				}
				else if(deadMessageUnit != null)
				{
					if(deadMessageUnit.state == UnitObject.STATE_DEAD_3)
					{
						setState(STATE_UI_ACTIVE_ICON_WAIT);
					}
					else
					{
						setBackState(STATE_UNIT_END);
						setState(STATE_BATTLE_KEGA);
					}
				}
				else
				{
					setState(STATE_UI_ACTIVE_ICON_WAIT);
				}
			}
		}
		// ユニット死亡中待ち
		else if(state == STATE_UNIT_DEAD_EVENT)
		{
			// A death caused by a map event waits for the death animation and then returns to the
			// map event state.
			if(deadUnit.state == UnitObject.STATE_DEAD_END)
			{
				setState(STATE_EVENT_MAP);
			}
		}
		// 目覚め状態
		else if(state == STATE_UNIT_GET_UP)
		{
			// The AI moves once the wake-up effect has finished.
			if(actionUnit.state != UnitObject.STATE_GET_UP_EFFECT)
			{
				setState(STATE_ENEMY_AI_MOVE_2);
			}
		}
		// アイテム効果
		else if(state == STATE_UNIT_ITEM_EFFECT)
		{
			// The item effect waits in turn on a timer, then a message, then the heal effect. A
			// repair shows its message once, with the result type set to NON, so the next pass
			// ends the action with the back state cleared.
			if(waitTime != null)
			{
				if(waitTime.checkWaitTime() == true)
				{
					waitTime = null;
				}
			}
			else if(messageWindow != null)
			{
				if(messageWindow.checkFinish() == true)
				{
					messageWindow = null;
				}
			}
			else if(itemResultTargetUnit.state != UnitObject.STATE_HEAL_EFFECT)
			{
				if(itemResultType == DefineData.ITEM_RESULT_USE_REPAIR)
				{
					itemResultType = DefineData.ITEM_RESULT_NON;
					messageWindow = MessageWindow.CreateObject(
                        GlobalData.Get().uiPanel.gameObject,
                        "不思議な力により所持している\n武器の耐久度が回復した",
                        MessageWindow.getHeight(2),
                        true);
				}
				else
				{
					clearBackState();
					setState(STATE_UNIT_END);
				}
			}
		}
		// 宝箱開ける
		else if(state == STATE_UNIT_OPEN_CHEST)
		{
			// When the chest animation ends, an empty chest shows a message and returns through
			// the stored back state; otherwise the treasure drop runs.
			if(waitAnimationObject.checkAnimation() == false)
			{
				if(dropItemTreasureId < 0)
				{
					messageWindow = MessageWindow.CreateObject(
                        GlobalData.Get().uiPanel.gameObject,
                        "何も入っていなかった",
                        MessageWindow.getHeight(1),
                        false);
					setState(STATE_WAIT_MESSAGE);
				}
				else
				{
					treasureEnemyDropFlag = false;
					setState(STATE_UNIT_ITEM_DROP);
				}
			}
		}
		// アイテムドロップ前チェック
		else if(state == STATE_UNIT_ITEM_DROP_CHECK)
		{
			// アイテムドロップチェック
			if(0 <= dropItemTreasureId)
			{
				setState(STATE_UNIT_ITEM_DROP);
			}
			else if(dropItemItemType != 0)
			{
				setState(STATE_UNIT_ITEM_DROP);
			}
			// 倉庫送りアイテムチェック
			else if(sendItemList != null && 0 < sendItemList.Count)
			{
				// Items waiting to go to storage are copied into the send window and the list is
				// cleared before the hand-over messages begin.
				uiUnitHandItemWindow.sendItemWindow.initItemList();

				for(int i = 0;i < sendItemList.Count;i++)
				{
					uiUnitHandItemWindow.sendItemWindow.addItem(
                        sendItemList[i].type,
                        sendItemList[i].id,
                        sendItemList[i].number,
                        sendItemList[i].getAddSkillString());
				}
				sendItemList.Clear();

				setState(STATE_UNIT_ITEM_HAND_OVER_MESSAGE);
			}
			else
			{
				setState(getBackState());
			}
		}
		// アイテムドロップ
		else if(state == STATE_UNIT_ITEM_DROP)
		{
			// A get window is destroyed and dropped on finish; without one, the drop waits on the
			// message window.
			if(itemGetWindow != null)
			{
				if(itemGetWindow.checkFinish() == true)
				{
					itemGetWindow.DestroyObj();
					itemGetWindow = null;
					setState(STATE_UNIT_ITEM_DROP_CHECK);
				}
			}
			else if(messageWindow == null || messageWindow.checkFinish() == true)
			{
				messageWindow = null;
				setState(STATE_UNIT_ITEM_DROP_CHECK);
			}
		}
		// 所持アイテムを手渡しでやりとりする為のメッセージ
		else if(state == STATE_UNIT_ITEM_HAND_OVER_MESSAGE)
		{
			// The hand-over flow is two messages, then the hand item window, then the storage
			// message, then the stored back state.
			if(messageWindow == null || messageWindow.checkFinish() == true)
			{
				setState(STATE_UNIT_ITEM_HAND_OVER_MESSAGE_2);
			}
		}
		else if(state == STATE_UNIT_ITEM_HAND_OVER_MESSAGE_2)
		{
			if(messageWindow == null || messageWindow.checkFinish() == true)
			{
				setState(STATE_UNIT_ITEM_HAND_OVER_WINDOW);
			}
		}
		// 所持アイテムを手渡しでやりとりするためのウインドウ
		else if(state == STATE_UNIT_ITEM_HAND_OVER_WINDOW)
		{
			if(uiUnitHandItemWindow.checkFinish() == true)
			{
				setState(STATE_UNIT_ITEM_SEND_STORAGE);
			}
		}
		// 所持アイテムを手渡しでやりとりする為の倉庫入りメッセージ
		else if(state == STATE_UNIT_ITEM_SEND_STORAGE)
		{
			if(messageWindow == null || messageWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		// 扉を開ける
		else if(state == STATE_DOOR_OPEN)
		{
			// After the door animation, play resumes at the stored state.
			if(waitAnimationObject.checkAnimation() == false)
			{
				setState(getBackState());
			}
		}
		// 扉へ行き移動
		else if(state == STATE_DOOR_GO_MOVE)
		{
			// Once the walk to the door ends, the door's state is flipped (closed if open, opened
			// if closed) and its animation is awaited.
			if(mapMoveFlag == false)
			{
				// ドアの開閉
				if(waitAnimationObject.openDoorFlag == true)
				{
					waitAnimationObject.closeDoor(true);
				}
				else
				{
					waitAnimationObject.openDoor(true);
				}
				
				setState(STATE_DOOR_OPEN);
			}
		}
		// 扉から帰り移動
		else if(state == STATE_DOOR_BACK_MOVE)
		{
			if(mapMoveFlag == false)
			{
				setState(getBackState());
			}
		}
		// 対象したキャラのアイコン削除が終わるまで待つ
		else if(state == STATE_UI_ACTIVE_ICON_WAIT)
		{
			if(waitTime.checkWaitTime() == true)
			{
				setState(STATE_UNIT_END);
			}
		}
		// ステージ開始中
		else if(state == STATE_STAGE_START)
		{
            // The map event state starts once the stage start window hides, and unused assets are
            // unloaded at that point.
            if (stageClearWindow.gameObject.activeSelf == false)
            {
                setState(STATE_EVENT_MAP);

				// 強制的にメモリ解放
				Resources.UnloadUnusedAssets();
			}
		}
		// ステージクリア
		else if(state == STATE_STAGE_CLEAR)
		{
			// After the clear timer, both battle windows close before the map event state.
			if(waitTime.checkWaitTime() == true)
			{
				uiActiveBattleWindow.close();
				uiActWindow.close();
				setState(STATE_EVENT_MAP);
			}
		}
		else if(state == STATE_STAGE_CLEAR_REWARD_GET)
		{
			setState(STATE_STAGE_CLEAR_REWARD_CONNECT);
		}
		// 残りターン数表示
		else if(state == STATE_STAGE_CLEAR_TURN)
		{
			if(uiStageClearTurnWindow == null)
			{
				setState(STATE_STAGE_CLEAR_CHECK);
			}
            else if (uiStageClearTurnWindow.checkFinish() == true)
            {
                setState(STATE_STAGE_CLEAR_CHECK);
			}
		}
		// ステージクリア報酬確認
		else if(state == STATE_STAGE_CLEAR_CHECK)
		{
			// AP回復チェック
			if(0 < apRecoveryItemCounter.Value)
			{
				if(GlobalData.Get().selectStageClearFlag == 1)
				{
					// 回復音
					if(GlobalData.Get().soundManager != null)
					{
						GlobalData.Get().soundManager.playSe(SoundManager.SE_HEAL02_03,0.0f,0.0f,1.0f,0.0f,0);
					}

					setBackState(STATE_STAGE_CLEAR_CHECK);
					messageWindow = MessageWindow.CreateObject(
                        GlobalData.Get().uiPanel.gameObject,
                        "APが　" + apRecoveryItemCounter.Value + "回復しました",
                        MessageWindow.getHeight(1),
                        false);
					setState(STATE_WAIT_MESSAGE);
				}

				apRecoveryItemCounter.Value = 0;
			}
			// ステージクリア報酬チェック
			else if(section_reward_flag == true)
			{
				setState(STATE_STAGE_CLEAR_REWARD_LOAD);
			}
			else if(chapter_reward_flag == true)
			{
				setState(STATE_STAGE_CLEAR_REWARD_LOAD);
			}
			// レベルアップチェック
			else if(GlobalData.Get().levelUpFlag == 1)
			{
				// The level-up flag is reset before the message so the rank-up shows once.
				GlobalData.Get().levelUpFlag = 0;
				setState(STATE_USER_RANK_UP);
            }
			// 残りターン数表示
			else if(checkStageEndClearTurnFlag == true)
			{
				// The remaining-turn flag is reset so its window is shown once.
				checkStageEndClearTurnFlag = false;
				setState(STATE_STAGE_CLEAR_TURN);
			}
			else
			{
				endScene();
			}			
		}
		// ステージクリア報酬通信
		else if(state == STATE_STAGE_CLEAR_REWARD_CONNECT)
		{
			// 通信
			if(connectObject.checkFinish() == true)
			{
				// 通信エラー処理
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					// クエストステータス変更かどうか取得
					leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

					if(leavingQuestStatus == 0)
					{
						// 後始末
						loadingObject.gameObject.SetActive(false);
						
						setState(STATE_STAGE_CLEAR_CHECK);
					}
					else
					{
						// クエストステータスNG画面へ
						setState(STATE_QUEST_STATUS_NG);
				    }
				}
				else
				{
					setBackState(STATE_STAGE_CLEAR_REWARD_CONNECT);
					setState(STATE_CONNECT_ERROR);
				}
			}
		}
		// ステージクリア報酬演出ロード
		else if(state == STATE_STAGE_CLEAR_REWARD_LOAD)
		{
			// The reward window opens once searchUnitRouteFlg is true.
			if(searchUnitRouteFlg == true)
			{
				setState(STATE_STAGE_CLEAR_REWARD_WINDOW);
			}
		}
		// ステージクリア報酬演出
		else if(state == STATE_STAGE_CLEAR_REWARD_WINDOW)
		{
			if(uiStageClearRewardWindow.checkFinish() == true)
			{
				setState(STATE_STAGE_CLEAR_CHECK);
			}
		}
		// レベルアップメッセージ
		else if(state == STATE_USER_RANK_UP)
		{
			// The two rank-up messages are awaited in order before returning to the clear hub.
			if(messageWindow.checkFinish() == true)
			{
				setState(STATE_USER_RANK_UP_2);
			}
		}
		// レベルアップメッセージ２
		else if(state == STATE_USER_RANK_UP_2)
		{
			if(messageWindow.checkFinish() == true)
			{
				setState(STATE_STAGE_CLEAR_CHECK);
			}
		}
		// ゲームオーバー
		else if(state == STATE_GAMEOVER)
		{
			// Both game over states call gameOver once the stage clear window has hidden.
			if(stageClearWindow.gameObject.activeSelf == false)
			{
				gameOver();
			}
		}
		// ゲームオーバー処理
		else if(state == STATE_GAMEOVER_2)
		{
			if(stageClearWindow.gameObject.activeSelf == false)
			{
				gameOver();
			}
		}
		// 演出状態
		else if(state == STATE_GAMEOVER_WINDOW)
		{
		}
		else if(state == STATE_EVENT_ADV_LOAD)
		{
			// The adventure begins when the adventure manager reports it has started.
			if(advManager.checkStart() == true)
			{
				setState(STATE_EVENT_ADV_START);
			}
		}
		// アドベンチャー開始中
		else if(state == STATE_EVENT_ADV_START)
		{
			// ウインドウ開いてる最中
			battleWindowOpenHeight = Mathf.Lerp(battleWindowOpenHeight, BATTLE_WINDOW_OPEN_HEIGHT, ADV_WINDOW_OPEN_SPEED * Time.deltaTime * GlobalData.Get().gameSpeed);

			// The window eases open by Lerp toward the full height each frame and snaps once
			// within 1 unit. For example, with a factor of 0.1 and a target of 100, the heights go
			// 10, 19, 27.1. The bar is drawn 4 units taller than the clip.
			if(battleWindowOpenHeight < BATTLE_WINDOW_OPEN_HEIGHT - 1)
			{
				cameraBattle.setClipHeight(battleWindowOpenHeight);
				advManager.setBarHeight(battleWindowOpenHeight + 4);
			}
			else
			{
				battleWindowOpenHeight = BATTLE_WINDOW_OPEN_HEIGHT;
				cameraBattle.setClipHeight(battleWindowOpenHeight);
				advManager.setBarHeight(battleWindowOpenHeight+4);
				setState(STATE_EVENT_ADV);
			}
		}
		// アドベンチャー中
		else if(state == STATE_EVENT_ADV)
		{
			// アドベンチャー終了?
			if(advManager.checkEnd() == true)
			{
				// Skipping the adventure sets mapEventSkipFlag unless sortieOverFlag is set.
				if(advManager.checkSkip() == true)
				{
					if(sortieOverFlag == false)
					{
						mapEventSkipFlag = true;
					}
				}
				
				setState(STATE_EVENT_ADV_END);
			}
		}
		// アドベンチャー終了中
		else if(state == STATE_EVENT_ADV_END)
		{
			// The window eases shut the same way, snapping to 0 once it reaches 1 or below, and
			// then the bar fades out.
			battleWindowOpenHeight = Mathf.Lerp(battleWindowOpenHeight,0.0f, ADV_WINDOW_OPEN_SPEED * Time.deltaTime * GlobalData.Get().gameSpeed);
			if(1.0f < battleWindowOpenHeight)
			{
				cameraBattle.setClipHeight(battleWindowOpenHeight);
				advManager.setBarHeight(battleWindowOpenHeight);
			}
			else
			{
				battleWindowOpenHeight=0.0f;
				cameraBattle.setClipHeight(battleWindowOpenHeight);
				advManager.setBarHeight(battleWindowOpenHeight);

				advManager.setBarFadeOut();

				setState(STATE_EVENT_ADV_END_2);
			}
		}
		// アドベンチャー終了中 2
		else if(state == STATE_EVENT_ADV_END_2)
		{
			// The second closing step waits on the timer current at that moment before running the
			// after-adventure event.
			if(waitTime.checkWaitTime() == true)
			{
				setState(STATE_EVENT_ADV_AFTER_EVENT);
			}
		}
		// アドベンチャー終了後のイベント
		else if(state == STATE_EVENT_ADV_AFTER_EVENT)
		{
			// ウインドウメッセージが終わってから開始
			if(messageWindow == null || messageWindow.checkFinish() == true)
			{
				// The after-adventure event is found by advId. Type 0 makes a unit join, type 1
				// makes a unit leave, type 2 drops an item, and any other type runs eventValue as
				// a trigger chain.
				AdvEventData tmpData = getAdvEventData(advId);
				
				if(tmpData != null)
				{
					// 仲間になる
					if(tmpData.eventType == 0)
					{
						UnitObject tmpUnitObject = getUnitObjectTargetMapUnitId(tmpData.eventValue);
						
						// A unit joins only if getFellow is true; its join and, for non-monsters,
						// each non-empty hand slot are logged before the join message, and it is
						// set to sortie type 1.
						if(tmpUnitObject != null && tmpUnitObject.getFellow() == true)
						{
							// ユーザーログ
							UserLegionData.Get().logAddGetItem(
                                10,
                                6,
                                tmpUnitObject.getParamUnitId(),
                                null);

							// モンスターじゃなければ手持ちもログ登録
							if(tmpUnitObject.checkMonster() == false)
							{
								for(int i = 0;i < UnitData.EQUIP_ITEM_MAX;i++)
								{
									if(tmpUnitObject.getHandItemType(i) != 0)
									{
										// ユーザーログ
										UserLegionData.Get().logAddGetItem(
                                            10,
                                            tmpUnitObject.getHandItemType(i),
											tmpUnitObject.getHandItemId(i),
                                            null);
									}
								}
							}

							GlobalData.Get().soundManager.playJingle (SoundManager.JINGLE_PARTY, true);
							messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
								tmpUnitObject.getParamName() + "が仲間になった",
								MessageWindow.getHeight(1),
								true);

							// ユニットの出撃設定
							tmpUnitObject.getUnitData().setSortieType(1);
						}
					}
					// 仲間が立ち去る
					else if(tmpData.eventType == 1)
					{
						UnitObject tmpUnitObject = getUnitObjectTargetMapUnitId(tmpData.eventValue);
						if(tmpUnitObject != null && tmpUnitObject.checkDead() == false)
						{
							// A departing unit that is still alive retreats; a dead one is left as
							// is.
							tmpUnitObject.setState(UnitObject.STATE_RETREAT);
						}
					}
					// アイテム入手
					else if(tmpData.eventType == 2)
					{
						// The item goes to the acting unit unless there is none or it is an enemy,
						// in which case treasureUnit is null. The drop returns to this state.
						if (actionUnit == null || actionUnit.attribute == UnitObject.ATTRIBUTE_ENEMY)
						{
							treasureUnit = null;
						}
						else
						{
							treasureUnit = actionUnit;
						}

						dropItemTreasureId = tmpData.eventValue;
						treasureEnemyDropFlag = false;

						setBackState(STATE_EVENT_ADV_AFTER_EVENT);
						setState(STATE_UNIT_ITEM_DROP);
					}
					// イベント発生
					else
					{
						triggerEventId = tmpData.eventValue;

						while(0 <= triggerEventId)
						{
							if(exeTriggerEvent(triggerEventId) == true)
							{
								setBackState(STATE_EVENT_ADV_AFTER_EVENT);
								
								if(0 <= triggerEventId)
								{
									setBackState(STATE_TRIGGER_EVENT);
								}
								
								break;
							}
						}
					}
				}
				else if(mapEventWaitState == MAP_EVENT_WAIT_ADV && mapEventWaitAdvId == advId)
				{
					// With no event data, a map event wait on this adventure is resolved by
					// finishing the map event with the stored back state.
					mapEventFinishState = getBackState();
					setState(STATE_EVENT_MAP);
				}
				else
				{
					setState(getBackState());
				}
			}
		}
		// マップ監視中
		else if(state == STATE_EVENT_MAP)
		{
			// The map event state holds while its timer runs and then analyses map events each
			// frame. Afterwards it leaves by priority: one-shot flag (stays), subroutine finish
			// state, map event finish state. Each finish state is read and then reset to -1.
			bool tmpFlag = true;
			if(waitTime != null)
			{
				if(waitTime.checkWaitTime() == true)
				{
					waitTime = null;
				}
				else
				{
					tmpFlag = false;
				}
			}
			
			if(tmpFlag == true)
			{
				mapEventnAnalysis();
				// 1回しか動かない状態の場合は別処理
				if(mapEventOneFlag == true)
				{
					mapEventOneFlag = false;
				}
				else if(0 <= subRoutineFinishState)
				{
					setState(subRoutineFinishState);
					subRoutineFinishState = -1;
				}
				else if(0 <= mapEventFinishState)
				{
					setState(mapEventFinishState);
					mapEventFinishState = -1;
				}
			}
		}
		else if(state == STATE_EVENT_MAP_MOVE_CAMERA)
		{
			// Once the camera stops, play resumes at the stored state.
			if(mapMoveFlag == false)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_EVENT_MAP_WAIT_UNIT_SET_EFFECT)
		{
			// The map event waits until no unit in the list is still playing its set effect.
			bool tmpMoveFlag = true;

			for(int i = 0;i < unitList.Count;i++)
			{
				if(unitList[i].state == UnitObject.STATE_SET_EFFECT)
				{
					tmpMoveFlag = false;
				}
			}

			if(tmpMoveFlag == true)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_EVENT_UNIT_POP_MOVE)
		{
			if(mapMoveFlag == false)
			{
				setState(STATE_EVENT_UNIT_POP_WAIT);
			}
		}
		else if(state == STATE_EVENT_UNIT_POP_WAIT)
		{
			// For reborn pops the stored state is STATE_TURN_START_REBORN, so the reborn scan
			// continues once the popped unit settles.
			if(popUnitObject.state == UnitObject.STATE_WAIT)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_EVENT_UNIT_RESURRECTION_MOVE)
		{
			if(mapMoveFlag == false)
			{
				setState(STATE_EVENT_UNIT_RESURRECTION_WAIT);
			}
		}
		else if(state == STATE_EVENT_UNIT_RESURRECTION_WAIT || 
				state == STATE_EVENT_UNIT_RESURRECTION_WAIT_2)
		{
			// Both resurrection wait states resume once the revived unit is back in STATE_WAIT.
			if(popUnitObject.state == UnitObject.STATE_WAIT)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_STAGE_CLEAR_CONDITION)
		{
			if(uiVictoryCondition.checkFinish() == true)
			{
				// The victory condition window is dropped when it finishes, before resuming.
				uiVictoryCondition = null;
				setState(getBackState());
			}
		}
		else if(state == STATE_EVENT_MAP_WAIT_UNIT_MOVE)
		{
			// When the event-moved unit stops or finishes retreating, its action end is set up and
			// its chip's trigger point 2 is checked. Unlike in unit end, only the map chips are
			// cleared, and no resume state is stored before the chain, so the existing back state
			// stays the resume target.
			if(mapEventTargetUnitObject.state == UnitObject.STATE_WAIT || 
                mapEventTargetUnitObject.state == UnitObject.STATE_RETREAT_END)
			{
				mapEventTargetUnitObject.actionEndInit();

				// マップステップイベント発動判定：ユニット
				if(0 <= mapEventTargetUnitObject.getNowMapChip().mapChipTriggerEventId_2)
				{
					// 特殊な発動条件
					int tmpUnitId = mapEventTargetUnitObject.getNowMapChip().mapChipTriggerEventUnitId_2;
					if(tmpUnitId == mapEventTargetUnitObject.getMapUnitId())
					{
						int tmpTriggerEventId = mapEventTargetUnitObject.getNowMapChip().mapChipTriggerEventId_2;

						for(int i = GlobalData.Get().mapMovePossible_x;i < GlobalData.Get().mapMovePossible_w;i++)
						{
							for(int j = GlobalData.Get().mapMovePossible_y;j < GlobalData.Get().mapMovePossible_h;j++)
							{
								if(tmpTriggerEventId == map[i][j].mapChipTriggerEventId_2)
								{
									map[i][j].mapChipTriggerEventId_2 = -1;
								}
							}
						}

						if(0 <= tmpTriggerEventId)
						{
							triggerEventId = tmpTriggerEventId;
							while(0 <= triggerEventId)
							{
								if(exeTriggerEvent(triggerEventId) == true)
								{
									if(0 <= triggerEventId)
									{
										setBackState(STATE_TRIGGER_EVENT);
									}
									
									return;
								}
							}
						}
					}
				}
				
				setState(getBackState());
			}
		}
		else if(state == STATE_EVENT_MAP_WAIT_UNIT_EFFECT)
		{
		}
		// ユニット退避監視
		else if(state== STATE_EVENT_MAP_WAIT_UNIT_RETREAT)
		{
			// After the retreat timer, icons are refreshed only if the battle window is open.
			if(waitTime.checkWaitTime() == true)
			{
				if(uiActiveBattleWindow.checkOpen() == true)
				{
					uiActiveBattleWindow.setIconState();
				}
				setState(getBackState());
			}
		}
		// フェードインまで待つ
		else if(state == STATE_EVENT_MAP_WAIT_SCREEN_FADE_IN)
		{
			if(fade.checkFinish() == true)
			{
				// After the fade-in, the act window text returns and the fade alpha is reset
				// before the map event state.
				uiActWindow.setActiveText(true);
				fade.resetAlhpa();
				setState(STATE_EVENT_MAP);
			}
		}
		// フェードアウトまで待つ
		else if(state == STATE_EVENT_MAP_WAIT_SCREEN_FADE_OUT)
		{
			if(fade.checkFinish() == true)
			{
				fade.resetAlhpa();
				setState(STATE_EVENT_MAP);
			}
		}
		// メッセージ終了待ち
		else if(state == STATE_EVENT_MAP_WAIT_TUTORIAL_MESSAGE)
		{
			if(messageWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		// 戦闘ロード
		else if(state == STATE_EVENT_BATTLE_LOADING)
		{
			// 戦闘のロード終わったら戦闘ウインドウへ
			if(battleManager.checkLoadingEnd() == true)
			{
				// Event battles skip the battle-skip setting check and wait only for loading.
				setState(STATE_BATTLE_START_WINDOW);
			}
		}
		else if(state == STATE_EVENT_PERSUASION_WINDOW)
		{
		}
		else if(state == STATE_EVENT_PERSUASION_START)
		{
			// 中断から戻ってきた場合
			if(interruptFlag == 1)
			{
				interruptFlag = 2;
			}
			else
			{
				// 説得成功判定
				persuasionSuccessFlag=uiPersuasionWindow.checkPersuasionSuccess();
				
				// 中断データ保存
				saveInterruptData(INTERRUPT_TYPE_PERSUASION,false);
			}

			interruptSaveFlag = true;
			
			// アドベンチャーの演出で説得会話を行う場合
			if(persuasionData.persuasionEventType == 0)
			{
				// With event type 0, the conversation is built as adventure data from the target
				// chip's battle background, and advId is set to -1.
				persuasionAdvData = new List<List<int>>();
				persuasionAdvString = new List<string>();
				
				uiPersuasionWindow.createPersuasionAdvData(ref persuasionAdvData,ref persuasionAdvString,persuasionUnit.getNowMapChip().getBattleBgId(),persuasionSuccessFlag);
				advId = -1;
			}
			else if(persuasionSuccessFlag == true)
			{
				// A success plays the first success adventure on the first attempt, or when no
				// second one exists; later successes play the second.
				if(persuasionData.persuasionCounter == 0 || persuasionData.persuasinEventSuccessAdvId_2 < 0)
				{
					advId = persuasionData.persuasinEventSuccessAdvId;
				}
				else
				{
					advId = persuasionData.persuasinEventSuccessAdvId_2;
				}
			}
			else
			{
				// A failure picks by attempt count: 0 plays fail 1, counts below max - 1 play fail
				// 2, and the rest play fail 3. For example, with max 3 the counts 0, 1, 2 play 1,
				// 2, 3. A missing pick falls back to the first non-negative id.
				if(persuasionData.persuasionCounter == 0)
				{
					advId = persuasionData.persuasinEventFailAdvId;
				}
				else if(persuasionData.persuasionCounter < persuasionData.persuasionCounterMax - 1)
				{
					advId = persuasionData.persuasinEventFailAdvId_2;
				}
				else
				{
					advId = persuasionData.persuasinEventFailAdvId_3;
				}

				// エラーチェック
				if(advId < 0)
				{
					if(0 <= persuasionData.persuasinEventFailAdvId)
					{
						advId = persuasionData.persuasinEventFailAdvId;
					}
					else if(0 <= persuasionData.persuasinEventFailAdvId_2)
					{
						advId = persuasionData.persuasinEventFailAdvId_2;
					}
					else if(0 <= persuasionData.persuasinEventFailAdvId_3)
					{
						advId = persuasionData.persuasinEventFailAdvId_3;
					}
				}
			}

			// 説得回数加算
			persuasionData.persuasionCounter++;

			// Unit end is stored first, then the success or failure follow-up, before the
			// adventure loads.
			setBackState(STATE_UNIT_END);
			
			if(persuasionSuccessFlag == true)
			{
				setBackState(STATE_EVENT_PERSUASION_SUCCESS);
			}
			else
			{
				setBackState(STATE_EVENT_PERSUASION_FAIL_1);
			}

			setState(STATE_EVENT_ADV_LOAD);
		}
		else if(state == STATE_EVENT_PERSUASION_SUCCESS)
		{
			if(messageWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_EVENT_PERSUASION_FAIL_1)
		{
			// 説得失敗後の動作
			int tmpAfterType = 0;

			// A failure with no adventure or with failAfter 1 leads to a fight if the target can
			// use a weapon at the current distance, after switching weapons if needed; otherwise
			// the fail 3 message returns to the stored state.
			if(advId < 0)
			{
				tmpAfterType = 1;
			}
			else if(persuasionData.failAfter == 1)
			{
				tmpAfterType = 2;
			}

			if(tmpAfterType != 0)
			{
				// 説得後戦闘に移る場合は攻撃武器を調整
				int tmpDistance = MapUtil.getMapChipDistance(actionUnit,persuasionUnit);
				if(persuasionUnit.checkEquipWeaponRange(tmpDistance) == false)
				{
					persuasionUnit.nextWeapon(tmpDistance,false);
				}

				if (persuasionUnit.checkEquipWeaponRange(tmpDistance) == true)
				{
					if (tmpAfterType == 1)
					{
						setState(STATE_EVENT_PERSUASION_FAIL_2);
					}
					else
					{
						setState(STATE_EVENT_PERSUASION_FAIL_4);
					}
					return;
				}
			}

			// 戻る場合はそのまま
			setState(STATE_EVENT_PERSUASION_FAIL_3);
		}
		else if(state == STATE_EVENT_PERSUASION_FAIL_2 || 
				state == STATE_EVENT_PERSUASION_FAIL_4)
		{
			if(messageWindow.checkFinish() == true)
			{
				// After the failure message, the persuaded unit becomes the attack target and is
				// the only side flagged to attack, and the battle loads directly.
				attackTargetUnit = persuasionUnit;
				actionUnit.attackFlag = false;
				attackTargetUnit.attackFlag = true;
				battleHealFlag=false;
				// 戦闘ロードへ
				setState(STATE_BATTLE_LOADING);
			}
		}
		else if(state == STATE_EVENT_PERSUASION_FAIL_3)
		{
			if(messageWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_EVENT_PERSUASION_LEAVE)
		{
			if(waitTime.checkWaitTime() == true)
			{
				// The leave message is shown, persuasionUnit is dropped, and the message wait
				// resumes at unit end, which was stored when the leave began.
				messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
                                                            persuasionUnit.getParamName() + "は\n立ち去った",
                                                            MessageWindow.getHeight(2),
                                                            true);
				persuasionUnit = null;
				setState(STATE_WAIT_MESSAGE);
			}
		}
		// 説得対象選択は情報ウインドウ側で処理
		else if(state == STATE_EVENT_PERSUASION_SELECT_TARGET)
		{
		}
		else if(state == STATE_EVENT_DIALOG_STAGE_CONTINUE_1)
		{
		}
		else if(state == STATE_CONTIUNE_DIALOG_1)
		{
			// Button 0 continues via the server, button 1 opens the game over window, and any
			// other button opens the gem shop with the defeat state stored, so the continue choice
			// is made again after buying.
			if(selectPayJemWindow.checkFinish() == true)
			{
				if(selectPayJemWindow.getSelectButton() == 0)
				{
					setState(STATE_CONNECT_CONTINUE);
				}
				else if(selectPayJemWindow.getSelectButton() == 1)
				{
					setState(STATE_GAMEOVER_WINDOW);
				}
				else
				{
					setBackState(STATE_BATTLE_KEGA);
					setState(STATE_JEM_BUY);
				}
			}
		}
		else if(state == STATE_CONTIUNE_DIALOG_2)
		{
			if(selectWindow.checkFinish() == true)
			{
				// Button 0 opens the gem shop with the defeat state stored to come back to; any
				// other button ends in the game over window.
				if(selectWindow.getSelectButton() == 0)
				{
					setBackState(STATE_BATTLE_KEGA);
					setState(STATE_JEM_BUY);
				}
				else
				{
					setState(STATE_GAMEOVER_WINDOW);
				}
			}
		}
		else if(state == STATE_WAIT_MESSAGE)
		{
			// This is the shared message wait: it resumes at the stored state once the window
			// closes, or at once when there is no window.
			if(messageWindow == null || messageWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		// 継続チェック
		else if(state == STATE_CONTIUNE_EFFECT)
		{
			// After the resurrection effect, the battle BGM stops and the field BGM resumes before
			// returning.
			if(deadUnit.checkResurrection() == true)
			{
				if(GlobalData.Get().soundManager != null)
				{
					soundManager.stopBgm ();
					soundManager.resumeBgmField (0.5f);
				}
				setState(getBackState());
			}
		}
		// ゲームオーバーと継続するか
		else if(state == STATE_GAMEOVER_CONTINUE_DIALOG)
		{
			// Button 0 continues with the dead unit removed; any other button opens the game over
			// window.
			if(selectWindow.checkFinish() == true)
			{
				if(selectWindow.getSelectButton() == 0)
				{
					setState(STATE_UNIT_DEAD_CONTINUE);
				}
				else
				{
					setState(STATE_GAMEOVER_WINDOW);
				}
			}
		}
		// ゲームオーバーチェック
		else if(state == STATE_GAMEOVER_GIVEUP_DIALOG)
		{
			if(selectWindow.checkFinish() == true)
			{
				// Button 0 confirms giving up and starts the game over; any other button returns
				// to the game over window.
				if(selectWindow.getSelectButton() == 0)
				{
					setState(STATE_GAMEOVER);
				}
				else
				{
					setState(STATE_GAMEOVER_WINDOW);
				}
			}
		}
		// ステージクリア通信
		else if(state == STATE_CONNECT_STAGE_CLEAR)
		{
			// 通信
			if(connectObject.checkFinish() == true)
			{
				// 通信エラー処理
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					// クエストステータス変更かどうか取得
					leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

					if(leavingQuestStatus == 0)
					{
						// A successful clear connection goes straight to the reward step.
						setState(STATE_STAGE_CLEAR_REWARD_GET);
					}
					else
					{
						// クエストステータスNG画面へ
						setState(STATE_QUEST_STATUS_NG);
					}
				}
				else
				{
					setBackState(STATE_CONNECT_STAGE_CLEAR);
					setState(STATE_CONNECT_ERROR);
				}
			}
		}
		// ステージクリア通信
		else if(state == STATE_CONNECT_STAGE_CLEAR_2)
		{
			// 通信
			if(connectObject.checkFinish() == true)
			{
				// 後始末
				loadingObject.gameObject.SetActive(false);
				// 終了
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					// クエストステータス変更かどうか取得
					leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

					if(leavingQuestStatus == 0)
					{
						setState(STATE_EVENT_MAP);
					}
					else
					{
						// クエストステータスNG画面へ
						setState(STATE_QUEST_STATUS_NG);
				    }
				}
				else
				{
					setBackState(STATE_CONNECT_STAGE_CLEAR_2);
					setState(STATE_CONNECT_ERROR);
				}
			}
		}
		// ステージクリア通信
		else if(state == STATE_CONNECT_STAGE_CLEAR_3)
		{
			// 通信
			if(connectObject.checkFinish() == true)
			{
				// 後始末
				loadingObject.gameObject.SetActive(false);
				// 終了
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					// クエストステータス変更かどうか取得
					leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

					if(leavingQuestStatus == 0)
					{
						// Success here finishes the stage with the stored clear state.
						stageFinish(stageClearState);
					}
					else
					{
						// クエストステータスNG画面へ
						setState(STATE_QUEST_STATUS_NG);
				    }
				}
				else
				{
					setBackState(STATE_CONNECT_STAGE_CLEAR_3);
					setState(STATE_CONNECT_ERROR);
				}
			}
		}
		// コンティニュー通信
		else if(state == STATE_CONNECT_CONTINUE)
		{
			// 通信
			if(connectObject.checkFinish() == true)
			{
				// 後始末
				if(loadingObject != null)
				{
					loadingObject.gameObject.SetActive(false);
				}

				// 終了
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					// クエストステータス変更かどうか取得
					leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

					if(leavingQuestStatus == 0)
					{
						// 回復音
						if(GlobalData.Get().soundManager != null)
						{
							GlobalData.Get().soundManager.playSe(SoundManager.SE_HEAL02_03,0.0f,0.0f,1.0f,0.0f,0);
						}

						// A paid continue plays the heal sound, counts one coin use and logs the
						// spent item for the dead unit before the resurrection effect.
						usedCoinCounter += 1;

						UserLegionData.Get().logAddDeleteItem(1,
															4,
															1,
															true,
															deadUnit);

						setState(STATE_CONTIUNE_EFFECT);
					}
					else
					{
						// クエストステータスNG画面へ
						setState(STATE_QUEST_STATUS_NG);
				    }
				}
				else
				{
					setBackState(STATE_CONNECT_CONTINUE);
					setState(STATE_CONNECT_ERROR);
				}
			}
		}
		// 説得ゴールド使用の通信
		else if(state == STATE_CONNECT_PERSUATION_GOLD_USE)
		{
			// 通信
			if(connectObject.checkFinish() == true)
			{
				// 通信終了
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					// クエストステータス変更かどうか取得
					leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

					if(leavingQuestStatus == 0)
					{
						setState(STATE_EVENT_PERSUASION_START);
					}
					else
					{
						// クエストステータスNG画面へ
						setState(STATE_QUEST_STATUS_NG);
					}
				}
				else
				{
					// A failed gold payment for persuasion stores the persuasion window, so the
					// error dialog's retry returns there instead of reconnecting.
					setBackState(STATE_EVENT_PERSUASION_WINDOW);
					setState(STATE_CONNECT_ERROR);
				}
			}
		}
		// AP支払いの通信
		else if(state == STATE_CONNECT_ACT_PAY)
		{
			// The forced interrupt-save flag is set on every frame spent in this state. With
			// background payment, play resumes at once and the trailing monitor handles the
			// result.
			saveInterruptDataForcingFlag = true;

			// バックグラウンドで通信する場合
			if(payActBackgroundFlag == true)
			{
				setState(getBackState());
			}
			else if(connectObject.checkFinish() == true)
			{
				// Result state 1 with quest status 0 resets the payment counters, and state 12
				// goes to the AP shortage flow. Other result states retry through the error
				// dialog, while a connection failure resumes play without a retry.
				if(connectObject.getConnectResult() == 0)
				{
					// 成功
					if(connectObject.getResultState() == 1)
					{
						// クエストステータス変更かどうか取得
						leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

						if(leavingQuestStatus == 0)
						{
							payActConnectCounter = 0;
							payActPost = 0;
							setState(getBackState());
						}
						else
						{
							// クエストステータスNG画面へ
							setState(STATE_QUEST_STATUS_NG);
						}
					}
					// AP不足
					else if(connectObject.getResultState() == 12)
					{
						setState(STATE_ACT_NOT_ENOUGH);
					}
					else
					{
						setBackState(STATE_CONNECT_ACT_PAY);
						setState(STATE_CONNECT_ERROR);
					}
                }
                else
                {
                    setState(getBackState());
                }
			}
		}
		// AP回復の通信
		else if(state == STATE_CONNECT_ACT_RECOVERY)
		{
			// Any failed AP recovery connection sends the player back to the AP shortage flow.
			if(connectObject.checkFinish() == true)
			{
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					// クエストステータス変更かどうか取得
					leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

					if(leavingQuestStatus == 0)
					{
						// 回復音
						if(GlobalData.Get().soundManager != null)
						{
							GlobalData.Get().soundManager.playSe(SoundManager.SE_HEAL02_03,0.0f,0.0f,1.0f,0.0f,0);
						}
						
						usedCoinCounter += 1;
						setState(getBackState());
					}
					else
					{
						// クエストステータスNG画面へ
						setState(STATE_QUEST_STATUS_NG);
				    }
				}
				else
				{
					setState(STATE_ACT_NOT_ENOUGH);
				}
			}
		}
		// AP支払いのシーン終了通信
		else if(state == STATE_CONNECT_ACT_PAY_SCENE_END)
		{
			// 通信
			if(connectObject.checkFinish() == true)
			{
				// Every failure of the scene-end payment goes to the retry dialog, so the scene
				// cannot end until it succeeds.
				if(connectObject.getConnectResult() == 0)
				{
					// 通信成功
					if(connectObject.getResultState() == 1)
					{
						// クエストステータス変更かどうか取得
						leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

						if(leavingQuestStatus == 0)
						{
							payActConnectCounter = 0;
							endScene();
						}
						else
						{
							// クエストステータスNG画面へ
							setState(STATE_QUEST_STATUS_NG);
				    	}
					}
					// ユーザーエラー
					else
					{
						// リトライのダイアログ
						setBackState(STATE_CONNECT_ACT_PAY_SCENE_END);
						setState(STATE_CONNECT_ERROR);
					}
                }
                else
                {
					// リトライのダイアログ
                    setBackState(STATE_CONNECT_ACT_PAY_SCENE_END);
                    setState(STATE_CONNECT_ERROR);
				}
			}
		}
		// APが足りない
		else if(state == STATE_ACT_NOT_ENOUGH)
		{
			// With ad movie flag 1 or 3, a selection offers interrupt (0), gold payment (1) or an
			// ad movie (any other button). Without it, the gold check runs at once. Gold below
			// apRecoveryGold leads to the purchase dialog.
			if(DefineData.FLAG_USE_AD_MOVIE == 1 || DefineData.FLAG_USE_AD_MOVIE == 3)
			{
				if(apRecoverySelectWindow.checkFinish() == true)
				{
					if(apRecoverySelectWindow.getSelectButton() == 0)
					{
						setState(STATE_DIALOG_INTERRUPT);
					}
					else if(apRecoverySelectWindow.getSelectButton() == 1)
					{
						// 支払
						if(UserLegionData.Get().getChargeMoneyHand() < GlobalData.Get().apRecoveryGold)
						{
							setState(STATE_ACT_NOT_ENOUGH_DIALOG_2);
						}
						else
						{
							setState(STATE_ACT_NOT_ENOUGH_DIALOG_1);
						}
					}
					else
					{
						setState(STATE_AD_MOVIE_WINDOW);
					}
				}
			}
			else
			{
				if(UserLegionData.Get().getChargeMoneyHand() < GlobalData.Get().apRecoveryGold)
				{
					setState(STATE_ACT_NOT_ENOUGH_DIALOG_2);
				}
				else
				{
					setState(STATE_ACT_NOT_ENOUGH_DIALOG_1);
				}
			}
		}
		// ＡＰ回復確認ダイアログ
		else if(state == STATE_ACT_NOT_ENOUGH_DIALOG_1)
		{
			if(selectWindow.checkFinish() == true)
			{
				// On OK, ad movie modes connect at once, while other modes ask for a second
				// confirmation first; cancel leads to the interrupt dialog.
				if(selectWindow.getSelectButton() == 0)
				{
					if(DefineData.FLAG_USE_AD_MOVIE == 1 || DefineData.FLAG_USE_AD_MOVIE == 3)
					{
						setState(STATE_CONNECT_ACT_RECOVERY);
					}
					else
					{
						setState(STATE_ACT_NOT_ENOUGH_USE_GOLD_DIALOG);
					}
				}
				else
				{
					setState(STATE_DIALOG_INTERRUPT);
				}
			}
		}
		// 所持金不足ダイアログ
		else if(state == STATE_ACT_NOT_ENOUGH_DIALOG_2)
		{
			if(selectWindow.checkFinish() == true)
			{
				// Buying gems stores the AP shortage state so the gold check runs again after the
				// purchase.
				if(selectWindow.getSelectButton() == 0)
				{
					setBackState(STATE_ACT_NOT_ENOUGH);
					setState(STATE_JEM_BUY);
				}
				else
				{
					setState(STATE_DIALOG_INTERRUPT);
				}
			}
		}
		// 使用確認ダイアログ
		else if(state == STATE_ACT_NOT_ENOUGH_USE_GOLD_DIALOG)
		{
			// Cancelling the gold confirmation goes back to the first AP dialog, not to the
			// interrupt dialog.
			if(selectWindow.checkFinish() == true)
			{
				if(selectWindow.getSelectButton() == 0)
				{
					setState(STATE_CONNECT_ACT_RECOVERY);
				}
				else
				{
					setState(STATE_ACT_NOT_ENOUGH_DIALOG_1);
				}
			}
		}
		// 広告動画
        else if(state == STATE_AD_MOVIE_WINDOW)
        {
            // After the ad movie, play resumes at the stored state.
            if (myAdMovieManager.checkFinish() == true)
            {
				setState(getBackState());
			}
        }
		// 中断ダイアログ
		else if(state == STATE_DIALOG_INTERRUPT)
		{
			// Button 0 interrupts through onButtonOptionInterrupt; any other button returns to the
			// stored state.
			if(selectWindow.checkFinish() == true)
			{
				if(selectWindow.getSelectButton() == 0)
				{
					onButtonOptionInterrupt();
				}
				else
				{
					setState(getBackState());
				}
			}
		}
		// 中断メッセージ
		else if(state == STATE_MESSAGE_INTERRUPT)
		{
			// Closing the interrupt message always calls the interrupt handler.
			if(messageWindow.checkFinish() == true)
			{
				onButtonOptionInterrupt();
			}
		}
		// ジェム購入中
		else if(state == STATE_JEM_BUY)
		{
			// After the gem shop, play resumes at the stored state after a 0.3 second wait.
			if(jemBuyListWindow.isFinished())
			{
				setWaitTimeState(getBackState(), 0.3f);
			}

		}
		else if(state == STATE_RESUME_CONNECT_START)
		{
			// A failed resume connection opens the retry dialog instead of the shared error
			// dialog.
			if(connectObject.checkFinish() == true)
			{
				// 通信エラー処理
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					// クエストステータス変更かどうか取得
					leavingQuestStatus = UserLegionData.Get().checkQuestStatus();

					if(leavingQuestStatus == 0)
					{
						setState(getBackState());
					}
					else
					{
						// クエストステータスNG画面へ
						setState(STATE_QUEST_STATUS_NG);
				    }
				}
				else
				{
					setState(STATE_RESUME_CONNECT_RETRY);
				}
			}
		}
		else if(state == STATE_RESUME_CONNECT_RETRY)
		{
			// Once chosen, button 0 retries; any other button returns to the title scene.
			if(selectWindow.checkFinish() == true)
			{
				if(selectWindow.getSelectButton() == 0)
				{
					setState(STATE_RESUME_CONNECT_START);
				}
				else
				{
					soundManager.stopBgmField ();
					uiActWindow.close ();
					uiActiveBattleWindow.close ();
					
					nextSceneName="SceneTitle";
					setWaitTimeState(STATE_WAIT_SCENE_OUT,0.4f);
				}
			}
		}
		// 画面揺れ
		else if(state == STATE_MAP_SHAKE)
		{
			// The angle moves at kakudo_second degrees per second. The amplitude falls linearly
			// from screenShakeHeight to 0 over screenShakeeTimeEnd; for example, height 20, end
			// 1.0 and 0.25 seconds gone give 15, so 90 degrees puts the panel 15 above cameraYNow.
			// Once the end angle is reached it is clamped, but this frame's offset still applies.
			GlobalData.Get().kakudo_now += (GlobalData.Get().kakudo_second * Time.deltaTime);
			GlobalData.Get().screenShakeeTimeNow += Time.deltaTime;

			if(GlobalData.Get().kakudo_end <= GlobalData.Get().kakudo_now)
			{
				GlobalData.Get().kakudo_now = GlobalData.Get().kakudo_end;
				setState(getBackState());
			}

			// 揺れの位置調査
			float tmpShakeHeight = GlobalData.Get().screenShakeHeight * (GlobalData.Get().screenShakeeTimeEnd - GlobalData.Get().screenShakeeTimeNow) / GlobalData.Get().screenShakeeTimeEnd;
			float tmpShakeY = Mathf.Sin(GlobalData.Get().kakudo_now *Mathf.Deg2Rad) * tmpShakeHeight;

			Util.set_y(panelMap, cameraYNow + tmpShakeY);
		}
		// 修理地点
		else if(state == STATE_UNIT_MAP_REPAIR_CAMERA_MOVE)
		{
			// When the camera reaches the unit, repairFlag is set so this point works once for
			// this unit, and a repair of value 100 runs.
			if(mapMoveFlag == false)
			{
				actionUnit.repairFlag = true;

				itemResultTargetUnit = actionUnit;
				itemResultType = DefineData.ITEM_RESULT_USE_REPAIR;
				itemResultValue = 100;
				setState(STATE_UNIT_ITEM_EFFECT);
			}
		}
		// ワープ座標に画面スクロール
		else if(state == STATE_UNIT_MAP_WARP_CAMERA_MOVE)
		{
			if(mapMoveFlag == false)
			{
				setState(STATE_UNIT_MAP_WARP_START);
			}
		}
		// ワープ状態開始
		else if(state == STATE_UNIT_MAP_WARP_START)
		{
			// The destination is the warp's other end, or a nearby free chip for the unit's move
			// type. The unit is taken off its chip and placed there, and the camera moves over 0.3
			// / gameSpeed seconds. The warp end state is stored after setState, which still works
			// since getBackState is only read when the camera stops.
			if(actionUnit.checkWait() == true)
			{
				MapChipObject tmpMapChipObject = null;

				int warpMapX = 0;
				int warpMapY = 0;

				if(mapWarpType == 0)
				{
					warpMapX = mapWarpAreaList[mapWarpIndex].b_posX;
					warpMapY = mapWarpAreaList[mapWarpIndex].b_posY;
				}
				else
				{
					warpMapX = mapWarpAreaList[mapWarpIndex].a_posX;
					warpMapY = mapWarpAreaList[mapWarpIndex].a_posY;
				}

				// マップ上の移動先を探索
				tmpMapChipObject = serchSpaceMapChip(warpMapX,warpMapY,actionUnit.getParamMoveType());

				// ワープさせる
				actionUnit.deleteUnitObject();
				actionUnit.setXY(tmpMapChipObject.x,tmpMapChipObject.y);
				actionUnit.setNowMapChip(tmpMapChipObject);
				actionUnit.setUnitObject(true);
				setMapMove(tmpMapChipObject.posX,tmpMapChipObject.posY,0.3f / GlobalData.Get().gameSpeed,0.0f);
				setState(STATE_EVENT_MAP_MOVE_CAMERA);
				
				setBackState(STATE_UNIT_MAP_WARP_END);
			}
		}
		// ワープ状態終了
		else if(state == STATE_UNIT_MAP_WARP_END)
		{
			if(actionUnit.checkWait() == true)
			{
				// A warp counter entry with this warp's id loses one per use, and at 0 or below it
				// runs its trigger chain and is removed; for example, counter 2 fires on the
				// second warp. tmpNextFlag keeps play from resuming while a started event is in
				// progress.
				bool tmpNextFlag = false;
				
				// ワープの回数管理対象
				for(int i = 0;i < mapWarpCounterTriggerDataList.Count;i++)
				{
					if(mapWarpCounterTriggerDataList[i].id == mapWarpAreaList[mapWarpIndex].id)
					{
						mapWarpCounterTriggerDataList[i].counter--;
						if(mapWarpCounterTriggerDataList[i].counter <= 0)
						{
							triggerEventId = mapWarpCounterTriggerDataList[i].triggerId;
							mapWarpCounterTriggerDataList.Remove(mapWarpCounterTriggerDataList[i]);

							// 処理実行
							while(0 <= triggerEventId)
							{
								if(exeTriggerEvent(triggerEventId) == true)
								{
									tmpNextFlag = true;
									
									if(0 <= triggerEventId)
									{
										setBackState(STATE_TRIGGER_EVENT);
									}
									
									break;
								}
							}
							
							break;
						}
					}
				}

				if(tmpNextFlag == false)
				{
					setState(getBackState());
				}
			}
		}
		// 死亡ユニットの継続処理
		else if(state == STATE_UNIT_DEAD_CONTINUE)
		{
			// The dead unit is removed from play: the field BGM resumes, the unit enters its final
			// retreat state, and it is added to deadUnitList (created on first use) with
			// deadAfterFlag set.
			soundManager.stopBgm ();
			soundManager.resumeBgmField (0.5f);
			deadUnit.setState(UnitObject.STATE_RETREAT_END_2);
			
			if(deadUnitList == null)
			{
				deadUnitList=new List<UnitObject>();
			}
			deadUnitList.Add(deadUnit);
			deadUnit.deadAfterFlag=true;
			setState(STATE_UI_ACTIVE_ICON_WAIT);
		}
		// トラップ発動
		else if(state == STATE_UNIT_TRAP_ON)
		{
			// After the trap timer, an actor at 0 HP is handled like a battle death, but every
			// matching death trigger counts whatever its state field. treasureUnit is null, so no
			// loot can drop.
			if(waitTime == null || waitTime.checkWaitTime() == true)
			{
				// ユニット死亡イベント処理部分
				if(actionUnit != null && actionUnit.hpNow == 0 )
				{
					if(actionUnit.fellowFlag == true)
					{
						actionUnit.getUnitData().addLogLose();
					}

					deadUnit = actionUnit;

					// 死亡イベントチェック
					if(deadTriggerEventList != null)
					{
						for(int i = 0;i < deadTriggerEventList.Count;i++)
						{
							if(deadTriggerEventList[i].unitId == deadUnit.getMapUnitId())
							{
								unitDeadTriggerEventId = deadTriggerEventList[i].eventId;
								deadTriggerEventList.RemoveAt(i);
								break;
							}
						}
					}

					treasureUnit = null;
					
					// アドベンチャー
					if(0 <= deadUnit.deadAdvId)
					{
						setBackState(STATE_UNIT_DEAD);
						advId = deadUnit.deadAdvId;
						deadUnit.deadAdvId = -1;
						setState(STATE_EVENT_ADV_LOAD);
					}
					else if(actionUnit.growFlag == true)
					{
						deadMessageUnit = actionUnit;
                        setState(STATE_UNIT_DEAD);
					}
					else
					{
						setState(STATE_UNIT_DEAD);
					}
				}
				else
				{
					// A trap that does not kill resumes at the stored state, which unit end set
					// before entering.
					setState(getBackState());
				}
			}
		}
		// 戦闘スキップ演出
		else if(state == STATE_DRAW_BATTLE_SKIP)
		{
			// After the skip animation, the battle end state runs the same result handling as a
			// full battle.
			if(battleAnimeSkipEffect.checkFinish() == true)
			{
				setState(STATE_BATTLE_END);
			}
		}
		// ターン終了確認ダイアログ
		else if(state == STATE_DIALOG_TURN_END)
		{
			// OK sets turnEndSelectFlag, which makes later manual units end without input, and
			// ends this unit now; cancel goes back to input after 0.6 seconds.
			if(selectWindow.checkClose() == true)
			{
				if(selectWindow.getSelectButton() == 0)
				{
					turnEndSelectFlag = true;
					actionUnit.setState(UnitObject.STATE_WAIT);
					setState(STATE_UNIT_END);
				}
				else
				{
					setWaitTimeState(STATE_INPUT_UNIT,0.6f);
				}
			}
		}
		// ターン終了待ち
		else if(state == STATE_WAIT_TURN_END)
		{
			// Used while turnEndSelectFlag is set: each manual unit is put in STATE_WAIT and ends
			// its action at once.
			actionUnit.setState(UnitObject.STATE_WAIT);
			setState(STATE_UNIT_END);
		}
		// デモ開始
		else if(state == STATE_DEMO_START)
		{
			// The demo start resumes at once; the demo end adds a 0.5 second wait first.
			if(demoManager.CheckFinish() == true)
			{
				setState(getBackState());
			}
		}
		// デモ終了
		else if(state == STATE_DEMO_END)
		{
			if(demoManager.CheckFinish() == true)
			{
				setWaitTimeState(getBackState(),0.5f);
			}
		}
		// メッセージのみのアドベンチャー
		else if(state == STATE_ADV_START_MESSAGE_ONLY)
		{
			// Message-only adventures return to the stored state once the adventure manager
			// reports the end.
			if(advManager.checkEnd() == true)
			{
				setState(getBackState());
			}
		}
		// トリガーイベント実行
		else if(state == STATE_TRIGGER_EVENT)
		{
			// This runs the trigger chain from the current id until exeTriggerEvent returns true
			// or the id goes negative. If the chain still has an id after an event starts, this
			// state is stored again so the chain continues; when the chain is used up it returns
			// to the stored state.
			while(0 <= triggerEventId)
			{
				if(exeTriggerEvent(triggerEventId) == true)
				{
					if(0 <= triggerEventId)
					{
						setBackState(STATE_TRIGGER_EVENT);
					}
					return;
				}
			}

			setState(getBackState());
		}
		else if(state == STATE_BACK_STATE)
		{
			// This state lasts one frame and then takes the stored state.
			setState(getBackState());
		}
		else if(state == STATE_WAIT_LOAD_CONTINUE)
		{
		}
		// 味方マップユニット読込待ち
		else if(state == STATE_WAIT_LOAD_ALLY_MAP_UNIT)
		{
			// Once the bundles load, each fellow unit's sprite is reset, the UI fades over 0.3
			// seconds, and the battle unit wait follows; since the flag is already set, that wait
			// passes on its next frame.
			if(assetbundleLoadFlg == true)
			{
				for(int i = 0;i < unitList.Count;i++)
				{
					if(unitList[i].fellowFlag == true)
					{
						unitList[i].resetCharaSprite();
					}
				}

				uiFade.fadeOut(0.3f,1.0f,0.0f);
				setState(STATE_WAIT_LOAD_ALLY_BATTLE_UNIT);
			}
		}
		// 味方バトルユニット読込待ち
		else if(state == STATE_WAIT_LOAD_ALLY_BATTLE_UNIT)
		{
			if(assetbundleLoadFlg == true)
			{
				// Normal mode resumes at the stored state, and versus mode goes to the first
				// versus wait.
				if(gameModeType == 0)
				{
					setState(getBackState());
				}
				else
				{
					setState(STATE_VS_PLAYER_WAIT_1);
				}
			}
			// 読込が長い場合はロード表示
			else if(textLoading == null && waitTime.checkWaitTime() == true)
			{
				textLoading = Loading.CreateObject(GlobalData.Get().uiPanel.gameObject);
			}
		}
		// シーン移行
		else if(state == STATE_WAIT_SCENE_OUT)
		{
			// After the timer, field and battle BGM fade out. A null scene name quits the
			// application; otherwise game speed goes back to 1.0, the field flag and banner are
			// cleared, and the scene loads.
			if(waitTime.checkWaitTime() == true)
			{
				if(GlobalData.Get().soundManager != null)
				{
					GlobalData.Get().soundManager.stopDownBgmField (0.5f);
					GlobalData.Get().soundManager.stopDownBgm (0.5f);
					GlobalData.Get().soundManager.clearTitleBgm();
				}
				
				if (nextSceneName != null)
				{
					GlobalData.Get().gameSpeed = 1.0f;
					GlobalData.Get().fieldFlag = false;
					BannerAreaObject.Get().setDrawBanner (false);
					SceneTransition_2.LoadLevel(nextSceneName);
				}
				else
				{
					Application.Quit();
				}
			}
		}
		else if(state == STATE_VS_PLAYER_WAIT_1)
		{
		}
		else if(state == STATE_VS_PLAYER_WAIT_2)
		{
			// A failed versus connection stores this state so the error dialog's retry reconnects.
			if(connectObject.checkFinish() == true)
			{
				// 通信エラー処理
				if(connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
				{
					setState(STATE_VS_WAIT_LOAD_BATTLE_UNIT);
				}
				else
				{
					setBackState(STATE_VS_PLAYER_WAIT_2);
					setState(STATE_CONNECT_ERROR);
				}
			}
		}

		// 引き分けチェック
		else if(state == STATE_VS_PLAYER_DRAW)
		{
			if(messageWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_VS_SORTIE_WAIT)
		{
			// The versus sortie wait passes to the battle unit load on the next frame.
			setState(STATE_VS_WAIT_LOAD_BATTLE_UNIT);
		}

		// 対戦相手ユニット読込待ち
		else if(state == STATE_VS_WAIT_LOAD_BATTLE_UNIT)
		{
			// After the opponent's bundles load, every unit's active icon reloads its sprite
			// before resuming.
			if(assetbundleLoadFlg == true)
			{
				int i;
				for(i = 0;i < unitList.Count;i++)
				{
					// ＵＩアクティブアイコンを読込終了した時顔再設定
					unitList[i].getUiActiveBattleIcon().rsetIconSprite();
				}
				setState(getBackState());
			}
		}
		else if(state == STATE_VS_ACTION_WAIT)
		{
		}
		// 勝利
		else if(state == STATE_VS_WIN)
		{
			// A versus win resets the map event wait and resumes at the unit end check through the
			// map event state.
			if(messageWindow.checkFinish() == true)
			{
				mapEventWaitState = -1;
				mapEventFinishState = STATE_UNIT_END_CHECK;
				setState(STATE_EVENT_MAP);
			}
		}
		// 終了画面に移行
		else if(state == STATE_VS_BACK_SCENE)
		{
			if(messageWindow.checkFinish() == true)
			{
				// Leaving a versus match finishes the stage with 0 once the message closes.
				stageFinish(0);
			}
		}
		else if(state == STATE_RANKING_DRAW)
		{
			// After the ranking window, play resumes at the stored state.
			if(uiRankingDataWindow.checkFinish() == true)
			{
				setState(getBackState());
			}
		}
		// マップオブジェクト情報ウインドウ
		else if(state == STATE_WAIT_MAP_OBJECT_INFO_WINDOW)
		{
			// The map object info window's GameObject is destroyed and the reference cleared
			// before resuming.
			if(mapObjectDetailWindow.CheckFinished() == true)
			{
				Destroy(mapObjectDetailWindow.gameObject);
				mapObjectDetailWindow = null;
				setState(getBackState());
			}
		}
		// 時間待ち
		else if(state == STATE_WAIT_TIME)
		{
			// STATE_WAIT_TIME continues to waitTimeNextState, while STATE_WAIT_TIME_2 continues to
			// the stored state.
			if(waitTime.checkWaitTime() == true)
			{
				setState(waitTimeNextState);
			}
		}
		else if(state == STATE_WAIT_TIME_2)
		{
			if(waitTime.checkWaitTime() == true)
			{
				setState(getBackState());
			}
		}
		else if(state == STATE_CONNECT_ERROR)
		{
			// Button 0 retries by returning to the stored state, which is the connection state
			// that failed; any other button closes the windows and returns to the title after 0.4
			// seconds.
			if(selectWindow.checkFinish() == true)
			{
				if(selectWindow.getSelectButton() == 0)
				{
					setState(getBackState());
				}
				else
				{
					soundManager.stopBgmField ();
					uiActWindow.close ();
					uiActiveBattleWindow.close ();
					nextSceneName="SceneTitle";
					setWaitTimeState(STATE_WAIT_SCENE_OUT,0.4f);
				}
			}
		}
		else if(state == STATE_QUEST_STATUS_NG)
		{
			// Statuses 1 and 3 end in the reset path and 2 and 4 in the save path. 1 and 2 show
			// the server's text when present, sized for status 2 at 19 characters per line plus
			// one; for example, 40 characters gives 3 lines.
			GlobalData.Get().selectStageClearFlag = 0;
			
			if(leavingQuestStatus == 1)
			{
				if(UserLegionData.Get().questStatusText != null)
				{
					messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
																UserLegionData.Get().questStatusText,
																180,
																true);
					setBackState(STATE_QUEST_STATUS_NG_RESET);
					setState(STATE_WAIT_MESSAGE);
				}
				else
				{
					setState(STATE_QUEST_STATUS_NG_RESET);
				}
			}
			else if(leavingQuestStatus == 2)
			{
				if(UserLegionData.Get().questStatusText != null)
				{
					messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
																UserLegionData.Get().questStatusText,
																MessageWindow.getHeight((UserLegionData.Get().questStatusText.Length/19)+1),
																true);
					setBackState(STATE_QUEST_STATUS_NG_SAVE);
					setState(STATE_WAIT_MESSAGE);
				}
				else
				{
					setState(STATE_QUEST_STATUS_NG_SAVE);
				}
			}
			else if(leavingQuestStatus == 3)
			{
				messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
															"データの更新があるため\nタイトル画面へ戻ります。\n\n※更新後、中断データから\n再開してください",
															MessageWindow.getHeight(5),
															true);
				setBackState(STATE_QUEST_STATUS_NG_RESET);
				setState(STATE_WAIT_MESSAGE);
			}
			else if(leavingQuestStatus == 4)
			{
				messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject,
															"データの更新があるため\nタイトル画面へ戻ります。",
															MessageWindow.getHeight(2),
															true);
				setBackState(STATE_QUEST_STATUS_NG_SAVE);
				setState(STATE_WAIT_MESSAGE);
			}
		}
		else if(state == STATE_QUEST_STATUS_NG_RESET)
		{
			// Status 3 marks master, asset bundle and save data for a version update and returns
			// to the title. Other statuses delete the interrupted stage and return to quest
			// select.
			if(leavingQuestStatus == 3)
			{
				DataVersionUpdateMasterData.Get.SetVersionUp(DataVersionUpdateMasterData.ID_PATTERN.MASTER_DATA_ID);
				DataVersionUpdateMasterData.Get.SetVersionUp(DataVersionUpdateMasterData.ID_PATTERN.ASSETBUNDLE_DATA_ID);
				DataVersionUpdateMasterData.Get.SetVersionUp(DataVersionUpdateMasterData.ID_PATTERN.SAVE_DATA_ID);
				nextSceneName = "SceneTitle";
			}
			else
			{
				UserSystemData.Get().deleteInterruptStageData();
				nextSceneName = "SceneQuestSelect";
			}

			setWaitTimeState(STATE_WAIT_SCENE_OUT,0.4f);
		}
		else if(state == STATE_QUEST_STATUS_NG_SAVE)
		{
			// 通信
			if(connectObject.checkFinish() == true)
			{
				// Success deletes the interrupted stage and leaves after 0.4 seconds: to the title
				// with version updates for status 4, otherwise to quest select.
				if(connectObject.getConnectResult() == 0)
				{
					// 成功
					if(connectObject.getResultState() == 1)
					{
						if(leavingQuestStatus == 4)
						{
							DataVersionUpdateMasterData.Get.SetVersionUp(DataVersionUpdateMasterData.ID_PATTERN.MASTER_DATA_ID);
							DataVersionUpdateMasterData.Get.SetVersionUp(DataVersionUpdateMasterData.ID_PATTERN.ASSETBUNDLE_DATA_ID);
							DataVersionUpdateMasterData.Get.SetVersionUp(DataVersionUpdateMasterData.ID_PATTERN.SAVE_DATA_ID);
							nextSceneName = "SceneTitle";
						}
						else
						{
							nextSceneName = "SceneQuestSelect";
						}
						
						UserSystemData.Get().deleteInterruptStageData();
						setWaitTimeState(STATE_WAIT_SCENE_OUT,0.4f);
					}
				    // ユーザーエラー
				    else
					{
						// リトライ
						state = -1;
						// state is set to -1 first so setState is called with a state that differs
						// from the current one.
						setState(STATE_QUEST_STATUS_NG_SAVE);
				    }
				}
				else
				{
					// リトライ
					state = -1;
					setState(STATE_QUEST_STATUS_NG_SAVE);
				}
			}
		}
		
		// AP支払い通信の終了監視
		if(payActFlag == true && connectObject.checkFinish() == true)
		{
			if(loadingObject != null)
			{
				loadingObject.gameObject.SetActive(false);
			}

			if(connectObject.getConnectResult() == 0)
			{
				// 成功
				if(connectObject.getResultState() == 1 && UserLegionData.Get().checkQuestStatus() == 0)
				{
					payActConnectCounter = 0;
					payActPost = 0;
				}
				else
				{
					payActConnectCounter = 10;
				}
			}
			else
			{
				payActConnectCounter++;
			}

			payActFlag = false;
		}
		
		// ユニットの情報タップブロック解除チェック
		if(unitTouchProtectTime != null)
		{
			// This expiry check runs in every state, so touch protection ends even outside the
			// unit info state.
			if(unitTouchProtectTime.checkWaitTime() == true)
			{
				unitTouchProtectTime = null;
			}
		}

		// 雪エフェクト
		if(mapEffectFallingSnow != null)
		{
			// カメラの座標調整
			Vector3 tmpPos = cameraMapEffect3D.transform.localPosition;

			// While snowing, the effect camera follows the map panel at a fixed offset each frame.
			tmpPos.x = panelMap.transform.localPosition.x - 4000;
			tmpPos.y = panelMap.transform.localPosition.y + 3000;

			cameraMapEffect3D.transform.localPosition = tmpPos;
		}

		// 画面揺らし	
		if(screenShakeState != 0)
		{
			// Shake state 1 moves the panel by sin(angle) times screenShakeHeight around
			// cameraYNow. Any other non-zero state puts the panel back at cameraYNow and stops the
			// shake.
			if(screenShakeState == 1)
			{
				screenShakeKakudo += screenShakeSpeed * Time.deltaTime;
				float tmpShakeY = Mathf.Sin(screenShakeKakudo *Mathf.Deg2Rad) * screenShakeHeight;
				Util.set_y(panelMap, cameraYNow + tmpShakeY);
			}
			else
			{
				Util.set_y(panelMap, cameraYNow);
				screenShakeState = 0;
			}
		}
	}
}
