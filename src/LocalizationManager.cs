/*
 * The game's language (Chinese or English) over the Localization text tables: numeric text keys,
 * formatted texts and the Chinese check.
 */
using UnityEngine;

public class LocalizationManager : BaseManager<LocalizationManager>
{
    public enum Language
    {
        CN,
        EN,
    }

    private Language m_Language = Language.EN;

    public void SetLanguage(Language language)
    {
        m_Language = language;
        Localization.SetLanguage(language == Language.CN ? Localization.LANGUAGE_SIMPLIFIED_CHINESE : Localization.LANGUAGE_ENGLISH);
    }

    public bool CheckIsCN()
    {
        return m_Language == Language.CN;
    }

    public string GetText(int key)
    {
        return Localization.GetText(key.ToString());
    }

    public string GetTextByFormat(int key, params object[] args)
    {
        return string.Format(GetText(key), args);
    }
}
