// Stand-in for Unity's UnityEngine.Camera and UnityEngine.Screen: an orthographic camera on a 1280x720 screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// A screen size (named by src's settings interface).
	public struct Resolution
	{
		public int width;
		public int height;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		// The first enabled, active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.SceneComponents<Camera>())
				{
					if (c.enabledFlag && c.attachedObject.activeInHierarchy && c.attachedObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Screen pixels (z = distance along the view) -> world point.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ScreenToWorld(position, transform.position, transform.rotation, orthographicSize);
		}

		// World point -> screen pixels (z = distance along the view).
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float half = Screen.height / 2f;
			return new Vector3(local.x / orthographicSize * half + Screen.width / 2f, local.y / orthographicSize * half + half, local.z);
		}

		// Starts on the camera plane and looks along the camera's forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
		}

		static Vector3 ScreenToWorld(Vector3 position, Vector3 cameraPosition, Quaternion cameraRotation, float size)
		{
			float half = Screen.height / 2f;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / half * size, (position.y - half) / half * size, position.z);
			return cameraPosition + cameraRotation * local;
		}

		// Used for mouse picking when the scene has no main camera: a camera at (0, 0, -10).
		internal static Vector3 DefaultScreenToWorld(Vector3 position)
		{
			return ScreenToWorld(position, new Vector3(0f, 0f, -10f), Quaternion.identity, 5f);
		}
	}
}
