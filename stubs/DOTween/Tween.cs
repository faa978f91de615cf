// Replacement for DOTween (DG.Tweening): Tween and Tweener, a small working subset written from the calls in src/.
using System;

namespace DG.Tweening
{
	// One running animation. It waits its delay, takes its start value, then plays its loops with
	// game time (see DOTween.Step). Finished or killed tweens are dropped; a tween whose target
	// (a UnityEngine.Object) was destroyed dies silently.
	public abstract class Tween
	{
		internal object target;
		internal object id;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.Unset;
		internal TweenCallback onComplete;

		internal bool playing = true;
		internal bool started;
		internal bool killed;
		float delayElapsed;
		float elapsed;

		// Takes the start value from the target.
		internal abstract void Begin();

		// Sets the target for eased progress t (0 at start value, 1 at end value).
		internal abstract void Apply(float t);

		internal bool TargetAlive()
		{
			UnityEngine.Object unityTarget = target as UnityEngine.Object;
			return (object)unityTarget == null || unityTarget != null;
		}

		internal bool Matches(object targetOrId)
		{
			return ReferenceEquals(target, targetOrId) || (id != null && id.Equals(targetOrId));
		}

		float TotalDuration
		{
			get { return duration * loops; }
		}

		void StartNow()
		{
			started = true;
			Begin();
		}

		// Advances by dt seconds of game time; returns the callback to run when the tween has just
		// completed, else null.
		internal TweenCallback Advance(float dt)
		{
			if (killed || !playing)
				return null;
			if (!TargetAlive())
			{
				killed = true;
				return null;
			}
			if (!started)
			{
				delayElapsed += dt;
				if (delayElapsed < delay)
					return null;
				dt = delayElapsed - delay;
				StartNow();
			}
			elapsed += dt;
			return Render();
		}

		// Applies the value for the current elapsed time; completes the tween after its last loop.
		TweenCallback Render()
		{
			int loop;
			float fraction;
			bool done = loops >= 0 && elapsed >= TotalDuration;
			if (done)
			{
				loop = loops - 1;
				fraction = 1f;
			}
			else if (duration <= 0f)
			{
				loop = 0;
				fraction = 1f;
			}
			else
			{
				loop = (int)(elapsed / duration);
				fraction = (elapsed - loop * duration) / duration;
			}
			ApplyLoop(loop, fraction);
			if (!done)
				return null;
			killed = true;
			return onComplete;
		}

		void ApplyLoop(int loop, float fraction)
		{
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				fraction = 1f - fraction;
			Apply(EaseCurves.Evaluate(ease == Ease.Unset ? DOTween.defaultEaseType : ease, fraction));
		}

		// Moves to the given time (delay not counted) and pauses there, or plays on when andPlay.
		// Reaching the end completes the tween.
		public void Goto(float to, bool andPlay = false)
		{
			if (killed)
				return;
			if (!TargetAlive())
			{
				killed = true;
				return;
			}
			if (!started)
				StartNow();
			elapsed = Math.Max(0f, loops >= 0 ? Math.Min(to, TotalDuration) : to);
			playing = andPlay;
			TweenCallback callback = Render();
			if (callback != null)
				callback();
		}

		// Stops the tween for good. With complete, it first jumps to its end value (the end of the
		// current loop for an infinite one) and runs OnComplete.
		public void Kill(bool complete = false)
		{
			if (killed)
				return;
			killed = true;
			if (!complete || !TargetAlive())
				return;
			if (!started)
				StartNow();
			if (loops >= 0)
				ApplyLoop(loops - 1, 1f);
			else
				ApplyLoop(duration > 0f ? (int)(elapsed / duration) : 0, 1f);
			if (onComplete != null)
				onComplete();
		}

		internal void SetPlaying(bool value)
		{
			playing = value;
		}
	}

	// A tween of one value of one target; the shortcut methods give it how to read and set it.
	public class Tweener : Tween
	{
		internal Action begin;
		internal Action<float> apply;

		internal Tweener(object target, float duration, Action begin, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
			DOTween.Add(this);
		}

		internal override void Begin()
		{
			begin();
		}

		internal override void Apply(float t)
		{
			apply(t);
		}
	}

	static class EaseCurves
	{
		internal static float Evaluate(Ease ease, float t)
		{
			const float halfPi = MathF.PI / 2f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - MathF.Cos(t * halfPi);
				case Ease.OutSine: return MathF.Sin(t * halfPi);
				case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) * (2f - 2f * t) / 2f;
				default: return t * (2f - t); // OutQuad
			}
		}
	}
}
