/*
 * Holds a guide step's hide-UI object and skip button, and lets the controller attach the skip
 * handler.
 */
using UnityEngine;

public class GameGuidePrefab : MonoBehaviour
{
	public GameObject HideUI;
	public GUI_Button skipButton;
	public void SetButtonEvent(GUI_Button.OnGUI_ButtonEventClick clickEvent)
	{
		skipButton.SetNewListener(clickEvent);
	}
}
