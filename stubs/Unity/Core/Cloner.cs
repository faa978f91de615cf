// Stand-in for Unity's Object.Instantiate: copies a whole hierarchy, field by field, with references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// hasPosition: put the clone at position / rotation (world).
		// Else with a parent: worldStays keeps the original's world placement, otherwise its local one.
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPosition, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null) && original is Component comp) source = comp.gameObject;
			if (ReferenceEquals(source, null))
			{
				// A plain asset (sprite, clip, material...): a shallow copy.
				Object copy = original.EngineCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> sources = Engine.Hierarchy(source);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();

			// Objects, transforms and empty components first, so every reference can be remapped.
			foreach (GameObject g in sources)
			{
				GameObject n = new GameObject(ReferenceEquals(g, source) ? g.name + "(Clone)" : g.name);
				n.tag = g.tag;
				n.layer = g.layer;
				n.activeSelfFlag = g.activeSelfFlag;
				map[g] = n;
				map[g.transform] = n.transform;
				if (!ReferenceEquals(g, source))
				{
					Transform np = (Transform)map[g.transform.parentTransform];
					n.transform.parentTransform = np;
					np.children.Add(n.transform);
					n.transform.localPos = g.transform.localPos;
					n.transform.localRot = g.transform.localRot;
				}
				n.transform.localScl = g.transform.localScl;
				foreach (Component c in g.componentList)
				{
					if (c is Transform) continue;
					Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
					nc.attachedObject = n;
					n.componentList.Add(nc);
					Engine.components.Add(nc);
					map[c] = nc;
					pairs.Add(new KeyValuePair<Component, Component>(c, nc));
				}
			}
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

			// Placement of the clone's root.
			GameObject root = (GameObject)map[source];
			Transform rt = root.transform;
			Transform st = source.transform;
			Vector3 worldPos = st.position;
			Quaternion worldRot = st.rotation;
			if (!ReferenceEquals(parent, null))
			{
				rt.parentTransform = parent;
				parent.children.Add(rt);
			}
			if (hasPosition)
			{
				rt.rotation = rotation;
				rt.position = position;
			}
			else if (ReferenceEquals(parent, null) || worldStays)
			{
				rt.rotation = worldRot;
				rt.position = worldPos;
			}
			else
			{
				rt.localPos = st.localPos;
				rt.localRot = st.localRot;
			}

			// In the scene now: Awake / OnEnable at once (unless a builder runs).
			Engine.RefreshHierarchy(root);
			return (Object)map[original];
		}

		// Fields declared below the engine's own classes; not events, readonly or [NonSerialized] ones.
		static FieldInfo[] FieldsOf(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!Copyable(f.FieldType)) continue;
					list.Add(f);
				}
			}
			found = list.ToArray();
			fieldCache[type] = found;
			return found;
		}

		// Collections other than arrays and List<T> stay as the constructor made them.
		static bool Copyable(Type t)
		{
			if (t.IsArray || t == typeof(string) || t.IsValueType) return true;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
			return !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in FieldsOf(from.GetType()))
				f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
		}

		// References into the copied hierarchy point to the copy; arrays and lists are new.
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			if (value is Array array)
			{
				Type element = type.GetElementType();
				if (array.Rank != 1 || element.IsValueType || element == typeof(string)) return array.Clone();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			// Runtime listeners are not copied, as in Unity.
			if (value is UnityEventBase) return Activator.CreateInstance(type);
			return value;
		}
	}
}
