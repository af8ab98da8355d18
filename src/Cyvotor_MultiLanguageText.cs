/*
 * On Start, copies the text and font size chosen for the device language into the Text on the same
 * GameObject. It does nothing if there is no Text or no language entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cyvotor_MultiLanguageText : MonoBehaviour
{
    public Cyvotor_MultiLanguage multiLanguage = new Cyvotor_MultiLanguage();

    private Text uiText;
	// Use this for initialization
	void Start ()
    {
        uiText = GetComponent<Text>();
        if(uiText != null)
        {
            var language = multiLanguage.GetLanguage();
            if(language != null)
            {
                uiText.text = language.languageText;
                uiText.fontSize = language.fontSize;
            }
        }
    }
}
