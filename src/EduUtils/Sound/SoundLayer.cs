using System.Collections.Generic;
using UnityEngine;

namespace EduUtils
{
	namespace Sound
	{
		/// <summary>
		/// A named group of sounds sharing one volume: BACKGROUND, SFX or VOICE. A change of Volume
		/// reaches the sounds of the layer that are already playing.
		/// </summary>
		public class SoundLayer
		{
			public const string BACKGROUND = "BACKGROUND";
			public const string SFX = "SFX";
			public const string VOICE = "VOICE";

			private float volume = 1f;
			internal readonly List<AudibleSound> playing = new List<AudibleSound> ();

			internal SoundLayer ()
			{
			}

			/// <summary>
			/// From 0 to 1; values outside are clamped.
			/// </summary>
			public float Volume {
				get { return volume; }
				set {
					volume = Mathf.Clamp01 (value);
					foreach (AudibleSound sound in playing)
						sound.applyVolume ();
				}
			}
		}
	}
}
