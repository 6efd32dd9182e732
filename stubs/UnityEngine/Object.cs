// Stand-in for Unity's engine (UnityEngine.Object): the base of everything the scene holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public override string ToString() { return name; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			FrameLoop.ScheduleDestroy(obj, t);
		}
		/// <summary>
		/// An empty body: nothing marks the object to outlive a scene load, whereas Unity keeps
		/// such an object when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		public static Object Instantiate(Object original) { return Instantiate(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original, null);
			Transform t = clone is GameObject go ? go.transform : ((Component)clone).transform;
			t.localPosition = position;
			t.localRotation = rotation;
			return clone;
		}
		public static Object Instantiate(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			// Any Object other than a GameObject or Component fails this cast with an
			// InvalidCastException, whereas Unity's Instantiate clones any Object.
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			}
			if (parent != null) clone.transform.SetParent(parent, false);
			clone.AttachToScene();
			if (original is Component oc) return (Object)map[oc];
			return clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.activeSelfValue = source.activeSelf;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				map[c] = copy.AddComponentDetached(c.GetType());
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		// Like Unity's serializer, a clone gets its own list or array, holding the clones of the
		// objects the original's held.
		static IList CopyList(IList list, Dictionary<object, object> map)
		{
			IList copy = list is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(list.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				object e = list[i];
				if (e != null && map.TryGetValue(e, out object mapped)) e = mapped;
				if (copy is Array) copy[i] = e; else copy.Add(e);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(from);
					// An instance of a plain serializable class that isn't in the map is shared by
					// reference, whereas Unity's serializer gives the clone its own copy.
					if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
					else if (v is IList list) v = CopyList(list, map);
					f.SetValue(to, v);
				}
			}
		}
	}

	public sealed class SerializeField : Attribute { }
}
