using UnityEngine;
using UnityEngine.Events;

namespace EduUtils
{
	namespace Events
	{
		/// <summary>
		/// Passes its object's 2D trigger and collision messages on as events. Handlers receive this
		/// component and the other collider.
		/// </summary>
		public class ColliderEventSystem : MonoBehaviour
		{
			public event UnityAction<ColliderEventSystem, Collider2D> TriggerEntered;
			public event UnityAction<ColliderEventSystem, Collider2D> TriggerExited;
			public event UnityAction<ColliderEventSystem, Collider2D> ColliderEntered;

			private void OnTriggerEnter2D (Collider2D other)
			{
				if (TriggerEntered != null)
					TriggerEntered (this, other);
			}

			private void OnTriggerExit2D (Collider2D other)
			{
				if (TriggerExited != null)
					TriggerExited (this, other);
			}

			private void OnCollisionEnter2D (Collision2D collision)
			{
				if (ColliderEntered != null)
					ColliderEntered (this, collision.collider);
			}
		}
	}
}
