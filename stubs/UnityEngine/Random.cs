// Stand-in for the Unity engine's Random: one shared generator, seedable with InitState.
namespace UnityEngine
{
	public sealed class Random
	{
		private static System.Random s_random = new System.Random();

		public static void InitState(int seed)
		{
			s_random = new System.Random(seed);
		}

		// Excludes max; returns min when max <= min.
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}

		// Includes both min and max.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (s_random.Next(0x1000001) / 16777216f);
		}
	}
}
