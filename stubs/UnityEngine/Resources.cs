// Stand-in for Unity's engine: Resources reads the bundled files under a folder (the build copies
// src/Resources there); .txt gives a TextAsset, .prefab an indented list of objects and component types.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

		public static Object Load(string path)
		{
			string file = Path.Combine(root, path);
			if (File.Exists(file + ".prefab")) return LoadPrefab(path, file + ".prefab");
			if (File.Exists(file + ".txt")) return new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
			return null;
		}

		// Art and sound are blank placeholders that carry the name asked for.
		public static Object Load(string path, Type type)
		{
			// A sprite or clip is made even when no file exists at the path, whereas Unity's
			// Resources.Load returns null for a missing asset.
			if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
			if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// An empty body: the cached prefabs stay loaded, whereas Unity frees assets that nothing
		/// references.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static GameObject LoadPrefab(string path, string file)
		{
			if (prefabs.TryGetValue(file, out GameObject cached)) return cached;
			List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
			GameObject top = null;
			foreach (string raw in File.ReadAllLines(file))
			{
				if (raw.Trim().Length == 0) continue;
				int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
				string[] parts = raw.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				GameObject go = new GameObject(parts[0], false);
				for (int i = 1; i < parts.Length; i++) go.AddComponentDetached(ComponentType(parts[i]));
				while (stack.Count > 0 && stack[stack.Count - 1].Key >= depth) stack.RemoveAt(stack.Count - 1);
				if (stack.Count > 0) go.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
				else top = go;
				stack.Add(new KeyValuePair<int, GameObject>(depth, go));
			}
			prefabs[file] = top;
			return top;
		}

		static Type ComponentType(string name)
		{
			if (componentTypes.TryGetValue(name, out Type found)) return found;
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) found = t;
				}
			}
			if (found == null) throw new ArgumentException("No component type " + name);
			componentTypes[name] = found;
			return found;
		}
	}

	public class TextAsset : Object
	{
		public readonly string text;
		public TextAsset(string text) { this.text = text; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	// Blank placeholders: they carry a name and nothing to draw or play.
	public class Sprite : Object { }
	public class AudioClip : Object { }
}
