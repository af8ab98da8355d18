/*
 * Start-screen button handlers; the start button loads the "Level" scene through UI_LoadingUI.
 */
using UnityEngine;

using Facebook.Unity;
using Facebook.MiniJSON;

using Ricimi;
using UnityEngine.UI;
using Ricimi.iOS;

public class UI_StartUI : MonoBehaviour
{
	
	public void startButton_OnClick() {
		UI_LoadingUI.LoadLevel ("Level");
	}

	void facebookButton_OnClick(GameObject go) {

	}
		
}
