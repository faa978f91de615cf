// Stand-in for Unity's UnityEngine.SceneManagement: scenes are the host's registered builders.
namespace UnityEngine
{
	// An asynchronous load (named by src's loading screen interface); loads here are never async.
	public class AsyncOperation : YieldInstruction
	{
		public float progress { get { return 1f; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		string sceneName;
		int index;

		internal Scene(string name, int buildIndex)
		{
			sceneName = name;
			index = buildIndex;
		}

		public string name { get { return sceneName ?? ""; } }
		public int buildIndex { get { return index; } }
	}

	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName);
		}

		// By build index: the order the host registered the scenes.
		public static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.sceneOrder.Count)
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
				return;
			}
			Engine.RequestScene(Engine.sceneOrder[sceneBuildIndex]);
		}

		public static Scene GetActiveScene()
		{
			return new Scene(Engine.activeScene, Engine.sceneOrder.IndexOf(Engine.activeScene));
		}
	}
}
