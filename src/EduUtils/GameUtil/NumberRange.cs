namespace EduUtils
{
	namespace GameUtil
	{
		/// <summary>
		/// A range of numbers set in the scene; RecyclerGame holds its correctRanges, which it never reads.
		/// </summary>
		[System.Serializable]
		public class NumberRange
		{
		}
	}
}
