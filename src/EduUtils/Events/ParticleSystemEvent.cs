using UnityEngine;
using UnityEngine.Events;

namespace EduUtils
{
	namespace Events
	{
		/// <summary>
		/// Raises ParticleSystemDone once, in the first Update after every ParticleSystem on its
		/// object and children has stopped being alive (at once if there is none).
		/// </summary>
		public class ParticleSystemEvent : MonoBehaviour
		{
			public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

			private bool done;

			protected void Update ()
			{
				if (done)
					return;
				foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem> ())
					if (system.IsAlive ())
						return;
				done = true;
				if (ParticleSystemDone != null)
					ParticleSystemDone (this);
				onDone ();
			}

			/// <summary>
			/// Runs after the listeners have heard ParticleSystemDone.
			/// </summary>
			protected virtual void onDone ()
			{
			}
		}
	}
}
