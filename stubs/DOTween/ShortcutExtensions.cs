// Replacement for DOTween (DG.Tweening): the DO... shortcut methods on Unity objects, a small working subset written from the calls in src/.
using System;
using UnityEngine;

namespace DG.Tweening
{
	// Each shortcut makes a tween whose target is the object it is called on. Start values are
	// taken when the tween starts (after its delay).
	public static class ShortcutExtensions
	{
		// --- Transform: world position ---

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 start = Vector3.zero;
			return new Tweener(target, duration,
				() => start = target.position,
				t => target.position = Snap(Lerp(start, endValue, t), snapping));
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOMoveAxis(target, 0, endValue, duration, snapping);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOMoveAxis(target, 1, endValue, duration, snapping);
		}

		// Moves one axis of the world position, leaving the others free.
		static Tweener DOMoveAxis(Transform target, int axis, float endValue, float duration, bool snapping)
		{
			float start = 0f;
			return new Tweener(target, duration,
				() => start = target.position[axis],
				t =>
				{
					Vector3 p = target.position;
					p[axis] = Snap(Lerp(start, endValue, t), snapping);
					target.position = p;
				});
		}

		// Moves by an amount, adding only its own change each frame so it combines with other moves.
		public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
		{
			return BlendableMoveBy(target, false, byValue, duration, snapping);
		}

		public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
		{
			return BlendableMoveBy(target, true, byValue, duration, snapping);
		}

		static Tweener BlendableMoveBy(Transform target, bool local, Vector3 byValue, float duration, bool snapping)
		{
			Vector3 applied = Vector3.zero;
			return new Tweener(target, duration,
				() => applied = Vector3.zero,
				t =>
				{
					Vector3 now = Snap(byValue * t, snapping);
					if (local)
						target.localPosition += now - applied;
					else
						target.position += now - applied;
					applied = now;
				});
		}

		// Follows the waypoints in straight segments at even speed, from the position at start.
		// CatmullRom paths are followed the same way; the path mode is ignored.
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			Vector3[] points = null;
			float[] lengths = null;
			float total = 0f;
			return new Tweener(target, duration,
				() =>
				{
					points = new Vector3[path.Length + 1];
					points[0] = target.position;
					Array.Copy(path, 0, points, 1, path.Length);
					lengths = new float[points.Length];
					total = 0f;
					for (int i = 1; i < points.Length; i++)
					{
						total += Vector3.Distance(points[i - 1], points[i]);
						lengths[i] = total;
					}
				},
				t =>
				{
					float distance = t * total;
					int i = 1;
					while (i < points.Length - 1 && lengths[i] < distance)
						i++;
					if (i >= points.Length)
						return;
					float segment = lengths[i] - lengths[i - 1];
					float f = segment > 0f ? (distance - lengths[i - 1]) / segment : 1f;
					target.position = Lerp(points[i - 1], points[i], f);
				});
		}

		// --- Transform: scale (local) ---

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return new Tweener(target, duration,
				() => start = target.localScale,
				t => target.localScale = Lerp(start, endValue, t));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			float start = 0f;
			return new Tweener(target, duration,
				() => start = target.localScale.x,
				t =>
				{
					Vector3 s = target.localScale;
					s.x = Lerp(start, endValue, t);
					target.localScale = s;
				});
		}

		// --- Transform: rotation ---

		// Fast: turns the world rotation to the euler angles endValue, each axis the shortest way.
		// LocalAxisAdd: turns by endValue degrees around the object's own axes (may pass 360).
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			if (mode == RotateMode.LocalAxisAdd)
			{
				Quaternion startRotation = Quaternion.identity;
				return new Tweener(target, duration,
					() => startRotation = target.rotation,
					t => target.rotation = startRotation * Quaternion.Euler(endValue * t));
			}
			Vector3 start = Vector3.zero;
			Vector3 change = Vector3.zero;
			return new Tweener(target, duration,
				() =>
				{
					start = target.eulerAngles;
					change = new Vector3(ShortestAngle(endValue.x - start.x), ShortestAngle(endValue.y - start.y), ShortestAngle(endValue.z - start.z));
				},
				t => target.rotation = Quaternion.Euler(start + change * t));
		}

		// --- Transform: shakes (random offsets decaying to zero; they end at the start value) ---

		// Shakes the local rotation by up to strength degrees per axis. randomness is ignored.
		public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
		{
			Vector3 start = Vector3.zero;
			Vector3[] offsets = ShakeOffsets(strength, vibrato, duration);
			return new Tweener(target, duration,
				() => start = target.localEulerAngles,
				t => target.localRotation = Quaternion.Euler(start + ShakeAt(offsets, t)));
		}

		public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f)
		{
			return target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness);
		}

		// Shakes the local position by up to strength per axis. randomness is ignored.
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
		{
			Vector3 start = Vector3.zero;
			Vector3[] offsets = ShakeOffsets(strength, vibrato, duration);
			return new Tweener(target, duration,
				() => start = target.localPosition,
				t => target.localPosition = start + ShakeAt(offsets, t));
		}

		// --- SpriteRenderer ---

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			Color start = Color.white;
			return new Tweener(target, duration,
				() => start = target.color,
				t => target.color = new Color(
					Lerp(start.r, endValue.r, t),
					Lerp(start.g, endValue.g, t),
					Lerp(start.b, endValue.b, t),
					Lerp(start.a, endValue.a, t)));
		}

		// --- Any component: control of the tweens that target it (or have it as id) ---

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		public static int DOPause(this Component target)
		{
			return DOTween.Pause(target);
		}

		// --- helpers ---

		static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t;
		}

		static float Snap(float v, bool snapping)
		{
			return snapping ? MathF.Round(v) : v;
		}

		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
		}

		// The difference between two angles brought into (-180, 180].
		static float ShortestAngle(float degrees)
		{
			degrees %= 360f;
			if (degrees > 180f)
				degrees -= 360f;
			else if (degrees <= -180f)
				degrees += 360f;
			return degrees;
		}

		// Points of a shake: zero at both ends, random offsets between them shrinking to zero.
		static Vector3[] ShakeOffsets(Vector3 strength, int vibrato, float duration)
		{
			int count = Math.Max(2, (int)(vibrato * duration));
			Vector3[] offsets = new Vector3[count + 1];
			for (int i = 1; i < count; i++)
			{
				float decay = 1f - (float)i / count;
				offsets[i] = new Vector3(
					strength.x * decay * UnityEngine.Random.Range(-1f, 1f),
					strength.y * decay * UnityEngine.Random.Range(-1f, 1f),
					strength.z * decay * UnityEngine.Random.Range(-1f, 1f));
			}
			return offsets;
		}

		static Vector3 ShakeAt(Vector3[] offsets, float t)
		{
			int segments = offsets.Length - 1;
			float p = Math.Clamp(t, 0f, 1f) * segments;
			int i = Math.Min((int)p, segments - 1);
			return Lerp(offsets[i], offsets[i + 1], p - i);
		}
	}
}
