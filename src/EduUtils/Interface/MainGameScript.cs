using UnityEngine;

namespace EduUtils
{
	namespace Interface
	{
		/// <summary>
		/// Base of every game's main script. die ends the game with a state; what follows is up to
		/// the subclass.
		/// </summary>
		public abstract class MainGameScript : MonoBehaviour
		{
			public abstract void die (int state);
		}
	}
}
