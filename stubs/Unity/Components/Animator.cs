// Stand-in for Unity's Animator: plays nothing; the host can give it animation events, method
// names sent with SendMessage after a time of being enabled, as a clip's events would be.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[Serializable]
		class Event
		{
			public float time;
			public string method;
		}

		// A List field, so Instantiate's copy carries the events to the clone.
		List<Event> events = new List<Event>();

		/// <summary>
		/// Host API: after time seconds of being enabled and active, send method to the object
		/// once. The count starts over each time the animator is enabled or its object activated.
		/// </summary>
		public void AddEvent(float time, string method)
		{
			Event e = new Event();
			e.time = time;
			e.method = method;
			int at = events.FindLastIndex(x => x.time <= time) + 1;
			events.Insert(at, e);
		}

		// Run state, not copied by Instantiate: a clone counts afresh.
		[NonSerialized] int lastFrame = int.MinValue;
		[NonSerialized] float elapsed;

		internal override void EngineFrame(float dt)
		{
			int frame = Time.frameCount;
			float before;
			if (lastFrame == frame - 1 || lastFrame == frame)
			{
				before = elapsed;
			}
			else
			{
				// Not counted last frame: it has just been enabled or activated.
				before = -1f;
				elapsed = 0f;
			}
			lastFrame = frame;
			elapsed += dt;
			const float eps = 0.0001f;
			foreach (Event e in events.ToArray())
			{
				if (e.time <= before + eps || e.time > elapsed + eps)
					continue;
				gameObject.SendMessage(e.method, SendMessageOptions.DontRequireReceiver);
				if (this == null || !isActiveAndEnabled)
					break;
			}
		}
	}
}
