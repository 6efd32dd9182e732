// Stand-in for Unity's engine: GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool inScene;
		Transform transformValue;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool attach)
		{
			this.name = name;
			transformValue = new Transform();
			transformValue.gameObject = this;
			components.Add(transformValue);
			if (attach) AttachToScene();
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// An object joins the scene when it is created or instantiated there; prefab templates stay out.
		internal void AttachToScene()
		{
			if (inScene) return;
			inScene = true;
			FrameLoop.Register(this);
			bool active = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				if (c is Behaviour b) b.Attached(active);
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.AttachToScene();
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			bool after = activeInHierarchy;
			if (before != after && inScene) PropagateActive(after);
		}

		internal void PropagateActive(bool active)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is Behaviour b) b.ActiveChanged(active);
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelfValue) child.gameObject.PropagateActive(active);
			}
		}

		internal Component AddComponentDetached(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = AddComponentDetached(type);
			if (inScene && c is Behaviour b) b.Attached(activeInHierarchy);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c.GetType().Name == type) return c;
			}
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
		}

		// Calls every method of that name on this object's MonoBehaviours, private ones too, as Unity does.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// When no MonoBehaviour on the object has a method of that name, this does nothing and
		/// reports nothing. Unity's SendMessage with its default options logs an error that the
		/// message had no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour m && !m.destroyed) m.Invoke(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool enabledValue = true;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal bool onEnableCalled;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (gameObject.inScene && gameObject.activeInHierarchy) ActiveChanged(value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }

		internal void Attached(bool active)
		{
			if (active) ActiveChanged(true);
		}

		internal void ActiveChanged(bool active)
		{
			if (active && !awoken)
			{
				awoken = true;
				Invoke("Awake", null);
			}
			if (!enabledValue || destroyed) return;
			if (active && !onEnableCalled)
			{
				onEnableCalled = true;
				Invoke("OnEnable", null);
			}
			else if (!active && onEnableCalled)
			{
				onEnableCalled = false;
				Invoke("OnDisable", null);
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal bool HasMethod(string methodName) { return Find(GetType(), methodName) != null; }

		static MethodInfo Find(Type type, string methodName)
		{
			lock (methods)
			{
				if (methods.TryGetValue((type, methodName), out MethodInfo m)) return m;
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == methodName && candidate.GetParameters().Length <= 1) { m = candidate; break; }
					}
				}
				methods[(type, methodName)] = m;
				return m;
			}
		}

		// Runs a message method by name. A method that returns IEnumerator runs as a coroutine, as Start can in Unity.
		internal void Invoke(string methodName, object value)
		{
			MethodInfo m = Find(GetType(), methodName);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			object result;
			// An exception from the message is rethrown to the caller with its own stack trace, so
			// it stops FrameLoop.Step partway through the frame. Unity logs an exception thrown
			// from Update or another per-frame message and goes on with the other scripts.
			try { result = m.Invoke(this, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine && this is MonoBehaviour mb) mb.StartCoroutine(routine);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine, this);
			coroutines.Add(c);
			FrameLoop.StartCoroutine(c);
			return c;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines) if (c.routine == routine) c.done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}
	}
}
