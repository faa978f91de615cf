using EduUtils.Visual;

namespace EduUtils
{
	namespace Events
	{
		/// <summary>
		/// Mouse events whose handlers receive the ObjectSequence of this object.
		/// </summary>
		public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
		{
		}
	}
}
