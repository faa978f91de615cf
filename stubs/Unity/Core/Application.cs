// Stand-in for Unity's UnityEngine.Application: the running player.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }

	}
}
