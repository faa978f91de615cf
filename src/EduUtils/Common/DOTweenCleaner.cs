using UnityEngine;
using DG.Tweening;

namespace EduUtils
{
	namespace Common
	{
		/// <summary>
		/// Kills the tweens running on its object's transform when the object is disabled or
		/// destroyed, so none of them runs on after it.
		/// </summary>
		public class DOTweenCleaner : MonoBehaviour
		{
			private void OnDisable ()
			{
				transform.DOKill ();
			}

			private void OnDestroy ()
			{
				transform.DOKill ();
			}
		}
	}
}
