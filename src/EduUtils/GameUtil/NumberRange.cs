namespace EduUtils
{
	namespace GameUtil
	{
		/// <summary>
		/// A range of numbers from min to max, set in the scene.
		/// </summary>
		[System.Serializable]
		public class NumberRange
		{
			public float min;
			public float max;
		}
	}
}
