// Stand-in for Unity's 2D colliders (Collider2D, BoxCollider2D, CircleCollider2D): plain shapes,
// axis-aligned boxes and circles in world space; rotation is ignored.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Base of the 2D colliders. Physics2D moves bodies out of solid ones and reports pairs that
	/// start or stop touching; the host's mouse picking asks OverlapPoint.
	/// </summary>
	public abstract class Collider2D : Behaviour
	{
		/// <summary>How near two shapes count as touching.</summary>
		internal const float TouchDistance = 0.001f;

		public bool isTrigger;
		public Vector2 offset = Vector2.zero;

		/// <summary>The Rigidbody2D on this object or the nearest parent holding one.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		/// <summary>World box around the shape.</summary>
		public Bounds bounds
		{
			get
			{
				Shape s = GetShape();
				return new Bounds(new Vector3(s.center.x, s.center.y, transform.position.z),
					new Vector3(s.half.x * 2f, s.half.y * 2f, 0f));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			return GetShape().Contains(point);
		}

		/// <summary>True when both colliders are enabled and active and overlap or touch.</summary>
		public bool IsTouching(Collider2D collider)
		{
			if (collider == null || !isActiveAndEnabled || !collider.isActiveAndEnabled)
				return false;
			return GetShape().Touches(collider.GetShape(), TouchDistance);
		}

		/// <summary>World centre of the shape: position plus the scaled offset.</summary>
		internal Vector2 WorldCenter()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.lossyScale;
			return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
		}

		internal abstract Shape GetShape();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Shape GetShape()
		{
			Vector3 s = transform.lossyScale;
			Vector2 half = new Vector2(Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f);
			return Shape.Box(WorldCenter(), half);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape GetShape()
		{
			Vector3 s = transform.lossyScale;
			float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			return Shape.Circle(WorldCenter(), r);
		}
	}

	/// <summary>A collider's shape in world space: an axis-aligned box or a circle.</summary>
	internal struct Shape
	{
		public Vector2 center;
		public Vector2 half;
		public bool circle;
		public float radius;

		public static Shape Box(Vector2 center, Vector2 half)
		{
			Shape s = new Shape();
			s.center = center;
			s.half = half;
			return s;
		}

		public static Shape Circle(Vector2 center, float radius)
		{
			Shape s = new Shape();
			s.center = center;
			s.half = new Vector2(radius, radius);
			s.circle = true;
			s.radius = radius;
			return s;
		}

		public float MinX { get { return center.x - half.x; } }
		public float MaxX { get { return center.x + half.x; } }
		public float MinY { get { return center.y - half.y; } }
		public float MaxY { get { return center.y + half.y; } }

		public bool Contains(Vector2 p)
		{
			if (circle)
			{
				float dx = p.x - center.x, dy = p.y - center.y;
				return dx * dx + dy * dy <= radius * radius;
			}
			return p.x >= MinX && p.x <= MaxX && p.y >= MinY && p.y <= MaxY;
		}

		/// <summary>True when the shapes overlap or lie within gap of each other.</summary>
		public bool Touches(Shape o, float gap)
		{
			if (MinX > o.MaxX + gap || o.MinX > MaxX + gap || MinY > o.MaxY + gap || o.MinY > MaxY + gap)
				return false;
			if (circle && o.circle)
			{
				float dx = o.center.x - center.x, dy = o.center.y - center.y;
				float r = radius + o.radius + gap;
				return dx * dx + dy * dy <= r * r;
			}
			if (circle)
				return o.BoxNearCircle(center, radius + gap);
			if (o.circle)
				return BoxNearCircle(o.center, o.radius + gap);
			return true;
		}

		/// <summary>True when the shapes overlap by more than a hair (touching is not enough).</summary>
		public bool Overlaps(Shape o)
		{
			return Touches(o, -0.00001f);
		}

		bool BoxNearCircle(Vector2 c, float r)
		{
			float x = Mathf.Clamp(c.x, MinX, MaxX) - c.x;
			float y = Mathf.Clamp(c.y, MinY, MaxY) - c.y;
			return x * x + y * y <= r * r;
		}

		/// <summary>
		/// Where the ray origin + t * dir (dir of length 1) first meets the shape, for t in
		/// [0, max]; an origin inside gives 0.
		/// </summary>
		public bool Ray(Vector2 origin, Vector2 dir, float max, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = -dir;
			if (Contains(origin))
				return true;
			if (dir == Vector2.zero)
				return false;
			if (circle)
			{
				Vector2 m = origin - center;
				float b = m.x * dir.x + m.y * dir.y;
				float c = m.x * m.x + m.y * m.y - radius * radius;
				float disc = b * b - c;
				if (b > 0f || disc < 0f)
					return false;
				t = -b - Mathf.Sqrt(disc);
				if (t < 0f || t > max)
					return false;
				Vector2 hit = origin + dir * t;
				normal = (hit - center).normalized;
				return true;
			}
			float tMin = 0f, tMax = max;
			Vector2 n = Vector2.zero;
			if (!Slab(origin.x, dir.x, MinX, MaxX, ref tMin, ref tMax, new Vector2(-1f, 0f), ref n))
				return false;
			if (!Slab(origin.y, dir.y, MinY, MaxY, ref tMin, ref tMax, new Vector2(0f, -1f), ref n))
				return false;
			t = tMin;
			normal = n;
			return true;
		}

		static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax, Vector2 axis, ref Vector2 normal)
		{
			if (Mathf.Abs(d) < 1e-9f)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			Vector2 n = axis;
			if (t1 > t2)
			{
				float tmp = t1;
				t1 = t2;
				t2 = tmp;
				n = -axis;
			}
			if (t1 > tMin)
			{
				tMin = t1;
				normal = n;
			}
			if (t2 < tMax)
				tMax = t2;
			return tMin <= tMax;
		}
	}
}
