// Replacement for DOTween (DG.Tweening): the DOTween class and its hidden updater, a small working subset written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
	// Keeps the live tweens and advances them once per frame with Time.deltaTime, from a hidden
	// behaviour created with the first tween.
	public static class DOTween
	{
		// The ease of tweens given none.
		public static Ease defaultEaseType = Ease.OutQuad;

		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenUpdater updater;

		internal static void Add(Tween tween)
		{
			if (updater == null)
			{
				// A new updater means the old one was destroyed (the host reset); what it ran is gone.
				tweens.RemoveAll(t => !t.TargetAlive());
				GameObject go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideAndDontSave;
				UnityEngine.Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<DOTweenUpdater>();
			}
			tweens.Add(tween);
		}

		// Advances every tween present at the start of the step, in creation order, so a tween
		// created by a callback waits for the next frame. A callback that throws does not stop the
		// others; the first exception is thrown again at the end.
		internal static void Step(float dt)
		{
			Exception error = null;
			foreach (Tween tween in tweens.ToArray())
			{
				try
				{
					TweenCallback completed = tween.Advance(dt);
					if (completed != null)
						completed();
				}
				catch (Exception e)
				{
					if (error == null)
						error = e;
				}
			}
			tweens.RemoveAll(t => t.killed);
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}

		// Kills the tweens whose target or id is targetOrId; with complete they first jump to their end
		// and run OnComplete. Returns how many were killed.
		public static int Kill(object targetOrId, bool complete = false)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.killed || !tween.Matches(targetOrId))
					continue;
				tween.Kill(complete);
				count++;
			}
			return count;
		}

		// Kills every tween; with complete they first jump to their end and run OnComplete.
		public static int KillAll(bool complete = false)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.killed)
					continue;
				tween.Kill(complete);
				count++;
			}
			return count;
		}

		// Pauses the tweens whose target or id is targetOrId.
		public static int Pause(object targetOrId)
		{
			return SetPlaying(targetOrId, false);
		}

		// Resumes the paused tweens whose target or id is targetOrId.
		public static int Play(object targetOrId)
		{
			return SetPlaying(targetOrId, true);
		}

		static int SetPlaying(object targetOrId, bool playing)
		{
			int count = 0;
			foreach (Tween tween in tweens)
			{
				if (tween.killed || tween.playing == playing || !tween.Matches(targetOrId))
					continue;
				tween.SetPlaying(playing);
				count++;
			}
			return count;
		}
	}

	// The hidden behaviour whose Update advances the tweens.
	internal class DOTweenUpdater : MonoBehaviour
	{
		void Update()
		{
			DOTween.Step(Time.deltaTime);
		}
	}
}
