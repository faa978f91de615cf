using UnityEngine;
using UnityEngine.Events;

namespace EduUtils
{
	namespace Sound
	{
		/// <summary>
		/// One playing of a SoundClip, on its own AudioSource. SoundComplete is raised when a sound
		/// that does not loop reaches its end; Stop ends it without SoundComplete.
		/// </summary>
		public class AudibleSound
		{
			public event UnityAction<AudibleSound> SoundComplete;

			internal readonly SoundClip soundClip;
			internal AudioSource source;
			internal bool stopped;

			internal AudibleSound (SoundClip soundClip, AudioSource source)
			{
				this.soundClip = soundClip;
				this.source = source;
			}

			/// <summary>
			/// May be set after Play; a looping sound never completes.
			/// </summary>
			public bool loop {
				get { return source != null && source.loop; }
				set {
					if (source != null)
						source.loop = value;
				}
			}

			internal bool isPlaying {
				get { return !stopped && source != null && source.isPlaying; }
			}

			public void Stop ()
			{
				if (stopped)
					return;
				stopped = true;
				if (source != null)
					source.Stop ();
			}

			internal void applyVolume ()
			{
				if (source != null)
					source.volume = soundClip.layer.Volume;
			}

			internal void complete ()
			{
				if (SoundComplete != null)
					SoundComplete (this);
			}
		}
	}
}
