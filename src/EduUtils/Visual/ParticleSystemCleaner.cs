using UnityEngine;
using EduUtils.Events;

namespace EduUtils
{
	namespace Visual
	{
		/// <summary>
		/// Sits on an effect object: when its particle systems end it raises ParticleSystemDone and
		/// destroys the object.
		/// </summary>
		public class ParticleSystemCleaner : ParticleSystemEvent
		{
			protected override void onDone ()
			{
				Destroy (gameObject);
			}
		}
	}
}
