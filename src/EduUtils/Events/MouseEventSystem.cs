using UnityEngine;
using UnityEngine.Events;

namespace EduUtils
{
	namespace Events
	{
		/// <summary>
		/// Mouse events whose handlers receive the GameObject this component sits on.
		/// </summary>
		public class MouseEventSystem : MouseEventDispatcher
		{
			public event UnityAction<GameObject, MouseEventType> MouseEvent;

			protected override void raise (MouseEventType type)
			{
				if (MouseEvent != null)
					MouseEvent (gameObject, type);
			}
		}
	}
}
