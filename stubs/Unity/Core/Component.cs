// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: the parts attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		// Set by the engine when the component is attached.
		internal GameObject attachedObject;

		public GameObject gameObject
		{
			get { return attachedObject; }
			internal set { attachedObject = value; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(attachedObject, null) ? null : attachedObject.transform; }
		}

		public override string name
		{
			get { return ReferenceEquals(attachedObject, null) ? base.name : attachedObject.name; }
			set { if (ReferenceEquals(attachedObject, null)) base.name = value; else attachedObject.name = value; }
		}

		public string tag
		{
			get { return attachedObject.tag; }
			set { attachedObject.tag = value; }
		}

		/// <summary>
		/// This stub only compares the string with the object's tag; Unity also checks that the tag
		/// is defined and reports an error when it is not.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return attachedObject.tag == tag;
		}

		// Called by the core once per frame, after LateUpdate, while the component runs in the scene.
		internal virtual void EngineFrame(float dt)
		{
		}

		public T GetComponent<T>()
		{
			return attachedObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return attachedObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return attachedObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return attachedObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return attachedObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return attachedObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return attachedObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			attachedObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			attachedObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			attachedObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			attachedObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		// Changing it sends OnEnable / OnDisable to a running MonoBehaviour.
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledFlag && !ReferenceEquals(attachedObject, null) && attachedObject.activeInHierarchy; }
		}
	}
}
