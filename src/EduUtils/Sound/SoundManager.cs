using System;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils
{
	namespace Sound
	{
		/// <summary>
		/// Plays registered clips on the layers BACKGROUND, SFX and VOICE. It lives on a hidden
		/// object of the current scene, one AudioSource per playing sound, so a scene load silences
		/// it; getInstance makes a new one when needed. Scripts call reset in Start to drop the
		/// sounds and layer volumes left from before.
		/// </summary>
		public class SoundManager : MonoBehaviour
		{
			private static SoundManager instance;

			private Dictionary<string, SoundLayer> layers = newLayers ();
			private readonly List<AudibleSound> sounds = new List<AudibleSound> ();

			public static SoundManager getInstance ()
			{
				if (instance == null) {
					GameObject go = new GameObject ("SoundManager");
					go.hideFlags = HideFlags.HideInHierarchy;
					instance = go.AddComponent<SoundManager> ();
				}
				return instance;
			}

			/// <summary>
			/// Stops every sound and gives fresh layers at volume 1; clips added before keep their old
			/// layers.
			/// </summary>
			public static void reset ()
			{
				if (instance == null)
					return;
				instance.StopAll ();
				instance.layers = newLayers ();
			}

			private static Dictionary<string, SoundLayer> newLayers ()
			{
				Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer> ();
				foreach (string name in new string[] { SoundLayer.BACKGROUND, SoundLayer.SFX, SoundLayer.VOICE })
					layers [name] = new SoundLayer ();
				return layers;
			}

			/// <summary>
			/// Throws ArgumentException for a name other than BACKGROUND, SFX or VOICE.
			/// </summary>
			public SoundLayer getLayerByName (string name)
			{
				SoundLayer layer;
				if (name == null || !layers.TryGetValue (name, out layer))
					throw new ArgumentException ("no sound layer named " + name);
				return layer;
			}

			public SoundClip addSound (AudioClip clip, string layerName)
			{
				if (clip == null)
					throw new ArgumentNullException ("clip");
				return new SoundClip (this, clip, getLayerByName (layerName));
			}

			public AudibleSound Play (SoundClip soundClip)
			{
				AudioSource source = gameObject.AddComponent<AudioSource> ();
				source.clip = soundClip.clip;
				AudibleSound sound = new AudibleSound (soundClip, source);
				sound.applyVolume ();
				sounds.Add (sound);
				soundClip.layer.playing.Add (sound);
				source.Play ();
				return sound;
			}

			public bool IsPlaying (SoundClip soundClip)
			{
				foreach (AudibleSound sound in sounds)
					if (sound.soundClip == soundClip && sound.isPlaying)
						return true;
				return false;
			}

			/// <summary>
			/// Stops every sound; none of them raises SoundComplete.
			/// </summary>
			public void StopAll ()
			{
				foreach (AudibleSound sound in sounds.ToArray ()) {
					sound.Stop ();
					release (sound);
				}
			}

			private void release (AudibleSound sound)
			{
				sounds.Remove (sound);
				sound.soundClip.layer.playing.Remove (sound);
				if (sound.source != null)
					Destroy (sound.source);
				sound.source = null;
			}

			/// <summary>
			/// A sound whose source has stopped is over: it raises SoundComplete unless it was
			/// stopped on purpose.
			/// </summary>
			private void Update ()
			{
				foreach (AudibleSound sound in sounds.ToArray ()) {
					if (sound.stopped || sound.source == null) {
						release (sound);
					} else if (!sound.source.isPlaying) {
						release (sound);
						sound.complete ();
					}
				}
			}
		}
	}
}
