using UnityEngine;
using UnityEngine.SceneManagement;

namespace EduUtils
{
	namespace Interface
	{
		namespace Navigation
		{
			/// <summary>
			/// Loads scenes by name. sceneToLoad is the scene asked for while its load is pending,
			/// string.Empty otherwise. It lives on a hidden object of the current scene, so the load
			/// itself clears it; getInstance makes a new one when needed.
			/// </summary>
			public class Navigator : MonoBehaviour
			{
				private static Navigator instance;

				public string sceneToLoad = string.Empty;

				public static Navigator getInstance ()
				{
					if (instance == null) {
						GameObject go = new GameObject ("Navigator");
						go.hideFlags = HideFlags.HideInHierarchy;
						instance = go.AddComponent<Navigator> ();
					}
					return instance;
				}

				/// <summary>
				/// The scene loads at the end of the frame; a later call in the same frame wins.
				/// </summary>
				public void LoadLevel (string scene)
				{
					sceneToLoad = scene;
					SceneManager.LoadScene (scene);
				}
			}
		}
	}
}
