using System;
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

	public virtual void Dispose()
	{
		FrameLoop.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}

// The stage scene as the start builds it, for a new user, on the shipped stage 1.
public abstract class StageTestScene : TestScene
{
	protected GameManager manager;

	protected StageTestScene()
	{
		typeof(UserLegionData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		StageScene.SetUser();
		manager = StageScene.Build("1");
	}

	public override void Dispose()
	{
		// The skill table is a singleton that other tests expect unloaded.
		typeof(SkillMasterData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		base.Dispose();
	}

	protected T Field<T>(string name)
	{
		return (T)typeof(GameManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
	}

	protected static void Click(string name)
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find(name) != null, 30f), name + " never showed");
		FrameLoop.Click(name);
	}
}
