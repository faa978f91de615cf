using UnityEngine;
using UnityEngine.Events;

namespace EduUtils
{
	namespace Events
	{
		/// <summary>
		/// Mouse events whose handlers receive the T component of this object, looked up at each
		/// event.
		/// </summary>
		public class GenericMouseEvent<T> : MouseEventDispatcher where T : Component
		{
			public event UnityAction<T, MouseEventType> MouseEvent;

			protected override void raise (MouseEventType type)
			{
				if (MouseEvent != null)
					MouseEvent (GetComponent<T> (), type);
			}
		}
	}
}
