using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stage's end through the stage scene with the server stand-in: victory, defeat and continue,
// AP, the interrupt save and the banners.
public class StageEndTests : StageTestScene
{
	readonly GameServer.Server server;

	public StageEndTests() : base(null)
	{
		server = StartServer();
		// A rank up that another test's clear left behind.
		GlobalData.Get().levelUpFlag = 0;
		StageScene.SetUser();
		manager = StageScene.Build("1");
	}

	public override void Dispose()
	{
		BannerAreaObject.setPause(false);
		server.Stop();
		base.Dispose();
	}

	new void StartFirstTurn()
	{
		base.StartFirstTurn();
		// The turn's AP payment has come back.
		Assert.True(FrameLoop.RunUntil(() => !Field<bool>("payActFlag"), 10f));
	}

	// The acting unit walks and waits: its end checks the win and lose conditions.
	void MoveAndWait()
	{
		FrameLoop.Click("map_chip_3_4");
		Click("unit_command_window/button_wait");
	}

	// Every enemy down: the clear plays, the stage-clear request carries the clear turn (turn 1
	// gives 95 exp: past rank 2 from 50), the reward, rank up and clear turn windows follow and the
	// scene leaves.
	[Fact]
	public void AllEnemiesDownClearsTheStageSendsItAndLeaves()
	{
		StartFirstTurn();
		// The turn paid its AP in the background.
		Assert.True(FrameLoop.RunUntil(() => server.users.Count == 1 && server.users[UserLegionData.Get().userId].apNow == 9, 5f));
		server.users[UserLegionData.Get().userId].exp = 50;
		foreach (UnitObject unit in Field<List<UnitObject>>("unitList")) if (unit.attribute == UnitObject.ATTRIBUTE_ENEMY) unit.dead();
		MoveAndWait();
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("stage_clear_reward_window(Clone)") != null, 30f));
		Assert.Equal(145, server.users[UserLegionData.Get().userId].exp);
		Assert.Contains("label_reward  label=\"・銀貨 ×290\"", FrameLoop.ScreenText());
		Assert.Equal(1290, UserLegionData.Get().getMoneyHand());
		Click("stage_clear_reward_window(Clone)/bg");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("message_ok") != null, 5f));
		Assert.Contains("Rank.1　⇒　Rank.2", FrameLoop.ScreenText());
		Click("message_ok");
		FrameLoop.Step(0.1f);
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("stage_clear_turn_window(Clone)") != null, 5f));
		Assert.Contains("label_turn  label=\"クリアターン 1\"", FrameLoop.ScreenText());
		Click("stage_clear_turn_window(Clone)/bg");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.loadedScene != null, 10f));
		Assert.Equal("SceneQuestSelect", FrameLoop.loadedScene);
	}

	// Stage 1's turn limit (10) reached at a turn's end is game over: the failure is sent.
	[Fact]
	public void TheLastTurnsEndIsGameOverAndTheFailureIsSent()
	{
		StartFirstTurn();
		typeof(GameManager).GetField("turn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, 10);
		FrameLoop.Click("active_battle_window/button_wait");
		Click("select_yes");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("ui_battle_dead_window") != null, 30f));
		Assert.Contains("時間切れだ", FrameLoop.ScreenText());
		Click("ui_battle_dead_window");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 77, 30f), "state " + Field<int>("state"));
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.loadedScene != null, 30f), "state " + Field<int>("state"));
		Assert.Equal(3, GlobalData.Get().selectStageClearFlag);
		Assert.Equal(0, server.users[UserLegionData.Get().userId].exp);
	}

	void SetState(int state)
	{
		typeof(GameManager).GetMethod("setState").Invoke(manager, new object[] { state });
	}

	// The leader (map unit 10) falls as a battle leaves him: the defeat message, then the game
	// over window with its choices.
	UnitObject LeaderFalls()
	{
		StartFirstTurn();
		UnitObject leader = Unit(10);
		leader.dead();
		typeof(GameManager).GetField("deadUnit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, leader);
		typeof(GameManager).GetField("deadMessageUnit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, leader);
		SetState(52);
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("gameover_window(Clone)") != null, 10f));
		Assert.Contains("label_message  label=\"敗北条件を満たしました\"", FrameLoop.ScreenText());
		return leader;
	}

	// The leader down when a unit's action ends meets the lose condition: game over, the failure
	// is sent and the scene leaves.
	[Fact]
	public void LeaderDownAtAnActionsEndIsGameOverAndTheFailureIsSent()
	{
		StartFirstTurn();
		Unit(10).dead();
		MoveAndWait();
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 77, 10f));
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.loadedScene != null, 30f), "state " + Field<int>("state"));
		Assert.Equal(3, GlobalData.Get().selectStageClearFlag);
		Assert.Equal("SceneQuestSelect", FrameLoop.loadedScene);
	}

	[Fact]
	public void ContinuePaysAGoldBarAndTheFallenLeaderFightsOnInTheSameTurn()
	{
		UnitObject leader = LeaderFalls();
		Click("gameover_window(Clone)/button_continue");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("select_pay_jem_window(Clone)") != null, 5f));
		Assert.Contains("アレンを復活させますか？\\n金塊1個（所持　金塊5個）", FrameLoop.ScreenText());
		Click("button_pay");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 30f), "state " + Field<int>("state"));
		Assert.Equal(4, server.users[UserLegionData.Get().userId].charge);
		Assert.Equal(4, UserLegionData.Get().getChargeMoneyHand());
		Assert.Equal(leader.getParamHpMax(), leader.getParamHpNow());
		Assert.False(leader.checkDead());
		Assert.Equal(1, Field<int>("turn"));
	}

	// Without a gold bar the continue offers to buy some, which stays unpaid; giving up sends the
	// failure and leaves.
	[Fact]
	public void TooFewGoldBarsOfferABuyLeftUnpaidAndGivingUpSendsTheFailure()
	{
		LeaderFalls();
		server.users[UserLegionData.Get().userId].charge = 0;
		UserLegionData.Get().chargeMoney = 0;
		Click("gameover_window(Clone)/button_continue");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("select_yes") != null, 5f));
		Assert.Contains("金塊が足りません", FrameLoop.ScreenText());
		Click("select_yes");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("label_charge  label=\"所持　金塊0個\""), 10f));
		FrameLoop.Click("jem_buy_list_window(Clone)/button_item_0");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("購入できませんでした"), 10f));
		FrameLoop.Click("jem_buy_list_window(Clone)/button_close");
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("gameover_window(Clone)") != null, 10f));
		Assert.Equal(0, UserLegionData.Get().getChargeMoneyHand());
		Click("gameover_window(Clone)/button_ok");
		Click("select_yes");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.loadedScene != null, 30f), "state " + Field<int>("state"));
		Assert.Equal("SceneQuestSelect", FrameLoop.loadedScene);
		Assert.Equal(0, server.users[UserLegionData.Get().userId].exp);
	}

	// The turn's AP is paid in sight (as after a failed payment in the background) with none left
	// on the server: the not-enough dialog offers recovery.
	void ApRunsShort()
	{
		UserLegionData.Get().userId = "u1";
		server.users["u1"] = new GameServer.User { id = "u1", apNow = 0 };
		typeof(GameManager).GetField("payActConnectCounter", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, 1);
		Click("victory_condition(Clone)/bg");
		Click("unit_list/unit_3");
		Click("button_start");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("ap_recovery_select_window(Clone)") != null, 30f));
		Assert.Contains("APが不足しています（消費AP：1）", FrameLoop.ScreenText());
	}

	[Fact]
	public void ApShortOffersAnAdvertWhoseRewardRaisesTheApShown()
	{
		ApRunsShort();
		FrameLoop.Click("select_movie");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("ad_movie_select_window(Clone)") != null, 10f));
		Assert.Contains("動画を最後まで見るとAPが10回復します", FrameLoop.ScreenText());
		FrameLoop.Click("select_movie");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("message_ok") != null, 30f));
		Assert.Equal(1, server.users["u1"].adCount);
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 30f), "state " + Field<int>("state"));
		Assert.Equal(10, server.users["u1"].apNow);
		Assert.Contains("label_act  label=\"ACT 10/10\"", FrameLoop.ScreenText());
	}

	[Fact]
	public void ApShortPaidWithAGoldBarRefillsTheAp()
	{
		ApRunsShort();
		FrameLoop.Click("select_gold");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("金塊を使って、APを全回復しますか？"), 10f));
		Click("select_yes");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 30f), "state " + Field<int>("state"));
		Assert.Equal(4, server.users["u1"].charge);
		Assert.Contains("label_act  label=\"ACT 10/10\"", FrameLoop.ScreenText());
	}

	// The option's interrupt, agreed to, saves the stage into PlayerPrefs (and its file) and goes
	// back to the title.
	[Fact]
	public void InterruptSavesTheStageAsJsonAndLeavesForTheTitle()
	{
		StartFirstTurn();
		FrameLoop.Click("button_option");
		Click("option_window/button_interrupt");
		Click("select_yes");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("message_ok") != null, 5f));
		Assert.Contains("中断セーブしました", FrameLoop.ScreenText());
		Newtonsoft.Json.Linq.JObject saved = Newtonsoft.Json.Linq.JObject.Parse(PlayerPrefs.GetString("StageInterruptData"));
		Assert.Equal(Field<List<UnitObject>>("unitList").Count, (int)saved["unitCounter"]);
		Assert.NotNull(saved["unit_0"]);
		Assert.Equal(4, ((Newtonsoft.Json.Linq.JContainer)saved["mapObjectList"]).Count);
		Assert.Equal(2, (int)saved["trapObjectCount"]);
		Assert.NotNull(saved["trapObject_1"]);
		Assert.Equal("TRUE", PlayerPrefs.GetString("StageInterruptFlag"));
		Assert.NotEmpty(System.IO.Directory.GetFiles(dataPath));
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.loadedScene != null, 10f));
		Assert.Equal("SceneTitle", FrameLoop.loadedScene);
	}

	// A failed resume connection waits on its retry dialog: yes connects again, no leaves for the
	// title.
	[Fact]
	public void FailedResumeWaitsOnTheRetryChoice()
	{
		StartFirstTurn();
		server.Stop();
		typeof(GameManager).GetField("pauseFlag", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, 1);
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 138, 10f));
		FrameLoop.Run(1f);
		Assert.Equal(138, Field<int>("state"));
		Click("select_yes");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 137, 1f));
		Click("select_no");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.loadedScene != null, 10f));
		Assert.Equal("SceneTitle", FrameLoop.loadedScene);
	}

	// A save just before a battle (type 1) also holds the battle's data.
	[Fact]
	public void SaveBeforeABattleHoldsItsBattleData()
	{
		StartFirstTurn();
		typeof(GameManager).GetMethod("saveInterruptData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, new object[] { 1, false });
		Newtonsoft.Json.Linq.JObject saved = Newtonsoft.Json.Linq.JObject.Parse(PlayerPrefs.GetString("StageInterruptData"));
		Assert.Equal(1, (int)saved["interruptTypeFlag"]);
		Assert.NotNull(saved["battleData"]);
		Assert.NotNull(saved["damageAttackAll"]);
	}

	static bool Banners()
	{
		return FrameLoop.Find("ad_banner_top") != null && FrameLoop.Find("ad_banner_bottom") != null;
	}

	// The banners stay hidden while the sortie is prepared, show on the map and go when the scene
	// is left.
	[Fact]
	public void BannersHideForTheSortieShowOnTheMapAndGoWithTheScene()
	{
		Click("victory_condition(Clone)/bg");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("unit_list/unit_3") != null, 30f));
		// The sortie pauses them: even a show asked for stays hidden.
		BannerAreaObject.Get().setBannerActice(true, 0f);
		FrameLoop.Run(1f);
		Assert.False(FrameLoop.Find("ad_banner_top") != null || FrameLoop.Find("ad_banner_bottom") != null);
		Click("unit_list/unit_3");
		Click("button_start");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 30f));
		Assert.True(FrameLoop.RunUntil(Banners, 5f));
		FrameLoop.Click("button_option");
		Click("option_window/button_interrupt");
		Click("select_yes");
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.loadedScene != null, 10f));
		Assert.False(BannerAreaObject.checkDraw());
		FrameLoop.Step(1f / 30f);
		Assert.Null(FrameLoop.Find("ad_banner_top"));
	}
}

