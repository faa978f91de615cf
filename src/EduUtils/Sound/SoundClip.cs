using UnityEngine;

namespace EduUtils
{
	namespace Sound
	{
		/// <summary>
		/// An AudioClip registered with the SoundManager on one layer. Each Play starts a new
		/// AudibleSound, so the same clip can sound several times at once.
		/// </summary>
		public class SoundClip
		{
			internal readonly AudioClip clip;
			internal readonly SoundLayer layer;
			private readonly SoundManager manager;

			internal SoundClip (SoundManager manager, AudioClip clip, SoundLayer layer)
			{
				this.manager = manager;
				this.clip = clip;
				this.layer = layer;
			}

			public AudibleSound Play ()
			{
				return manager.Play (this);
			}
		}
	}
}
