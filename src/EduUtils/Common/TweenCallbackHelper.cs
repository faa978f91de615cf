using UnityEngine;

namespace EduUtils
{
	namespace Common
	{
		/// <summary>
		/// A place a tween set up on an object can call back to; TransportController holds one as
		/// its count down.
		/// </summary>
		public class TweenCallbackHelper : MonoBehaviour
		{
		}
	}
}
