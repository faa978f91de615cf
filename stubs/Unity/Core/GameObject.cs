// Stand-in for Unity's UnityEngine.GameObject: active flags, tag, layer, components, lookup, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> componentList = new List<Component>();
		internal bool activeSelfFlag = true;
		// An asset (prefab): out of the scene, no messages, found by nothing.
		internal bool isPrefab;
		// Kept by DontDestroyOnLoad (set on roots).
		internal bool keptOnLoad;
		Transform trans;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			trans.gameObject = this;
			componentList.Add(trans);
			Engine.RegisterObject(this);
		}

		public Transform transform
		{
			get { return trans; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}

		// OnEnable / OnDisable (and a deferred Awake) run for the whole hierarchy below.
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.RefreshHierarchy(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T), true);
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType, true);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in componentList)
				if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in componentList)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in componentList)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		// Depth first, this object first; inactive objects only with includeInactive.
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (GameObject go in Engine.Hierarchy(this))
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.componentList)
					if (c is T t) return t;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.Hierarchy(this))
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.componentList)
					if (c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true, options);
		}

		// ---- lookup ----

		// An active scene object by name, or by path "a/b" ("/a/b" from a root).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				bool fromRoot = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (GameObject go in Engine.objects.ToArray())
				{
					if (go.name != first || !Engine.Findable(go)) continue;
					if (fromRoot && go.trans.parentTransform != null) continue;
					Transform t = rest == null ? go.trans : go.trans.Find(rest);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.name == name && Engine.Findable(go)) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.tag == tag && Engine.Findable(go)) return go;
			return null;
		}
	}
}
