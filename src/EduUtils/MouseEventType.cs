/*
 * Kinds of mouse event passed to handlers; every handler shown here acts only on CLICK.
 */
namespace EduUtils
{
		namespace Events
		{
				public enum MouseEventType
				{
						CLICK,
						DOUBLE_CLICK,
						OVER,
						ENTER,
						DOWN,
						PRESSED,
						UP,
						EXIT
				}
		}
}
