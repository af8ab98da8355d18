// Stand-in for the Unity engine's Application: an iPhone player (the one platform on which the game turns all its parts on), in English; OpenURL only prints the URL.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer, Android }

	public enum SystemLanguage { Chinese, English, ChineseSimplified }

	public sealed class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}
}
