using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button with one replaceable click listener that receives the button's GameObject. Greyed
/// out, it ignores clicks.
/// </summary>
public class GUI_Button : Button {

	public delegate void OnGUI_ButtonEventClick(GameObject go);

	private OnGUI_ButtonEventClick clickListener;

	private List<Graphic> grayGraphics = new List<Graphic>();
	private bool isGray;

	/// <summary>
	/// Replaces the previous listener.
	/// </summary>
	public void SetNewListener(OnGUI_ButtonEventClick listener) {

		clickListener = listener;
		// Registered once: a clone's onClick starts without runtime listeners.
		onClick.RemoveListener(OnButtonClick);
		onClick.AddListener(OnButtonClick);
	}

	public void SetGrayShader() {

		if(!isGray) {
			isGray = true;
			interactable = false;
			GUI_Materials.SetGray(gameObject, grayGraphics);
		}
	}

	public void CancelGrayShader() {

		if(isGray) {
			isGray = false;
			interactable = true;
			GUI_Materials.CancelGray(grayGraphics);
		}
	}

	private void OnButtonClick() {

		if(interactable && clickListener != null) {
			clickListener(gameObject);
		}
	}
}
