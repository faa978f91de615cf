// Stand-in for Unity's UnityEngine.Object: names, creation, destruction and the "destroyed equals null" rule.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		static long serialCounter;

		// Creation order, increasing; used for "latest added" ordering.
		internal long engineSerial;
		// Set once the object is really destroyed (end of frame, or DestroyImmediate).
		internal bool destroyed;
		string objectName = "";

		public HideFlags hideFlags;

		public Object()
		{
			engineSerial = ++serialCounter;
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A shallow copy with its own serial (Instantiate of a plain asset).
		internal Object EngineCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.engineSerial = ++serialCounter;
			copy.destroyed = false;
			return copy;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null), yNull = ReferenceEquals(y, null);
			if (xNull && yNull) return true;
			if (yNull) return x.destroyed;
			if (xNull) return y.destroyed;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// ---- creation ----

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, null, true, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Instantiate(original, parent, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, true, true, position, rotation);
		}

		// ---- destruction ----

		// Destroyed at the end of the frame (or after t seconds of game time).
		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// The allowDestroyingAssets argument is ignored in this stub. Unity refuses to destroy an
		/// asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// Here a child object, or a component on one, keeps its whole root hierarchy. Unity
		/// applies DontDestroyOnLoad only to root GameObjects or components on them, and warns for
		/// any other object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
			if (ReferenceEquals(go, null)) return;
			go.transform.root.gameObject.keptOnLoad = true;
		}

		// ---- lookup ----

		// Active scene objects of type T (components, or GameObjects), creation order.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
			{
				foreach (GameObject go in Engine.objects.ToArray())
					if (Engine.Findable(go) && go is T t) found.Add(t);
				if (typeof(T) == typeof(GameObject)) return found.ToArray();
			}
			foreach (Component c in Engine.components.ToArray())
				if (c is T t && !c.destroyed && Engine.Findable(c.gameObject) && c.hideFlags == HideFlags.None) found.Add(t);
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
	}
}
