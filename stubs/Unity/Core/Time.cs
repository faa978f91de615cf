// Stand-in for Unity's UnityEngine.Time: game time advanced by the host's frames (1/60 s each).
namespace UnityEngine
{
	public static class Time
	{
		// Kept in double by the engine; read as float like Unity's.
		internal static double timeD;
		internal static double fixedTimeD;
		internal static double unscaledTimeD;
		internal static float frameDelta = 1f / 60f;
		internal static bool inFixedStep;

		// Game time at the start of this frame (the fixed step's time inside FixedUpdate).
		public static float time
		{
			get { return (float)(inFixedStep ? fixedTimeD : timeD); }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDelta; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; internal set; } = 1f / 60f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeD = 0;
			fixedTimeD = 0;
			unscaledTimeD = 0;
			frameDelta = 1f / 60f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			unscaledDeltaTime = 1f / 60f;
			frameCount = 0;
		}
	}
}
