// Stand-in for the Unity engine's Time: a deterministic clock advanced by UnityPlayer.Frame.
namespace UnityEngine
{
	public class Time
	{
		internal static double s_time;
		internal static float s_deltaTime = 1f / 30f;
		internal static float s_timeScale = 1f;
		internal static int s_frameCount;

		public static float time => (float)s_time;
		public static float deltaTime => s_deltaTime;
		public static float timeScale { get => s_timeScale; set => s_timeScale = value; }

		internal static void Advance(float frameTime)
		{
			s_deltaTime = frameTime * s_timeScale;
			s_time += s_deltaTime;
			s_frameCount++;
		}
	}
}
