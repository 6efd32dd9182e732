// Stand-in for Unity's engine: Debug, Application, PlayerPrefs, scene loads and WWW (a real HTTP
// request on a background task that the frame loop polls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild = true;
		public static readonly List<string> log = new List<string>();
		public static void Log(object message) { log.Add(Convert.ToString(message)); }
		public static void LogError(object message) { Log(message); }
	}

	public static class Application
	{
		public static string version = "1.0.0";
		// Set by a setting (GAME_DATA_PATH) or by the start; tests point it at a temporary folder.
		public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "save");
		public static bool isQuit;
		public static void Quit() { isQuit = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		const string FILE = "playerprefs.json";

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					string file = Path.Combine(Application.persistentDataPath, FILE);
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		// A new scene reads the keys anew from the save folder.
		internal static void Reload() { values = null; }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, FILE), JsonSerializer.Serialize(Values));
		}
	}

	public class WWW : IEnumerator, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] body;
		string errorText;

		public WWW(string url, byte[] postData) { task = Send(url, postData); }

		async Task Send(string url, byte[] postData)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
		}

		// A frame that asks waits for the answer (the loopback server answers in milliseconds), so a
		// loop that runs frames faster than real time still sees the exchange end.
		public bool isDone { get { task.Wait(TimeSpan.FromSeconds(30)); return task.IsCompleted; } }
		public string error { get { return isDone ? errorText : null; } }
		public byte[] bytes { get { return isDone ? body : null; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return !isDone; }
		public void Reset() { }
		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string name) { FrameLoop.loadedScene = name; }
	}
}
