// Stand-in for Unity's 2D physics (Physics2D, RaycastHit2D, Collision2D): plain, no Box2D.
// Each fixed step moves the bodies, pushes dynamic bodies out of solid colliders along the
// shallowest axis, and sends Enter/Exit messages for pairs that start or stop touching.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }

		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

		public Transform transform { get { return TransformOf(collider); } }

		/// <summary>The transform of the collider's rigidbody, else of the collider.</summary>
		internal static Transform TransformOf(Collider2D collider)
		{
			if (collider == null)
				return null;
			Rigidbody2D body = collider.attachedRigidbody;
			return body != null ? body.transform : collider.transform;
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	/// <summary>What OnCollisionEnter2D/Exit2D receive: collider is the other one.</summary>
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }

		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

		public Transform transform { get { return RaycastHit2D.TransformOf(collider); } }

		public GameObject gameObject
		{
			get
			{
				Transform t = transform;
				return t != null ? t.gameObject : null;
			}
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static Vector2 gravity = new Vector2(0f, -9.81f);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return Raycast(origin, direction, distance, DefaultRaycastLayers);
		}

		/// <summary>
		/// The nearest collider along the ray; one holding the origin counts at distance 0. Equal
		/// distances go to the collider nearest the camera (smallest z), then the latest added.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
		}

		/// <summary>Every collider along the ray, in Raycast's order: the one Raycast gives first.</summary>
		static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				Vector2 normal;
				if (!c.GetShape().Ray(origin, dir, distance, out t, out normal))
					continue;
				RaycastHit2D hit = new RaycastHit2D();
				hit.collider = c;
				hit.distance = t;
				hit.point = origin + dir * t;
				hit.normal = normal;
				hits.Add(hit);
			}
			hits.Sort((a, b) => Before(a.distance, a.collider, b) ? -1 : Before(b.distance, b.collider, a) ? 1 : 0);
			return hits.ToArray();
		}

		static bool Before(float t, Collider2D c, RaycastHit2D best)
		{
			if (t != best.distance)
				return t < best.distance;
			float z = c.transform.position.z, bestZ = best.collider.transform.position.z;
			if (z != bestZ)
				return z < bestZ;
			return c.engineSerial > best.collider.engineSerial;
		}

		/// <summary>Enabled colliders on active scene objects.</summary>
		static List<Collider2D> ActiveColliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in UnityHost.SceneComponents<Collider2D>())
				if (c != null && c.enabled && c.gameObject.activeInHierarchy)
					list.Add(c);
			return list;
		}

		// Pairs touching after the last step, to tell which start and which stop.
		static HashSet<Pair> touching = new HashSet<Pair>(new PairComparer());

		/// <summary>One fixed step; the core calls it after the FixedUpdate messages.</summary>
		internal static void EngineStep(float dt)
		{
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			foreach (Rigidbody2D body in UnityHost.SceneComponents<Rigidbody2D>())
				if (body != null && body.gameObject.activeInHierarchy)
					bodies.Add(body);
			foreach (Rigidbody2D body in bodies)
				body.Integrate(dt);

			List<Collider2D> colliders = ActiveColliders();
			Dictionary<Collider2D, Rigidbody2D> owner = new Dictionary<Collider2D, Rigidbody2D>(ReferenceEqualityComparer.Instance);
			foreach (Collider2D c in colliders)
				owner[c] = c.attachedRigidbody;
			Resolve(bodies, colliders, owner);
			Report(colliders, owner);
		}

		/// <summary>
		/// Moves each dynamic body out of the solid colliders of other bodies and static objects,
		/// lowest body first so stacks settle, and stops its motion into them.
		/// </summary>
		static void Resolve(List<Rigidbody2D> bodies, List<Collider2D> colliders, Dictionary<Collider2D, Rigidbody2D> owner)
		{
			List<Collider2D> solid = colliders.FindAll(c => !c.isTrigger);
			Dictionary<Collider2D, Shape> shapes = new Dictionary<Collider2D, Shape>(ReferenceEqualityComparer.Instance);
			foreach (Collider2D c in solid)
				shapes[c] = c.GetShape();
			List<KeyValuePair<float, Rigidbody2D>> order = new List<KeyValuePair<float, Rigidbody2D>>();
			foreach (Rigidbody2D body in bodies)
			{
				if (body.isKinematic)
					continue;
				float bottom = float.PositiveInfinity;
				foreach (Collider2D c in solid)
					if (ReferenceEquals(owner[c], body))
						bottom = Mathf.Min(bottom, shapes[c].MinY);
				if (!float.IsPositiveInfinity(bottom))
					order.Add(new KeyValuePair<float, Rigidbody2D>(bottom, body));
			}
			order.Sort((a, b) => a.Key.CompareTo(b.Key));
			// Bodies already placed this step; a dynamic body still to come is not in the way yet.
			HashSet<Rigidbody2D> placed = new HashSet<Rigidbody2D>(ReferenceEqualityComparer.Instance);
			foreach (KeyValuePair<float, Rigidbody2D> entry in order)
			{
				Rigidbody2D body = entry.Value;
				List<Collider2D> own = solid.FindAll(c => ReferenceEquals(owner[c], body));
				Shape[] mine = own.ConvertAll(c => shapes[c]).ToArray();
				List<Shape> obstacles = new List<Shape>();
				foreach (Collider2D c in solid)
					if (Blocks(owner[c], body, placed))
						obstacles.Add(shapes[c]);
				Vector2 total = Vector2.zero;
				for (int pass = 0; pass < 4; pass++)
				{
					bool moved = false;
					for (int k = 0; k < mine.Length; k++)
					{
						foreach (Shape other in obstacles)
						{
							Vector2 move;
							if (!PushOut(body, mine[k], other, out move))
								continue;
							moved = true;
							total += move;
							for (int m = 0; m < mine.Length; m++)
								mine[m].center += move;
						}
					}
					if (!moved)
						break;
				}
				if (total != Vector2.zero)
				{
					body.transform.position += new Vector3(total.x, total.y, 0f);
					for (int k = 0; k < own.Count; k++)
						shapes[own[k]] = mine[k];
				}
				placed.Add(body);
			}
		}

		// Static colliders, kinematic bodies and dynamic bodies placed before block a body.
		static bool Blocks(Rigidbody2D other, Rigidbody2D body, HashSet<Rigidbody2D> placed)
		{
			if (ReferenceEquals(other, null))
				return true;
			if (ReferenceEquals(other, body))
				return false;
			return other.isKinematic || placed.Contains(other);
		}

		// The shallowest way out of other for a shape of body; stops the body's motion that way.
		static bool PushOut(Rigidbody2D body, Shape a, Shape b, out Vector2 move)
		{
			move = Vector2.zero;
			if (!a.Overlaps(b))
				return false;
			float left = a.MaxX - b.MinX, right = b.MaxX - a.MinX;
			float down = a.MaxY - b.MinY, up = b.MaxY - a.MinY;
			float least = Mathf.Min(Mathf.Min(left, right), Mathf.Min(down, up));
			Vector2 v = body.velocity;
			if (least == up)
			{
				move = new Vector2(0f, up);
				v.y = Mathf.Max(v.y, 0f);
			}
			else if (least == down)
			{
				move = new Vector2(0f, -down);
				v.y = Mathf.Min(v.y, 0f);
			}
			else if (least == left)
			{
				move = new Vector2(-left, 0f);
				v.x = Mathf.Min(v.x, 0f);
			}
			else
			{
				move = new Vector2(right, 0f);
				v.x = Mathf.Max(v.x, 0f);
			}
			body.velocity = v;
			return true;
		}

		/// <summary>
		/// Finds the pairs touching now and sends Enter for new ones and Exit for gone ones:
		/// trigger messages when either side is a trigger, collision messages otherwise.
		/// </summary>
		static void Report(List<Collider2D> colliders, Dictionary<Collider2D, Rigidbody2D> owner)
		{
			// Only static solid colliders (menus, buttons): no pair can get messages.
			if (touching.Count == 0 && !colliders.Exists(c => c.isTrigger || !ReferenceEquals(owner[c], null)))
				return;
			int n = colliders.Count;
			Shape[] shapes = new Shape[n];
			int[] byLeft = new int[n];
			for (int i = 0; i < n; i++)
			{
				shapes[i] = colliders[i].GetShape();
				byLeft[i] = i;
			}
			// Sweep along x: only shapes whose x ranges meet are compared.
			Array.Sort(byLeft, (x, y) => shapes[x].MinX.CompareTo(shapes[y].MinX));
			HashSet<Pair> now = new HashSet<Pair>(new PairComparer());
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < n; i++)
			{
				Shape si = shapes[byLeft[i]];
				for (int j = i + 1; j < n && shapes[byLeft[j]].MinX <= si.MaxX + Collider2D.TouchDistance; j++)
				{
					Collider2D a = colliders[byLeft[i]], b = colliders[byLeft[j]];
					if (!si.Touches(shapes[byLeft[j]], Collider2D.TouchDistance))
						continue;
					if (!Interacts(a, b, owner[a], owner[b]))
						continue;
					Pair pair = new Pair(a, b);
					now.Add(pair);
					if (!touching.Contains(pair))
						entered.Add(pair);
				}
			}
			List<Pair> exited = new List<Pair>();
			foreach (Pair pair in touching)
				if (!now.Contains(pair))
					exited.Add(pair);
			touching = now;

			// Messages go in creation order of the colliders, whatever their places.
			exited.Sort(Pair.Compare);
			entered.Sort(Pair.Compare);
			foreach (Pair pair in exited)
				Send(pair, false);
			foreach (Pair pair in entered)
				Send(pair, true);
		}

		/// <summary>
		/// Pairs that get messages: any pair with a trigger (with or without bodies, since the games
		/// move triggers by tween), and solid pairs where one side is a dynamic body. Colliders of
		/// one body, of one object, or of a static object and its child never pair.
		/// </summary>
		static bool Interacts(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb)
		{
			if (a.gameObject == b.gameObject)
				return false;
			if (ra != null && ReferenceEquals(ra, rb))
				return false;
			if (ra == null && rb == null && (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)))
				return false;
			if (a.isTrigger || b.isTrigger)
				return true;
			return (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
		}

		static void Send(Pair pair, bool enter)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			string message = trigger ? (enter ? "OnTriggerEnter2D" : "OnTriggerExit2D")
				: (enter ? "OnCollisionEnter2D" : "OnCollisionExit2D");
			SendTo(pair.a, pair.b, message, trigger, enter);
			SendTo(pair.b, pair.a, message, trigger, enter);
		}

		/// <summary>
		/// Tells the collider's object, and the object of its body when that is another one, about
		/// other. Dead or inactive objects are skipped.
		/// </summary>
		static void SendTo(Collider2D mine, Collider2D other, string message, bool trigger, bool enter)
		{
			if (mine == null)
				return;
			GameObject first = mine.gameObject;
			Rigidbody2D body = mine.attachedRigidbody;
			GameObject second = body != null ? body.gameObject : null;
			object arg = other;
			if (!trigger)
			{
				Collision2D collision = new Collision2D();
				collision.collider = other;
				collision.otherCollider = mine;
				arg = collision;
			}
			Deliver(first, message, arg);
			if (second != null && !ReferenceEquals(second, first))
				Deliver(second, message, arg);
		}

		static void Deliver(GameObject go, string message, object arg)
		{
			if (go != null && go.activeInHierarchy)
				go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		struct Pair
		{
			public readonly Collider2D a, b;

			public Pair(Collider2D x, Collider2D y)
			{
				if (x.engineSerial <= y.engineSerial)
				{
					a = x;
					b = y;
				}
				else
				{
					a = y;
					b = x;
				}
			}

			public static int Compare(Pair x, Pair y)
			{
				int c = x.a.engineSerial.CompareTo(y.a.engineSerial);
				return c != 0 ? c : x.b.engineSerial.CompareTo(y.b.engineSerial);
			}
		}

		// Pairs are compared by reference: a destroyed collider still is itself.
		class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair x, Pair y)
			{
				return ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b);
			}

			public int GetHashCode(Pair p)
			{
				return RuntimeHelpers.GetHashCode(p.a) * 31 + RuntimeHelpers.GetHashCode(p.b);
			}
		}
	}
}