// The other win and lose conditions, each on the stage that holds it (stage 4: a place, a talk, an
// item, turns; stage 3: stairs that lead on to stage 4).
public class StageConditionTests : StageTestScene
{
	readonly GameServer.Server server;
	string conditionText;

	public StageConditionTests() : base(null)
	{
		server = StartServer();
		GlobalData.Get().levelUpFlag = 0;
		StageScene.SetUser();
	}

	public override void Dispose()
	{
		server.Stop();
		base.Dispose();
	}

	void StartFirstTurn(string stage)
	{
		manager = StageScene.Build(stage);
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("victory_condition(Clone)/bg") != null, 30f));
		conditionText = FrameLoop.ScreenText();
		FrameLoop.Click("victory_condition(Clone)/bg");
		Click("unit_list/unit_3");
		Click("button_start");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && !Field<bool>("payActFlag"), 30f));
	}

	// The clear: its request carries the clear turn (the server's exp: 100 less 5 a turn) and the
	// reward window shows.
	void Cleared(int clearTurn)
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("stage_clear_reward_window(Clone)") != null, 30f), "state " + Field<int>("state"));
		Assert.Equal(100 - clearTurn * 5, server.users[UserLegionData.Get().userId].exp);
	}

	[Fact]
	public void AnAllyOnTheWinPanelClearsTheStage()
	{
		StartFirstTurn("4");
		Assert.Contains("・味方が勝利パネルに到達する", conditionText);
		Assert.Same(Unit(10), Field<UnitObject>("actionUnit"));
		FrameLoop.Click("map_chip_3_1");
		Click("unit_command_window/button_wait");
		Cleared(1);
	}

	[Fact]
	public void TheTalkTheStageAsksForClearsItAfterItsScene()
	{
		StartFirstTurn("4");
		FrameLoop.Click("map_chip_4_2");
		// Offered and put back untaken, the talk stays for the next time.
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("unit_command_window/button_talk") != null, 30f));
		FrameLoop.Click("map_chip_4_2");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 10f));
		FrameLoop.Click("map_chip_4_2");
		Click("unit_command_window/button_talk");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("話がある"), 10f));
		FrameLoop.Click("adv_touch_area");
		Cleared(1);
	}

	[Fact]
	public void TheItemGatheredFromAChestClearsTheStage()
	{
		StartFirstTurn("4");
		FrameLoop.Click("map_chip_2_3");
		Click("unit_command_window/button_chest");
		Click("item_get_window(Clone)/bg");
		Cleared(1);
		Assert.Equal(1, Field<List<int>>("winConditionItemCounter")[0]);
	}

	void EndTurn()
	{
		FrameLoop.Click("active_battle_window/button_wait");
		Click("select_yes");
	}

	// Two turns survived: the first turn's end counts one left, the second's clears.
	[Fact]
	public void TurnsSurvivedClearTheStageAtTheLastTurnsEnd()
	{
		StartFirstTurn("4");
		Assert.Contains("・2ターン経過する", conditionText);
		EndTurn();
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("勝利まで\\n残り1ターン"), 30f));
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<int>("turn") == 2 && !Field<bool>("payActFlag"), 30f));
		EndTurn();
		Cleared(2);
	}

	// No ally left standing when a unit's action ends: game over, the failure is sent.
	[Fact]
	public void AllAlliesDownIsGameOver()
	{
		StartFirstTurn("4");
		foreach (UnitObject unit in Field<List<UnitObject>>("unitList")) if (unit.attribute == UnitObject.ATTRIBUTE_ALLY) unit.dead();
		EndTurn();
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 77, 30f), "state " + Field<int>("state"));
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.loadedScene != null, 30f), "state " + Field<int>("state"));
		Assert.Equal(3, GlobalData.Get().selectStageClearFlag);
		Assert.Equal(0, server.users[UserLegionData.Get().userId].exp);
	}

	// Stairs: the step command offers to go on; going on clears the stage (sent), and the linked
	// stage 4 loads in the same scene with the unit brought along.
	[Fact]
	public void StairsOfferTheNextStageWhichLoadsWithTheUnitBroughtAlong()
	{
		StartFirstTurn("3");
		UnitObject unit = Field<UnitObject>("actionUnit");
		FrameLoop.Click("map_chip_3_1");
		Click("unit_command_window/button_step");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("階段を進みますか？"), 10f));
		Click("select_next_stage_window(Clone)/button_yes");
		Assert.True(FrameLoop.RunUntil(() => GlobalData.Get().selectStageDataId == "4", 30f), "state " + Field<int>("state"));
		Assert.Equal(95, server.users[UserLegionData.Get().userId].exp);
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("victory_condition(Clone)/bg") != null, 30f));
		FrameLoop.Click("victory_condition(Clone)/bg");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 30f), "state " + Field<int>("state"));
		Assert.Contains(unit, Field<List<UnitObject>>("unitList"));
		Assert.Equal(1, unit.getNowMapChip().posX);
		Assert.Equal(1, unit.getNowMapChip().posY);
		Assert.Null(FrameLoop.loadedScene);
	}

	// Staying at the stairs goes back to the unit's commands; the stage goes on.
	[Fact]
	public void StayingAtTheStairsGoesBackToTheCommands()
	{
		StartFirstTurn("3");
		FrameLoop.Click("map_chip_3_1");
		Click("unit_command_window/button_step");
		Click("select_next_stage_window(Clone)/button_no");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("unit_command_window/button_step") != null, 10f));
		Assert.False(Field<bool>("winStepFlag"));
		Assert.Equal("3", GlobalData.Get().selectStageDataId);
	}
}
