// Stand-in for Unity's engine: the player loop that drives the scene one frame at a time, the NGUI
// touch input that reaches objects as messages, and the screen read back as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static class FrameLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

		// The scene that the game asked to load last (SceneManager.LoadScene, Application.LoadLevel).
		public static string loadedScene;

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			loadedScene = null;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			PlayerPrefs.Reload();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
		}

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour m && m.enabled && !m.destroyed) live.Add(m);
				}
			}
			foreach (MonoBehaviour m in live)
			{
				if (m.started || m.destroyed || !m.isActiveAndEnabled) continue;
				m.started = true;
				m.Invoke("Start", null);
			}
			foreach (MonoBehaviour m in live)
			{
				if (m.started && !m.destroyed && m.isActiveAndEnabled) m.Invoke("Update", null);
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.owner.destroyed && !c.owner.gameObject.activeInHierarchy) c.done = true;
				if (!c.done && !c.owner.destroyed && c.Ready()) c.Resume();
			}
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			foreach (MonoBehaviour m in live)
			{
				if (m.started && !m.destroyed && m.isActiveAndEnabled) m.Invoke("LateUpdate", null);
			}
			foreach (KeyValuePair<Object, float> pair in pendingDestroy.ToArray())
			{
				if (pair.Value > Time.time) continue;
				pendingDestroy.Remove(pair);
				DestroyNow(pair.Key);
			}
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			for (int i = 0; i < frames; i++) Step(deltaTime);
		}

		public static bool RunUntil(Func<bool> condition, float seconds = 60f, float deltaTime = 1f / 30f)
		{
			int frames = (int)Math.Ceiling(seconds / deltaTime);
			for (int i = 0; i < frames; i++)
			{
				if (condition()) return true;
				Step(deltaTime);
			}
			return condition();
		}

		internal static void StartCoroutine(Coroutine c)
		{
			coroutines.Add(c);
			c.Resume();
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			// A Transform passed here is only flagged destroyed and stays in its object's
			// component list. Unity refuses to destroy a Transform, logs an error and leaves it
			// working.
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.inScene && go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component comp && !(comp is Transform))
			{
				DestroyComponent(comp, comp.gameObject.inScene && comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is Behaviour b)
			{
				if (active && b.onEnableCalled) { b.onEnableCalled = false; b.Invoke("OnDisable", null); }
				if (b.awoken) b.Invoke("OnDestroy", null);
			}
			c.destroyed = true;
		}

		// An active object by its name, or by the end of its path ("window/button_ok").
		public static GameObject Find(string nameOrPath)
		{
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				string path = go.transform.path;
				if (go.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath)) return go;
			}
			return null;
		}

		// A touch as NGUI delivers it: press, release, click.
		public static GameObject Click(string nameOrPath)
		{
			GameObject go = Target(nameOrPath);
			go.SendMessage("OnPress", true);
			go.SendMessage("OnPress", false);
			if (!go.destroyed) go.SendMessage("OnClick");
			return go;
		}

		public static GameObject Hover(string nameOrPath, bool on)
		{
			GameObject go = Target(nameOrPath);
			go.SendMessage("OnHover", on);
			return go;
		}

		static GameObject Target(string nameOrPath)
		{
			GameObject go = Find(nameOrPath);
			if (go == null) throw new ArgumentException("No active object named " + nameOrPath);
			return go;
		}

		// What is on the screen: every active object by its path, with what it shows.
		public static string ScreenText()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in AllObjects())
			{
				if (go.transform.parent == null) Describe(go, sb);
			}
			return sb.ToString();
		}

		static void Describe(GameObject go, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			sb.Append(go.transform.path);
			foreach (Component c in go.components)
			{
				if (c is IScreenText s && !c.destroyed && (!(c is Behaviour b) || b.enabled))
				{
					string shown = s.Shows();
					if (shown != null) sb.Append("  ").Append(shown);
				}
			}
			sb.Append('\n');
			foreach (Transform child in go.transform.children.ToArray()) Describe(child.gameObject, sb);
		}
	}

	// A component that shows something on the screen says what in one line.
	public interface IScreenText
	{
		string Shows();
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator routine;
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		float resumeAt;
		int yieldedFrame = -1;
		internal bool done;

		internal Coroutine(IEnumerator routine, MonoBehaviour owner)
		{
			this.routine = routine;
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			if (Time.frameCount <= yieldedFrame) return false;
			if (waitingFor is WaitForSeconds) return Time.time >= resumeAt;
			if (waitingFor is Coroutine c) return c.done;
			if (waitingFor is WWW w) return w.isDone;
			return true;
		}

		internal void Resume()
		{
			waitingFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is WWW))
				{
					stack.Push(nested);
					continue;
				}
				waitingFor = y;
				yieldedFrame = Time.frameCount;
				if (y is WaitForSeconds ws) resumeAt = Time.time + ws.seconds;
				return;
			}
			done = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
