// Stand-in for Unity's player loop: the live objects, script messages, destruction, scene loads and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		// Scene objects and their components in creation order (prefabs are not listed).
		// Destroyed entries are dropped by Compact(); every loop also skips them.
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();

		// True while a scene builder runs: Awake / OnEnable wait until it returns.
		internal static bool building;

		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();

		// Scenes the host registered, in build order.
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static string activeScene = "";
		internal static string pendingScene;
		internal static event Action<string> sceneLoaded;

		// Mouse message state.
		static GameObject mouseHover;
		static GameObject mousePressed;

		internal static Action<string> output = Console.WriteLine;

		// ---- registration ----

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type, bool refresh)
		{
			if (ReferenceEquals(go, null) || go.destroyed) return null;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: can't add a component of type " + type);
				return null;
			}
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
			{
				Debug.LogError("The component " + type.Name + " can't be added because " + go.name + " already contains the same component.");
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && !t.IsAbstract && go.GetComponent(t) == null)
						AddComponent(go, t, refresh);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.attachedObject = go;
			go.componentList.Add(c);
			if (!go.isPrefab) components.Add(c);
			if (refresh) Refresh(c);
			return c;
		}

		// The object and its descendants, depth first.
		internal static List<GameObject> Hierarchy(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddHierarchy(go.transform, list);
			return list;
		}

		static void AddHierarchy(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children) AddHierarchy(c, list);
		}

		static bool InScene(GameObject go)
		{
			return !ReferenceEquals(go, null) && !go.destroyed && !go.isPrefab;
		}

		// Found by GameObject.Find / FindObjectsOfType: live, in the scene, active, not hidden.
		internal static bool Findable(GameObject go)
		{
			return InScene(go) && go.hideFlags == HideFlags.None && go.activeInHierarchy;
		}

		internal static void MarkPrefab(GameObject go)
		{
			foreach (GameObject g in Hierarchy(go))
			{
				g.isPrefab = true;
				foreach (Component c in g.componentList)
				{
					if (c is MonoBehaviour mb) Scheduler.Forget(mb);
				}
			}
			Compact();
		}

		internal static void Compact()
		{
			objects.RemoveAll(g => g.destroyed || g.isPrefab);
			components.RemoveAll(c => c.destroyed || ReferenceEquals(c.attachedObject, null) || c.attachedObject.destroyed || c.attachedObject.isPrefab);
			pendingStart.RemoveAll(mb => mb.destroyed);
		}

		internal static IEnumerable<T> SceneComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed && InScene(c.attachedObject)) list.Add(t);
			}
			return list;
		}

		internal static IEnumerable<GameObject> RootObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (InScene(go) && go.transform.parentTransform == null && go.hideFlags == HideFlags.None) list.Add(go);
			}
			return list;
		}

		// ---- lifecycle ----

		// Brings a script's Awake / OnEnable / OnDisable state in line with its object.
		internal static void Refresh(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (ReferenceEquals(mb, null) || mb.destroyed || building) return;
			GameObject go = mb.attachedObject;
			if (!InScene(go)) return;
			if (!go.activeInHierarchy)
			{
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Send(mb, "OnDisable");
				}
				// Deactivation stops the script's coroutines.
				Scheduler.StopAllCoroutines(mb);
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.destroyed || go.destroyed) return;
			}
			bool run = mb.enabledFlag && go.activeInHierarchy;
			if (run && !mb.enableSent)
			{
				mb.enableSent = true;
				if (!mb.started) pendingStart.Add(mb);
				Send(mb, "OnEnable");
			}
			else if (!run && mb.enableSent)
			{
				mb.enableSent = false;
				Send(mb, "OnDisable");
			}
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			foreach (GameObject g in Hierarchy(go))
			{
				foreach (Component c in g.componentList.ToArray()) Refresh(c);
			}
		}

		// Start for scripts enabled since the last call (and for those their Start adds).
		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] list = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in list)
				{
					if (mb.destroyed || mb.started || !mb.enableSent || !InScene(mb.attachedObject)) continue;
					mb.started = true;
					Send(mb, "Start");
				}
			}
		}

		// Sends a frame message to every running (started, active, enabled) script.
		static void SendToRunning(string message)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (ReferenceEquals(mb, null) || !mb.started || !mb.enableSent || mb.destroyed || !InScene(mb.attachedObject)) continue;
				MethodInfo m = FindMessage(mb.GetType(), message);
				if (m != null) Call(mb, m, null);
			}
		}

		// ---- messages ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<Type, bool> engineFrameCache = new Dictionary<Type, bool>();

		// Methods of that name with 0 or 1 parameter, private ones too, most derived first.
		static MethodInfo[] FindMethods(Type type, string name)
		{
			if (!methodCache.TryGetValue(type, out Dictionary<string, MethodInfo[]> byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				methodCache[type] = byName;
			}
			if (byName.TryGetValue(name, out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				}
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		// A parameterless message method (Awake, Update, ...), or null.
		internal static MethodInfo FindMessage(Type type, string name)
		{
			foreach (MethodInfo m in FindMethods(type, name))
			{
				if (m.GetParameters().Length == 0) return m;
			}
			return null;
		}

		// The method a SendMessage with (or without) a value calls, or null.
		static MethodInfo FindReceiver(Type type, string name, object value, bool hasValue)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in FindMethods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null)
				{
					Type pt = ps[0].ParameterType;
					bool fits = value == null ? !pt.IsValueType || !hasValue : pt.IsInstanceOfType(value);
					if (fits) one = m;
				}
			}
			if (hasValue) return one ?? none;
			return none ?? one;
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m != null) Call(mb, m, null);
		}

		// Calls a script method; an exception is printed and the frame goes on, as in Unity.
		// A method returning IEnumerator runs as a coroutine.
		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return;
			}
			if (result is IEnumerator routine) Scheduler.StartCoroutine(mb, routine);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!InScene(go) || !go.activeInHierarchy) return;
			bool found = false;
			foreach (Component c in go.componentList.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.destroyed) continue;
				MethodInfo m = FindReceiver(mb.GetType(), name, value, hasValue);
				if (m == null) continue;
				found = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				Call(mb, m, args);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- destruction ----

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (t > 0f) timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
			else pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && InScene(mb.attachedObject))
			{
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Send(mb, "OnDisable");
				}
				if (mb.awoken) Send(mb, "OnDestroy");
			}
			if (c.destroyed) return;
			c.destroyed = true;
			if (c is MonoBehaviour m2) Scheduler.Forget(m2);
			if (!ReferenceEquals(c.attachedObject, null)) c.attachedObject.componentList.Remove(c);
		}

		// OnDisable then OnDestroy for the whole hierarchy, then it is gone.
		static void DestroyGameObject(GameObject go)
		{
			bool messages = InScene(go);
			if (messages)
			{
				List<GameObject> before = Hierarchy(go);
				foreach (GameObject g in before)
				{
					foreach (Component c in g.componentList.ToArray())
					{
						if (c is MonoBehaviour mb && mb.enableSent && !mb.destroyed)
						{
							mb.enableSent = false;
							Send(mb, "OnDisable");
						}
					}
				}
				foreach (GameObject g in before)
				{
					foreach (Component c in g.componentList.ToArray())
					{
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
					}
				}
			}
			if (go.destroyed) return;
			Transform p = go.transform.parentTransform;
			if (!ReferenceEquals(p, null)) p.children.Remove(go.transform);
			foreach (GameObject g in Hierarchy(go))
			{
				g.destroyed = true;
				foreach (Component c in g.componentList)
				{
					c.destroyed = true;
					if (c is MonoBehaviour mb)
					{
						mb.enableSent = false;
						Scheduler.Forget(mb);
					}
				}
			}
		}

		// Due timed destroys and every pending destroy (also those OnDestroy adds).
		static void ProcessDestroys()
		{
			for (int i = 0; i < timedDestroy.Count; i++)
			{
				if (timedDestroy[i].Value <= Time.timeD + 1e-9)
				{
					pendingDestroy.Add(timedDestroy[i].Key);
					timedDestroy.RemoveAt(i);
					i--;
				}
			}
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			Compact();
		}

		// ---- scenes ----

		internal static void RequestScene(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingScene = name;
		}

		// Destroys what is not kept, runs the builder, then Awake / OnEnable as in a scene load.
		internal static void LoadScene(string name)
		{
			if (name == null || !scenes.TryGetValue(name, out Action builder))
				throw new ArgumentException("no scene named " + name);
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (InScene(go) && go.transform.parentTransform == null && !go.keptOnLoad) DestroyGameObject(go);
			}
			Compact();
			activeScene = name;
			building = true;
			try
			{
				builder();
			}
			finally
			{
				building = false;
			}
			foreach (Component c in components.ToArray()) Refresh(c);
			Compact();
			sceneLoaded?.Invoke(name);
		}

		// ---- the frame ----

		internal static void Frame()
		{
			// Every frame here advances exactly 1/60 s of unscaled time, however long it really
			// took; Unity takes deltaTime from the measured frame time.
			const float dt = 1f / 60f;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTimeD += dt;
			Time.frameDelta = dt * Time.timeScale;
			Time.timeD += Time.frameDelta;

			RunStarts();
			// Fixed steps: FixedUpdate and physics every fixedDeltaTime of game time.
			Time.inFixedStep = true;
			try
			{
				while (Time.fixedDeltaTime > 0f && Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-9)
				{
					Time.fixedTimeD += Time.fixedDeltaTime;
					SendToRunning("FixedUpdate");
					Physics2D.EngineStep(Time.fixedDeltaTime);
				}
			}
			finally
			{
				Time.inFixedStep = false;
			}
			MouseMessages();
			RunStarts();
			SendToRunning("Update");
			Scheduler.RunInvokes();
			Scheduler.RunCoroutines();
			SendToRunning("LateUpdate");
			EngineFrames(Time.frameDelta);
			Scheduler.RunEndOfFrame();
			ProcessDestroys();
			if (pendingScene != null) LoadScene(pendingScene);
			Input.EndFrame();
		}

		static void EngineFrames(float dt)
		{
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !InScene(c.attachedObject) || !HasEngineFrame(c.GetType())) continue;
				if (c is Behaviour b && !b.enabledFlag) continue;
				if (!c.attachedObject.activeInHierarchy) continue;
				c.EngineFrame(dt);
			}
		}

		static bool HasEngineFrame(Type type)
		{
			if (!engineFrameCache.TryGetValue(type, out bool has))
			{
				MethodInfo m = type.GetMethod("EngineFrame", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				has = m != null && m.DeclaringType != typeof(Component);
				engineFrameCache[type] = has;
			}
			return has;
		}

		// OnMouse messages as Unity sends them, to the topmost collider under the mouse.
		static void MouseMessages()
		{
			GameObject hit = MouseTarget();
			if (Input.GetMouseButtonDown(0))
			{
				if (hit != null)
				{
					mousePressed = hit;
					SendMouse(hit, "OnMouseDown");
				}
			}
			else if (!Input.GetMouseButton(0))
			{
				if (mousePressed != null)
				{
					GameObject pressed = mousePressed;
					mousePressed = null;
					if (pressed == hit) SendMouse(pressed, "OnMouseUpAsButton");
					SendMouse(pressed, "OnMouseUp");
				}
			}
			else if (mousePressed != null)
			{
				SendMouse(mousePressed, "OnMouseDrag");
			}

			if (hit == mouseHover)
			{
				if (hit != null) SendMouse(hit, "OnMouseOver");
			}
			else
			{
				if (mouseHover != null) SendMouse(mouseHover, "OnMouseExit");
				if (hit != null)
				{
					SendMouse(hit, "OnMouseEnter");
					SendMouse(hit, "OnMouseOver");
				}
			}
			mouseHover = hit;
		}

		static void SendMouse(GameObject go, string message)
		{
			SendMessage(go, message, null, false, SendMessageOptions.DontRequireReceiver);
		}

		// Topmost enabled collider under the mouse: smallest z, then latest added.
		static GameObject MouseTarget()
		{
			Camera cam = Camera.main;
			Vector3 world = cam != null ? cam.ScreenToWorldPoint(Input.mousePosition) : Camera.DefaultScreenToWorld(Input.mousePosition);
			Vector2 point = new Vector2(world.x, world.y);
			Collider2D best = null;
			float bestZ = 0f;
			foreach (Component c in components.ToArray())
			{
				Collider2D col = c as Collider2D;
				if (ReferenceEquals(col, null) || col.destroyed || !col.enabledFlag || !InScene(col.attachedObject)) continue;
				if (!col.attachedObject.activeInHierarchy || !col.OverlapPoint(point)) continue;
				float z = col.transform.position.z;
				if (ReferenceEquals(best, null) || z < bestZ || (z == bestZ && col.engineSerial > best.engineSerial))
				{
					best = col;
					bestZ = z;
				}
			}
			return ReferenceEquals(best, null) ? null : best.attachedObject;
		}

		// ---- reset ----

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (InScene(go) && go.transform.parentTransform == null) DestroyGameObject(go);
			}
			objects.Clear();
			components.Clear();
			pendingStart.Clear();
			pendingDestroy.Clear();
			timedDestroy.Clear();
			pendingScene = null;
			activeScene = "";
			building = false;
			mouseHover = null;
			mousePressed = null;
			Scheduler.Clear();
			Time.Reset();
			Input.Reset();
			// On every reset this stub restarts the random generator from the same fixed seed, so
			// runs repeat; Unity seeds it differently on each run.
			Random.InitState(12345);
		}
	}
}
