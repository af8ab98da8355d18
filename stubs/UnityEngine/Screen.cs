// Stand-in for the Unity engine's Screen: a fixed-size portrait screen (1080 x 1920 until SetResolution).
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static int sleepTimeout { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
