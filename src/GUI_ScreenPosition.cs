/*
 * Sets the anchored position once at start, blending three preset positions by the screen's
 * width-to-height ratio.
 */
using UnityEngine;

public class GUI_ScreenPosition : MonoBehaviour {

	public Vector3 ScreenIpad;
	public Vector3 ScreenIphone;
	public Vector3 ScreenIPhoneX;

	private RectTransform rectTransform;

	// Use this for initialization
	void Start () {
		rectTransform = GetComponent<RectTransform>();

		if(rectTransform != null) {
			rectTransform.anchoredPosition3D = GetPosition();
		}
		
	}

	private Vector3 GetPosition() {

		float scaleIphX = 0.46153846f;
		float scaleIphone = 0.5625f;
		float scaleIpad = 0.75f;


		float scale = (Screen.width * 1.0f / Screen.height);

		// A ratio of 0.5 lies 38% of the way from 0.4615 to 0.5625, so the result is 38% of the
		// way from ScreenIPhoneX toward ScreenIphone. Ratios outside the range take the end
		// presets.
		if (scale < scaleIphX) {

			return ScreenIPhoneX;
		} else if (scale < scaleIphone) {

			return (ScreenIphone - ScreenIPhoneX) * ((scale - scaleIphX) / (scaleIphone - scaleIphX)) + ScreenIPhoneX;
		} else if (scale < scaleIpad) {
			
			return (ScreenIpad - ScreenIphone) * ((scale - scaleIphone) / (scaleIpad - scaleIphone)) + ScreenIphone;
		} else {
			
			return ScreenIpad;
		}


	}
}
