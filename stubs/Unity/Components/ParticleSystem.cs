// Stand-in for Unity's ParticleSystem: no particles; it is alive for a duration of game time the
// host gives, from its first frame (play on awake) or from Play.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		/// <summary>Host API: seconds of game time the system stays alive once started.</summary>
		public float duration = 1f;
		public bool playOnAwake = true;

		// Run state, not copied by Instantiate: a clone starts afresh.
		[NonSerialized] bool started;
		[NonSerialized] bool playing;
		[NonSerialized] float elapsed;
		[NonSerialized] int lastFrame = int.MinValue;

		/// <summary>Playing, or waiting for its first frame to play on awake.</summary>
		public bool isPlaying
		{
			get
			{
				return playing || (!started && playOnAwake);
			}
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		public bool IsAlive(bool withChildren)
		{
			if (isPlaying)
				return true;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
					if (!ReferenceEquals(child, this) && child.isPlaying)
						return true;
			return false;
		}

		public void Play()
		{
			if (playing)
				return;
			started = true;
			playing = true;
			elapsed = 0f;
			lastFrame = Time.frameCount;
		}

		public void Stop()
		{
			started = true;
			playing = false;
		}

		internal override void EngineFrame(float dt)
		{
			int frame = Time.frameCount;
			bool resumed = lastFrame != frame && lastFrame != frame - 1;
			// Plays on its first frame and again whenever its object is activated; an object
			// that was inactive stopped it.
			if (playOnAwake && (!started || resumed))
			{
				started = true;
				playing = true;
				elapsed = 0f;
			}
			else if (resumed)
			{
				playing = false;
			}
			lastFrame = frame;
			if (!playing)
				return;
			elapsed += dt;
			if (elapsed >= duration - 0.0001f)
				playing = false;
		}
	}
}
