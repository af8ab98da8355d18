using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out and restores every graphic under this object.
/// </summary>
public class GUI_Materials : MonoBehaviour {

	// Original colours of the greyed graphics and how many greyers hold each, so nested greyers
	// (a shop row and its pay button) restore the true original whatever their order.
	private static Dictionary<Graphic, Color> originalColors = new Dictionary<Graphic, Color>();
	private static Dictionary<Graphic, int> grayCounts = new Dictionary<Graphic, int>();

	private List<Graphic> grayGraphics = new List<Graphic>();
	private bool isGray;

	/// <summary>
	/// Repeated calls do nothing until CancelGrayShader.
	/// </summary>
	public void SetGrayShader() {

		if(!isGray) {
			isGray = true;
			SetGray(gameObject, grayGraphics);
		}
	}

	public void CancelGrayShader() {

		if(isGray) {
			isGray = false;
			CancelGray(grayGraphics);
		}
	}

	/// <summary>
	/// Greys the graphics under root (each to the luminance grey of its colour, alpha kept) and
	/// lists them in grayed. Shared with GUI_Button.
	/// </summary>
	public static void SetGray(GameObject root, List<Graphic> grayed) {

		grayed.AddRange(root.GetComponentsInChildren<Graphic>());
		for(int i = 0; i < grayed.Count; i++) {
			Graphic graphic = grayed[i];
			int count;
			if(!grayCounts.TryGetValue(graphic, out count)) {
				Color color = graphic.color;
				originalColors[graphic] = color;
				float grey = color.r * 0.299f + color.g * 0.587f + color.b * 0.114f;
				graphic.color = new Color(grey, grey, grey, color.a);
			}
			grayCounts[graphic] = count + 1;
		}
	}

	/// <summary>
	/// Gives back the graphics listed by SetGray; each gets its original colour when its last
	/// greyer lets go.
	/// </summary>
	public static void CancelGray(List<Graphic> grayed) {

		for(int i = 0; i < grayed.Count; i++) {
			Graphic graphic = grayed[i];
			int count = grayCounts[graphic] - 1;
			if(count > 0) {
				grayCounts[graphic] = count;
			} else {
				graphic.color = originalColors[graphic];
				grayCounts.Remove(graphic);
				originalColors.Remove(graphic);
			}
		}
		grayed.Clear();
	}
}
