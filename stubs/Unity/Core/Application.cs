// Stand-in for Unity's UnityEngine.Application: the running player.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			Debug.Log("[application] quit");
		}
	}
}
