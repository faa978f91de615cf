// Stand-in for Unity's coroutine and Invoke machinery: steps coroutines and delayed calls with game time.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scheduler
	{
		internal enum WaitKind { NextFrame, Seconds, Coroutine, EndOfFrame }

		sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal MethodInfo info;
			internal double due;
			internal float rate; // < 0: once
			internal bool cancelled;
		}

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// In this stub a null routine only logs an error and returns null. Unity's
			// StartCoroutine throws a NullReferenceException instead.
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			GameObject go = owner.gameObject;
			if (owner.destroyed || ReferenceEquals(go, null) || go.destroyed || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine to its next yield; nested IEnumerators run at once.
		static void Step(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			while (!c.done)
			{
				if (c.stack.Count == 0)
				{
					c.done = true;
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				if (y is WaitForSeconds w)
				{
					c.wait = WaitKind.Seconds;
					c.resumeTime = Time.timeD + w.seconds;
				}
				else if (y is Coroutine other)
				{
					c.wait = WaitKind.Coroutine;
					c.waitFor = other;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.wait = WaitKind.EndOfFrame;
				}
				else
				{
					c.wait = WaitKind.NextFrame;
				}
				return;
			}
		}

		static bool Alive(Coroutine c)
		{
			if (c.done) return false;
			MonoBehaviour o = c.owner;
			if (o.destroyed || ReferenceEquals(o.attachedObject, null) || o.attachedObject.destroyed || !o.attachedObject.activeInHierarchy)
			{
				c.done = true;
				return false;
			}
			return true;
		}

		// After Update: resumes coroutines whose wait is over (not those stepped this frame).
		internal static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!Alive(c) || c.steppedFrame == Time.frameCount) continue;
				bool ready;
				switch (c.wait)
				{
					case WaitKind.Seconds: ready = Time.timeD + 1e-9 >= c.resumeTime; break;
					case WaitKind.Coroutine: ready = c.waitFor == null || c.waitFor.done; break;
					case WaitKind.EndOfFrame: ready = false; break;
					default: ready = true; break;
				}
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void RunEndOfFrame()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.wait == WaitKind.EndOfFrame && Alive(c))
				{
					c.wait = WaitKind.NextFrame;
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && ReferenceEquals(routine.owner, owner)) routine.done = true;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner) && ReferenceEquals(c.routine, routine)) c.done = true;
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner)) c.done = true;
			}
		}

		// ---- Invoke ----

		internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
		{
			MethodInfo info = Engine.FindMessage(owner.GetType(), method);
			if (info == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.info = info;
			e.due = Time.timeD + (time > 0f ? time : 0f);
			e.rate = rate;
			invokes.Add(e);
		}

		// After Update: calls due Invokes (those added meanwhile wait for the next frame).
		internal static void RunInvokes()
		{
			InvokeEntry[] list = invokes.OrderBy(e => e.due).ToArray();
			foreach (InvokeEntry e in list)
			{
				if (e.cancelled || e.owner.destroyed) { e.cancelled = true; continue; }
				if (e.due > Time.timeD + 1e-9) continue;
				if (e.rate > 0f) e.due += e.rate;
				else e.cancelled = true;
				Engine.Call(e.owner, e.info, null);
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in invokes)
			{
				if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in invokes)
			{
				if (!e.cancelled && ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
			}
			return false;
		}

		// A destroyed script: its coroutines and Invokes end.
		internal static void Forget(MonoBehaviour owner)
		{
			StopAllCoroutines(owner);
			CancelInvoke(owner, null);
		}

		internal static void Clear()
		{
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
			invokes.Clear();
		}
	}
}
