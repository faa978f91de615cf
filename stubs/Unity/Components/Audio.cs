// Stand-in for Unity's audio (AudioClip, AudioSource): no sound; a source plays for its clip's
// length of game time, or loops, and prints what it starts through UnityHost.Output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		readonly float seconds;

		/// <summary>Host API: a silent clip of length seconds.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			seconds = length;
		}

		public float length { get { return seconds; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;

		// Run state, not copied by Instantiate: a clone starts silent.
		[NonSerialized] bool playing;
		[NonSerialized] bool paused;
		[NonSerialized] float position;
		[NonSerialized] int lastFrame = int.MinValue;
		// Seconds left of each one-shot still sounding.
		[NonSerialized] List<float> oneShots = new List<float>();

		/// <summary>Playing the clip (not paused) or a one-shot; false once the object is gone or inactive.</summary>
		public bool isPlaying
		{
			get
			{
				if (this == null || !isActiveAndEnabled)
				{
					Halt();
					return false;
				}
				return (playing && !paused) || oneShots.Count > 0;
			}
		}

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get { return position; }
			set { position = Mathf.Max(value, 0f); }
		}

		public void Play()
		{
			if (clip == null || this == null || !isActiveAndEnabled)
				return;
			playing = true;
			paused = false;
			position = 0f;
			lastFrame = Time.frameCount;
			Print(clip);
		}

		public void Stop()
		{
			Halt();
		}

		public void Pause()
		{
			if (playing)
				paused = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || this == null || !isActiveAndEnabled)
				return;
			oneShots.Add(clip.length);
			lastFrame = Time.frameCount;
			UnityHost.Output?.Invoke("[sound] " + clip.name);
		}

		void Print(AudioClip c)
		{
			UnityHost.Output?.Invoke("[sound] " + c.name + (loop ? " (loop)" : ""));
		}

		void Halt()
		{
			playing = false;
			paused = false;
			position = 0f;
			oneShots.Clear();
		}

		/// <summary>The audio clock: advances the clip and ends it at its length unless it loops.</summary>
		internal override void EngineFrame(float dt)
		{
			int frame = Time.frameCount;
			bool resumed = lastFrame != frame && lastFrame != frame - 1;
			lastFrame = frame;
			if (resumed)
			{
				// Not counted last frame: the object was inactive or the source disabled, which stops it.
				Halt();
				return;
			}
			const float eps = 0.0001f;
			for (int i = oneShots.Count - 1; i >= 0; i--)
			{
				oneShots[i] -= dt;
				if (oneShots[i] <= eps)
					oneShots.RemoveAt(i);
			}
			if (!playing || paused)
				return;
			position += dt * Mathf.Abs(pitch);
			float length = clip != null ? clip.length : 0f;
			if (position < length - eps)
				return;
			if (loop && length > 0f)
				position = Mathf.Max(position - length, 0f);
			else if (!loop)
			{
				playing = false;
				position = 0f;
			}
		}
	}
}
