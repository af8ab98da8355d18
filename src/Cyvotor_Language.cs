/*
 * A serializable entry that pairs a system language with its display text and font size.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class Cyvotor_Language
{
    public SystemLanguage systemLanguage = SystemLanguage.English;
    public string languageText = string.Empty;
    public int fontSize = 60;
}
