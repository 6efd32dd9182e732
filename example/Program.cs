// The start: does the host's part. It builds one scene of the game (as the engine would from the
// scene file), starts the game server stand-in when the server setting points at this machine, runs
// frames, prints the screen whenever the game waits for input, and takes typed commands:
//   click NAME | hover NAME on|off | wait SECONDS | screen | quit
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class Program
{
	// Each scene builds its objects and returns what tells that it has finished.
	static readonly Dictionary<string, Func<Func<bool>>> scenes = new Dictionary<string, Func<Func<bool>>> {
		{ "weapon", WeaponScene.Start },
		{ "stage", StageScene.Start },
	};

	static int Main(string[] args)
	{
		string sceneName = args.Length > 0 ? args[0] : "weapon";
		if (!scenes.ContainsKey(sceneName))
		{
			Console.WriteLine("scenes: " + string.Join(", ", scenes.Keys));
			return 1;
		}
		if (Environment.GetEnvironmentVariable("GAME_DATA_PATH") == null)
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example-" + Environment.ProcessId);
		Uri server = new Uri(ConnectObject.serverUrl);
		if (server.IsLoopback)
		{
			new GameServer.Server(server.Port).Start();
			Console.WriteLine("game server stand-in on " + server);
		}
		FrameLoop.Reset();
		Func<bool> finished = scenes[sceneName]();
		Settle(finished);
		while (!Ended(finished))
		{
			Console.Write("> ");
			string line = Console.ReadLine();
			if (line == null) break;
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try
			{
				switch (words[0])
				{
				case "click": FrameLoop.Click(words[1]); Settle(finished); break;
				case "hover": FrameLoop.Hover(words[1], words[2] == "on"); Settle(finished); break;
				case "wait": FrameLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); Print(); break;
				case "screen": Print(); break;
				case "quit": return 0;
				default: Console.WriteLine("commands: click NAME, hover NAME on|off, wait SECONDS, screen, quit"); break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine(e.Message);
			}
		}
		return 0;
	}

	static bool Ended(Func<bool> finished)
	{
		if (FrameLoop.loadedScene != null)
		{
			Console.WriteLine("the game asks for scene " + FrameLoop.loadedScene + "; this scene ends");
			return true;
		}
		if (!finished()) return false;
		Console.WriteLine("the scene has finished");
		return true;
	}

	// Runs frames until the screen stays the same for five seconds, blinking aside (the game waits for
	// input), then prints it.
	static void Settle(Func<bool> finished)
	{
		string screen = Shown();
		float still = 0f;
		for (int i = 0; i < 30 * 60 && still < 5f && !finished() && FrameLoop.loadedScene == null; i++)
		{
			FrameLoop.Step(1f / 30f);
			string now = Shown();
			still = now == screen ? still + 1f / 30f : 0f;
			screen = now;
		}
		Print();
	}

	static string Shown()
	{
		return System.Text.RegularExpressions.Regex.Replace(FrameLoop.ScreenText(), " alpha=[0-9.]+", "");
	}

	static void Print()
	{
		Console.WriteLine("---- screen (time " + Time.time.ToString("0.0") + ") ----");
		Console.Write(FrameLoop.ScreenText());
	}
}
