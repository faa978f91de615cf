using UnityEngine;

namespace EduUtils
{
	namespace Interface
	{
		/// <summary>
		/// The button that leaves a game: a click on its collider calls doExit. canExit is there for
		/// doExit to clear, so that only the first exit counts.
		/// </summary>
		public abstract class GameCloseButton : MonoBehaviour
		{
			public bool canExit = true;

			protected abstract void doExit ();

			protected void OnMouseUpAsButton ()
			{
				if (isActiveAndEnabled)
					doExit ();
			}
		}
	}
}
