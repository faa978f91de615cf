namespace UnityEngine
{
	/// <summary>
	/// EduUtils helpers on Unity's types, in Unity's namespace so they need no using line. In 2D an
	/// object looks along its right (x) axis, turning about z.
	/// </summary>
	public static class EduUtilsExtensions
	{
		public static T GetOrAddComponent<T> (this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T> ();
			if (component == null)
				component = gameObject.AddComponent<T> ();
			return component;
		}

		public static T GetOrAddComponent<T> (this Component component) where T : Component
		{
			return component.gameObject.GetOrAddComponent<T> ();
		}

		/// <summary>
		/// Turns transform about z so that its right axis points at target.
		/// </summary>
		public static void LookAt2D (this Transform transform, Vector3 target)
		{
			transform.eulerAngles = transform.GetLookRotaion2D (target);
		}

		/// <summary>
		/// The euler angles that would make transform's right axis point at target.
		/// </summary>
		public static Vector3 GetLookRotaion2D (this Transform transform, Vector3 target)
		{
			Vector3 direction = target - transform.position;
			return new Vector3 (0f, 0f, Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg);
		}

		public static Vector3 GetLookRotaion2D (this Transform transform, Transform target)
		{
			return transform.GetLookRotaion2D (target.position);
		}
	}
}
