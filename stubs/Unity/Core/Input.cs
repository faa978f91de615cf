// Stand-in for Unity's UnityEngine.Input: mouse and keys as the host sets them, with per-frame edges.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Input state here changes only through the internal host methods below, not from devices as
	/// in Unity.
	/// </summary>
	public static class Input
	{
		static Vector3 mouse;
		static readonly HashSet<int> buttonsHeld = new HashSet<int>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>();
		static readonly HashSet<int> buttonsUp = new HashSet<int>();
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		// Screen pixels, origin bottom left.
		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool GetMouseButton(int button)
		{
			return buttonsHeld.Contains(button);
		}

		// True in the frame after the host pressed the button.
		public static bool GetMouseButtonDown(int button)
		{
			return buttonsDown.Contains(button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return buttonsUp.Contains(button);
		}

		public static bool GetKey(KeyCode key)
		{
			int b = MouseButtonOf(key);
			return b >= 0 ? GetMouseButton(b) : keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			int b = MouseButtonOf(key);
			return b >= 0 ? GetMouseButtonDown(b) : keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			int b = MouseButtonOf(key);
			return b >= 0 ? GetMouseButtonUp(b) : keysUp.Contains(key);
		}

		static int MouseButtonOf(KeyCode key)
		{
			return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? key - KeyCode.Mouse0 : -1;
		}

		// ---- host side ----

		internal static void SetMousePosition(Vector3 screen)
		{
			mouse = new Vector3(screen.x, screen.y, 0f);
		}

		internal static void SetMouseButton(int button, bool down)
		{
			if (down && buttonsHeld.Add(button)) buttonsDown.Add(button);
			else if (!down && buttonsHeld.Remove(button)) buttonsUp.Add(button);
		}

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && keysHeld.Add(key)) keysDown.Add(key);
			else if (!down && keysHeld.Remove(key)) keysUp.Add(key);
		}

		// End of frame: the edges have been seen.
		internal static void EndFrame()
		{
			buttonsDown.Clear();
			buttonsUp.Clear();
			keysDown.Clear();
			keysUp.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			buttonsHeld.Clear();
			keysHeld.Clear();
			mouse = Vector3.zero;
		}
	}
}
