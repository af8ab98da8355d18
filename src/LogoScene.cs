/*
 * Loads the scene named Init, replacing the current one, when LoadInit is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoScene : MonoBehaviour {

	public void LoadInit()
	{
		SceneManager.LoadScene ("Init");
	}
}
