using UnityEngine;

namespace EduUtils
{
	namespace Visual
	{
		/// <summary>
		/// A speed given as distance covered in time; calcTime gives how long a move at that speed
		/// takes.
		/// </summary>
		[System.Serializable]
		public class TimeCalculator
		{
			public float distance;
			public float time;

			public TimeCalculator (float distance, float time)
			{
				this.distance = distance;
				this.time = time;
			}

			/// <summary>
			/// The time to go from a to b.
			/// </summary>
			public float calcTime (Vector3 a, Vector3 b)
			{
				return Vector3.Distance (a, b) * time / distance;
			}
		}
	}
}
