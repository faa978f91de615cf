/*
 * Contract for a loading screen that fades in and fades out around an AsyncOperation, and reports
 * through FadeDone.
 */
using UnityEngine.Events;

namespace EduUtils
{
		namespace Interface
		{
			public interface ILoadingScreen
			{
				event UnityAction<ILoadingScreen,int> FadeDone;
				void startFadeIn ();
				void startFadeOut (UnityEngine.AsyncOperation op);
				float getDuration ();
				void forceVisible (bool visible);
			}
		}
}
