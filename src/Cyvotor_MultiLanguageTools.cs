/*
 * An extension method that applies a language entry's text and font size to a UI Text, skipping
 * null arguments.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Cyvotor_MultiLanguageTools
{
    public static void SetLanguage(this Text text, Cyvotor_Language language)
    {
        if (text != null && language != null)
        {
            text.text = language.languageText;
            text.fontSize = language.fontSize;
        }
    }
}
