using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stage's end through the stage scene with the server stand-in: victory, defeat and continue,
// AP, the interrupt save and the banners.
public class StageEndTests : TestScene
{
	readonly GameServer.Server server;
	GameManager manager;

	public StageEndTests()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = new GameServer.Server(port);
		server.Start();
		ConnectObject.serverUrl = "http://127.0.0.1:" + port + "/";
		typeof(UserLegionData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		StageScene.SetUser();
		manager = StageScene.Build("1");
	}

	public override void Dispose()
	{
		server.Stop();
		typeof(SkillMasterData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		base.Dispose();
	}

	T Field<T>(string name)
	{
		return (T)typeof(GameManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
	}

	static void Click(string name)
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find(name) != null, 30f), name + " never showed");
		FrameLoop.Click(name);
	}

	void StartFirstTurn()
	{
		Click("victory_condition(Clone)/bg");
		Click("unit_list/unit_3");
		Click("button_start");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 30f));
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
}
