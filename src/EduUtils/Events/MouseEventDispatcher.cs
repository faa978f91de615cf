using UnityEngine;

namespace EduUtils
{
	namespace Events
	{
		/// <summary>
		/// Turns the OnMouse messages of its object's collider into dispatchMouse calls: DOWN on
		/// press, PRESSED each frame while held, UP on release, CLICK on release over the object,
		/// ENTER, OVER and EXIT as the pointer moves. Nothing is dispatched while the component is
		/// disabled or its object inactive.
		/// </summary>
		public abstract class MouseEventDispatcher : MonoBehaviour, IMouseEventSystem
		{
			public bool entered { get; set; }

			public bool canProces {
				get { return isActiveAndEnabled; }
			}

			public void dispatchMouse (MouseEventType type)
			{
				if (canProces)
					raise (type);
			}

			/// <summary>
			/// Hands one event to the subclass's listeners.
			/// </summary>
			protected abstract void raise (MouseEventType type);

			protected void OnMouseDown ()
			{
				dispatchMouse (MouseEventType.DOWN);
			}

			protected void OnMouseDrag ()
			{
				dispatchMouse (MouseEventType.PRESSED);
			}

			protected void OnMouseUp ()
			{
				dispatchMouse (MouseEventType.UP);
			}

			protected void OnMouseUpAsButton ()
			{
				dispatchMouse (MouseEventType.CLICK);
			}

			protected void OnMouseEnter ()
			{
				entered = true;
				dispatchMouse (MouseEventType.ENTER);
			}

			protected void OnMouseOver ()
			{
				dispatchMouse (MouseEventType.OVER);
			}

			protected void OnMouseExit ()
			{
				entered = false;
				dispatchMouse (MouseEventType.EXIT);
			}
		}
	}
}
