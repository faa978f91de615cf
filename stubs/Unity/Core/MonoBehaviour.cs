// Stand-in for Unity's UnityEngine.MonoBehaviour: scripts, with coroutines and delayed Invoke calls.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by the engine.
		internal bool awoken;
		internal bool enableSent;
		internal bool started;

		// Runs the routine now up to its first yield, then on from the frame loop.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scheduler.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Scheduler.StopCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Scheduler.StopCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Scheduler.StopAllCoroutines(this);
		}

		// Calls the named method of this script after time seconds of game time.
		public void Invoke(string methodName, float time)
		{
			Scheduler.Invoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (repeatRate <= 0.00001f)
			{
				Debug.LogError("Invoke repeat rate has to be larger than 0.00001F)");
				return;
			}
			Scheduler.Invoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Scheduler.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Scheduler.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return Scheduler.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Scheduler.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	// Yielded by a coroutine: resumes it after that much game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Yielded by a coroutine: resumes it at the end of the frame.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal bool done;
		internal int steppedFrame = -1;
		internal Scheduler.WaitKind wait;
		internal double resumeTime;
		internal Coroutine waitFor;

		internal Coroutine()
		{
		}
	}
}
