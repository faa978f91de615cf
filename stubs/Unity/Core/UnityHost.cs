// The host's handle on the Unity stand-in: scenes, prefabs, frames, input and output. Not part of Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class UnityHost
	{
		// Destroys every object (kept ones too), sets time, frames and input back to zero and the scene name
		// to "", and reseeds Random with a fixed seed so runs repeat. Registered scenes stay.
		public static void Reset()
		{
			Engine.Reset();
		}

		// The builder makes the scene's objects in code; it runs on each load of that name.
		public static void RegisterScene(string name, Action builder)
		{
			if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
			Engine.scenes[name] = builder;
		}

		public static bool HasScene(string name)
		{
			return name != null && Engine.scenes.ContainsKey(name);
		}

		// Immediate: destroys the objects not kept by DontDestroyOnLoad, runs the builder (components
		// added meanwhile wait), then Awake / OnEnable as in a scene load. Unknown name: ArgumentException.
		public static void LoadScene(string name)
		{
			Engine.LoadScene(name);
		}

		// Raised after each load, by the host or by SceneManager.LoadScene.
		public static event Action<string> SceneLoaded
		{
			add { Engine.sceneLoaded += value; }
			remove { Engine.sceneLoaded -= value; }
		}

		// go and its children become an asset: out of the scene, no messages, found by nothing.
		// Instantiate puts copies of it into the scene.
		public static void MarkPrefab(GameObject go)
		{
			Engine.MarkPrefab(go);
		}

		// One frame of 1/60 s.
		public static void Frame()
		{
			Engine.Frame();
		}

		// Frames until that much game time has passed.
		public static void Run(float seconds)
		{
			if (Time.timeScale <= 0f)
			{
				int frames = (int)Math.Round(seconds * 60f);
				for (int i = 0; i < frames; i++) Engine.Frame();
				return;
			}
			double end = Time.timeD + seconds;
			while (Time.timeD + 1e-6 < end) Engine.Frame();
		}

		// Screen pixels, origin bottom left (1280x720).
		public static void SetMousePosition(Vector3 screen)
		{
			Input.SetMousePosition(screen);
		}

		// A press or release between frames is seen as Down / Up in the next frame.
		public static void SetMouseButton(int button, bool down)
		{
			Input.SetMouseButton(button, down);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		// Scene roots (not prefabs, not hidden), creation order.
		public static IEnumerable<GameObject> RootObjects
		{
			get { return Engine.RootObjects(); }
		}

		// Where Debug.Log, sounds and analytics print; Console.WriteLine by default.
		public static Action<string> Output
		{
			get { return Engine.output; }
			set { Engine.output = value; }
		}

		// Live scene components of type T (prefabs excluded, inactive and hidden ones included).
		internal static IEnumerable<T> SceneComponents<T>()
		{
			return Engine.SceneComponents<T>();
		}
	}
}
