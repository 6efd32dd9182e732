using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and a fresh save folder.
public abstract class TestScene : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected TestScene()
	{
		Application.persistentDataPath = dataPath;
		FrameLoop.Reset();
	}

	// The server stand-in on a free loopback port, the game's setting pointed at it, and a new user.
	protected static GameServer.Server StartServer()
	{
		System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		GameServer.Server server = new GameServer.Server(port);
		server.Start();
		ConnectObject.serverUrl = "http://127.0.0.1:" + port + "/";
		typeof(UserLegionData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return server;
	}

	public virtual void Dispose()
	{
		// The skill table is a singleton that other tests expect unloaded.
		typeof(SkillMasterData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		FrameLoop.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}

// The stage scene as the start builds it, for a new user, on the shipped stage 1 (or another).
public abstract class StageTestScene : TestScene
{
	protected GameManager manager;

	// null: the test builds the stage itself.
	protected StageTestScene(string stage = "1")
	{
		typeof(UserLegionData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		StageScene.SetUser();
		if (stage != null) manager = StageScene.Build(stage);
	}


	protected T Field<T>(string name)
	{
		return (T)typeof(GameManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
	}

	protected T Call<T>(string name, params object[] args)
	{
		return (T)typeof(GameManager).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(manager, args);
	}

	protected UnitObject Unit(int mapUnitId)
	{
		return Field<List<UnitObject>>("unitList").Find(u => u.getMapUnitId() == mapUnitId);
	}

	// The victory conditions, then the sortie of the user's third unit (the script brings the
	// first two), up to the first unit's turn.
	protected void StartFirstTurn()
	{
		Click("victory_condition(Clone)/bg");
		Click("unit_list/unit_3");
		Click("button_start");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 30f));
	}

	protected static void Click(string name)
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find(name) != null, 30f), name + " never showed");
		FrameLoop.Click(name);
	}
}
