using UnityEngine;
using UnityEngine.Events;

namespace EduUtils
{
	namespace Common
	{
		/// <summary>
		/// A place a tween set up on an object can call back to: a tween's callback calls
		/// Dispatch, and code listening to TweenCallback hears it.
		/// </summary>
		public class TweenCallbackHelper : MonoBehaviour
		{
			public event UnityAction<TweenCallbackHelper> TweenCallback;

			public void Dispatch ()
			{
				if (TweenCallback != null)
					TweenCallback (this);
			}
		}
	}
}
