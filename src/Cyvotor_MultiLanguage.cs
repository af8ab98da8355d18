/*
 * Holds per-language texts and picks one for the device language or for a given language, treating
 * Chinese and ChineseSimplified as the same language. If no entry matches, the first entry is
 * used. ToString returns the chosen text, or an empty string when there are no entries.
 */
using UnityEngine;
using System;

/// <summary>
/// 多語言語系設定
/// </summary>
[Serializable]
public class Cyvotor_MultiLanguage
{
    public Cyvotor_Language[] languages;
    /// <summary>
    /// 鍵值，鍵值可以在本地端提取翻譯文字
    /// </summary>
    public string key;

    /// <summary>
    /// 設備語言系
    /// </summary>
    /// <returns></returns>
    public Cyvotor_Language GetLanguage()
    {
        return GetLanguage(Application.systemLanguage);
    }

    /// <summary>
    /// 設備語言系
    /// </summary>
    /// <returns></returns>
    public Cyvotor_Language GetLanguage(SystemLanguage systemLanguage)
    {
        // A null or empty array returns null. Otherwise the first matching entry wins, and with no
        // match languages[0] is returned. For example, a Japanese device with English and Chinese
        // entries gets the English entry.
        bool isHave = false;
        if(languages == null) return null;
        if(languages.Length <= 0) return null;
        for (int i = 0; i < languages.Length; i++)
        {
            if (SameLanguages(languages[i].systemLanguage, systemLanguage))
            {
                isHave = true;
                return languages[i];
            }
        }
        if (!isHave && languages.Length > 0) { return languages[0]; }
        return null;
    }

    public bool isChineseLanguage()
    {
        // This compares the device language with Chinese, so it is true for both Chinese and
        // ChineseSimplified.
        return SameLanguages(Application.systemLanguage, SystemLanguage.Chinese);
    }

    public static bool SameLanguages(SystemLanguage language01,SystemLanguage language02)
    {
        // 简体中文沒有
        if (language01 == SystemLanguage.Chinese && language02 == SystemLanguage.ChineseSimplified) return true;
        else if (language01 == SystemLanguage.ChineseSimplified && language02 == SystemLanguage.Chinese) return true;

        if (language01 == language02) return true;
        return false;
    }

    public static bool SameLanguages(string language01, string language02)
    {
        // The same rule applies to language names in the form SystemLanguage.ToString produces.
        if(language01 == SystemLanguage.Chinese.ToString())
        {
            if (language02 == SystemLanguage.ChineseSimplified.ToString()) return true;
        }
        else if (language01 == SystemLanguage.ChineseSimplified.ToString())
        {
            if (language02 == SystemLanguage.Chinese.ToString()) return true;
        }

        if (language01 == language02) return true;
        return false;
    }

    public override string ToString()
    {
        Cyvotor_Language mLanguage = GetLanguage();
        if(mLanguage != null) 
            return mLanguage.languageText;
        return string.Empty;
    }
}
