/*
 * Phases a keyboard handler can report: UP, DOWN and PRESSED.
 */
namespace EduUtils
{
		namespace Events
		{
			public enum KeyboardEventType
			{
				UP, 
				DOWN, 
				PRESSED
			}
		}
}
