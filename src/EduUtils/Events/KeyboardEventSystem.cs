using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils
{
	namespace Events
	{
		/// <summary>
		/// Watches the keys it is given and reports them each frame through KeyBoardEvent: DOWN when
		/// pressed, PRESSED every following frame it is held, UP when released. A key mapped with
		/// addMap reports as its target key, and the target counts as held while any of its keys
		/// is. It lives on a hidden object of the current scene, so a scene load drops its keys and
		/// listeners.
		/// </summary>
		public class KeyboardEventSystem : MonoBehaviour
		{
			private static KeyboardEventSystem instance;

			public event UnityAction<KeyboardEventType, KeyCode> KeyBoardEvent;

			/// <summary>
			/// Reported key, and the keys on the keyboard that stand for it.
			/// </summary>
			private readonly Dictionary<KeyCode, List<KeyCode>> sources = new Dictionary<KeyCode, List<KeyCode>> ();
			private readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();

			public static KeyboardEventSystem getInstance ()
			{
				if (instance == null) {
					GameObject go = new GameObject ("KeyboardEventSystem");
					go.hideFlags = HideFlags.HideInHierarchy;
					instance = go.AddComponent<KeyboardEventSystem> ();
				}
				return instance;
			}

			public void addKey (KeyCode key)
			{
				addMap (key, key);
			}

			/// <summary>
			/// Makes key report as target.
			/// </summary>
			public void addMap (KeyCode key, KeyCode target)
			{
				List<KeyCode> keys;
				if (!sources.TryGetValue (target, out keys)) {
					keys = new List<KeyCode> ();
					sources [target] = keys;
				}
				if (!keys.Contains (key))
					keys.Add (key);
			}

			private void Update ()
			{
				foreach (KeyValuePair<KeyCode, List<KeyCode>> pair in new List<KeyValuePair<KeyCode, List<KeyCode>>> (sources)) {
					bool down = false, now = false;
					foreach (KeyCode key in pair.Value) {
						down |= Input.GetKeyDown (key);
						now |= Input.GetKey (key);
					}
					bool before = held.Contains (pair.Key);
					// A press and release within one frame still gives DOWN then UP.
					if (!before && (now || down))
						dispatch (KeyboardEventType.DOWN, pair.Key);
					else if (before && now)
						dispatch (KeyboardEventType.PRESSED, pair.Key);
					if ((before || down) && !now)
						dispatch (KeyboardEventType.UP, pair.Key);
					if (now)
						held.Add (pair.Key);
					else
						held.Remove (pair.Key);
				}
			}

			private void dispatch (KeyboardEventType type, KeyCode key)
			{
				if (KeyBoardEvent != null)
					KeyBoardEvent (type, key);
			}
		}
	}
}
