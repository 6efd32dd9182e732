using System;
using System.IO;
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
