/*
 * Contract for objects that track pointer entry and dispatch mouse events by type.
 */
namespace EduUtils
{
	namespace Events
	{
		public interface IMouseEventSystem
		{
			bool entered { get; set; }
			bool canProces { get; }
			void dispatchMouse(MouseEventType type);
		}
	}

}
