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

    public void SetLanguage(Language language)
    {
        Localization.SetLanguage(language == Language.CN ? Localization.LANGUAGE_SIMPLIFIED_CHINESE : Localization.LANGUAGE_ENGLISH);
    }

    public bool CheckIsCN()
    {
        return Localization.GetLanguage() == Localization.LANGUAGE_SIMPLIFIED_CHINESE;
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
