// Stand-in for the Unity engine's SceneManager: code-defined scenes; LoadScene is applied at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string m_name;
		public string name => m_name ?? "";
	}

	public static class SceneManager
	{
		internal static string s_pending;
		internal static Scene s_active;

		// Raised after the old scene's objects (all but DontDestroyOnLoad ones) are destroyed; the handler builds the new scene.
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) { s_pending = sceneName; }

		public static Scene GetActiveScene() => s_active;

		internal static void Loaded(string sceneName)
		{
			s_active = new Scene { m_name = sceneName };
			sceneLoaded?.Invoke(s_active, LoadSceneMode.Single);
		}
	}
}
