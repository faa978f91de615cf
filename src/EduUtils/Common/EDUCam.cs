using UnityEngine;

namespace EduUtils
{
	namespace Common
	{
		/// <summary>
		/// Marks the scene's game camera. Instance is the EDUCam of the scene, found on first use
		/// if its Awake has not run yet.
		/// </summary>
		public class EDUCam : MonoBehaviour
		{
			private static EDUCam instance;
			private Camera cam;

			public static EDUCam Instance {
				get {
					if (instance == null)
						instance = FindObjectOfType<EDUCam> ();
					return instance;
				}
			}

			/// <summary>
			/// The Camera on this object.
			/// </summary>
			public Camera attachedCamera {
				get {
					if (cam == null)
						cam = GetComponent<Camera> ();
					return cam;
				}
			}

			/// <summary>
			/// The mouse on the screen of attachedCamera, in pixels.
			/// </summary>
			public Vector3 mousePosition {
				get { return Input.mousePosition; }
			}

			private void Awake ()
			{
				instance = this;
			}
		}
	}
}
