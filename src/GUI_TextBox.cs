using UnityEngine;
using UnityEngine.UI;

public class GUI_TextBox : MonoBehaviour {
	
	public Image textIcon;
	public Text valueText;
	public Text iconValueText;

	public GUI_Button moreButton;
	
	/// <summary>
	/// textIcon must be assigned; unlike the text fields, it is not null-checked.
	/// </summary>
	public void SetIcon(Sprite iconSprite) {
		
		textIcon.sprite = iconSprite;
	}
	
	public void SetText(string setValueTextStr) {
		
		SetText(setValueTextStr, string.Empty);
	}
	
	public void SetText(string setValueTextStr, string setIconValueTextStr) {
		
		if(iconValueText != null) {
			// A null or empty icon value hides the icon text. A non-empty value sets the text
			// and shows it.
			if(string.IsNullOrEmpty(setIconValueTextStr)) {
				iconValueText.gameObject.SetActive(false);
			} else {
				iconValueText.text = setIconValueTextStr;
				iconValueText.gameObject.SetActive(true);
			}
		}
		
		if(valueText != null) {
			valueText.text = setValueTextStr;
		}
	}

	public void AddButtonListener(GUI_Button.OnGUI_ButtonEventClick listener) {

		// Does nothing when no more button is assigned.
		if(moreButton != null) {
			moreButton.SetNewListener(listener);
		}
	}
}
