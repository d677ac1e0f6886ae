/*
 * Loads interface text from the Resources XML asset LocalizationText into two static tables, one
 * for the current language and one for English, and serves lookups from them. GetText tries the
 * current-language table first, then the English table, then returns the key with a missing-text
 * suffix. Changing the language through SetLanguage clears and reparses the whole asset, and a
 * getter that finds a table empty also reloads it. The asset must have a node before its root
 * element, and the root's first child holds TextKey elements, each with a name attribute and one
 * child element per language code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

/// <summary>
/// class to handle all text UI in the game to help with the localization
/// </summary>
public class Localization
{
    /// <summary>
    /// Each code must exactly match the child element names under each TextKey, because AddContent
    /// compares them with LocalName. For example, German uses GE and Spanish uses SP.
    /// </summary>
    public const string LANGUAGE_ENGLISH = "EN";  //英文
    public const string LANGUAGE_SIMPLIFIED_CHINESE = "CN"; //简体
    public const string LANGUAGE_JAPANESE = "JP";  //日文
    public const string LANGUAGE_FRENCH = "FR";  //法文
    public const string LANGUAGE_GERMAN = "GE";  //德文
    public const string LANGUAGE_ITALY = "IT"; //意大利
    public const string LANGUAGE_KOREA = "KR"; //韩文
    public const string LANGUAGE_RUSSIA = "RU"; //俄文
    public const string LANGUAGE_SPANISH = "SP"; //西班牙文
    /// <summary>
    /// English is also the fallback: AddContent fills _defaultContent from elements named with this
    /// code.
    /// </summary>
    public const string LANGUAGE_DEFAULT = "EN";
    private const string CONTENT_FILE_NAME = "LocalizationText";
    /// <summary>
    /// CreateContent rebuilds both tables together. Nothing in this class sets them to null, so the
    /// null checks in the getters only matter for the empty case.
    /// </summary>
    private static IDictionary<string, string> _content = new Dictionary<string, string>();
    private static IDictionary<string, string> _defaultContent = new Dictionary<string, string>();
    private const string XML_NODE_KEY = "TextKey";
    private const string XML_ATTRIBUTE_NAME = "name";
    private const string ALERT_DUMPLACATION = " has been found multiple times in the XML allowed only once!";
    private const string ALERT_KEY_MISSING = " No Text defined";
    /// <summary>
    /// Starts as English and changes only through the Language setter.
    /// </summary>
    private static string _language = LANGUAGE_DEFAULT;

    /// <summary>
    /// returns the current language 
    /// to set the language use SetLanguage
    /// </summary>
    private static string Language
    {
        get { return Localization._language; }
        set
        {
            // Reloads only when the code actually changes, so setting the same language twice does
            // not reparse the XML.
            if (Localization._language != value)
            {
                Localization._language = value;
                Localization.CreateContent(); //recreate content for changed language
            }
        }

    }

    /// <summary>
    /// returns a text defined in the XML or an alert message if the key is missing
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetText(string key)
    {
        // TryGetValue sets text to null on a miss, which the null tests detect. A key stored with
        // empty content returns an empty string and never falls back to English. A key found in
        // neither table, such as Play, returns "Play No Text defined". A null key throws from
        // TryGetValue.
        string text = string.Empty;
        // Reading Content can trigger a full load of both tables when the current one is empty.
        Content.TryGetValue(key, out text);
        if (text == null) //get default language
        {
            DefaultContent.TryGetValue(key, out text);
            if (text == null) //return missing content indicator 
            {
                return key + ALERT_KEY_MISSING;
            }
        }
        return text;
    }

    /// <summary>
    /// Gets the current language.
    /// </summary>
    /// <returns></returns>
    public static string GetLanguage()
    {
        return Language;
    }

    /// <summary>
    /// Maps Unity's SystemLanguage to a code. Only the three Chinese values (all to CN), French,
    /// German, Italian, Japanese, Korean, Russian and Spanish get their own codes. Every other
    /// listed language, and any value not listed, maps to English.
    /// </summary>
    public static string LanguageEnumToString(SystemLanguage pEnum)
    {
        switch (pEnum)
        {
            case SystemLanguage.Afrikaans:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Arabic:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Basque:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Belarusian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Bulgarian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Catalan:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Chinese:
                {
                    return LANGUAGE_SIMPLIFIED_CHINESE;
                }
            case SystemLanguage.Czech:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Danish:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Dutch:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.English:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Estonian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Faroese:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Finnish:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.French:
                {
                    return LANGUAGE_FRENCH;
                }
            case SystemLanguage.German:
                {
                    return LANGUAGE_GERMAN;
                }
            case SystemLanguage.Greek:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Hebrew:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Icelandic:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Indonesian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Italian:
                {
                    return LANGUAGE_ITALY;
                }
            case SystemLanguage.Japanese:
                {
                    return LANGUAGE_JAPANESE;
                }
            case SystemLanguage.Korean:
                {
                    return LANGUAGE_KOREA;
                }
            case SystemLanguage.Latvian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Lithuanian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Norwegian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Polish:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Portuguese:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Romanian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Russian:
                {
                    return LANGUAGE_RUSSIA;
                }
            case SystemLanguage.SerboCroatian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Slovak:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Slovenian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Spanish:
                {
                    return LANGUAGE_SPANISH;
                }
            case SystemLanguage.Swedish:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Thai:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Turkish:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Ukrainian:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Unknown:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.Vietnamese:
                {
                    return LANGUAGE_ENGLISH;
                }
            case SystemLanguage.ChineseSimplified:
                {
                    return LANGUAGE_SIMPLIFIED_CHINESE;
                }
            case SystemLanguage.ChineseTraditional:
                {
                    // Traditional Chinese shares the CN table, because no separate code exists.
                    return LANGUAGE_SIMPLIFIED_CHINESE;
                }
            default:
                {
                    return LANGUAGE_ENGLISH;
                }

        }
    }

    public static void SetLanguage(SystemLanguage language)
    {
        // Converts the value first, so SystemLanguage.Portuguese becomes EN, and then uses the
        // string overload.
        SetLanguage(LanguageEnumToString(language));
    }


    /// <summary>
    /// Sets the language. triggers reload of texts
    /// </summary>
    /// <param name="language">use LANGUAGE constants for parameter</param>
    public static void SetLanguage(string language)
    {
        // Accepts any string. If no elements in the XML match the code, _content stays empty, so
        // every lookup reloads the asset and then falls back to English.
        Localization.Language = language;
    }


    /// <summary>
    /// Returns the dictionary containing the texts with its language
    /// If the texts are not existing the XML file is loaded and the dictionary is created
    /// </summary>
    /// <value></value>
    private static IDictionary<string, string> Content
    {
        get
        {
            // An empty table counts as not loaded, so the first access loads it. CreateContent
            // fills both tables in one pass.
            if (Localization._content == null || Localization._content.Count == 0)
            {
                Localization.CreateContent();
            }
            return Localization._content;
        }
    }


    /// <summary>
    /// content in default language
    /// </summary>
    /// <value></value>
    private static IDictionary<string, string> DefaultContent
    {
        get
        {
            // Follows the same lazy rule as Content. Because both tables are filled together,
            // English is usually already loaded by the time this runs.
            if (Localization._defaultContent == null ||
                Localization._defaultContent.Count == 0)
            {
                Localization.CreateContent();
            }
            return Localization._defaultContent;
        }
    }


    /// <summary>
    /// Gets the content.
    /// </summary>
    /// <returns>The content.</returns>
    private static IDictionary<string, string> GetContent()
    {
        // Loads lazily in the same way as the Content property.
        if (Localization._content == null || Localization._content.Count == 0)
        {
            Localization.CreateContent();
        }
        return Localization._content;
    }


    /// <summary>
    /// Adds the content.
    /// </summary>
    /// <param name="xNode">X node.</param>
    private static void AddContent(XmlNode xNode)
    {
        // Reads only direct children named TextKey and skips all other nodes. A TextKey without a
        // name attribute makes GetNamedItem return null, and the Value access then throws.
        foreach (XmlNode node in xNode.ChildNodes)
        {
            if (node.LocalName == XML_NODE_KEY)
            {
                string key = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME).Value;
                string content = string.Empty;
                // One language element can feed both tables. When the current language is EN, the
                // same element matches both checks below and is added to each.
                foreach (XmlNode language in node)
                {
                    if (language.LocalName == Localization._language)
                    {
                        // Empty text is stored as an empty string, not skipped, so GetText returns
                        // blank text for it.
                        content = !string.IsNullOrEmpty(language.InnerText) ?
                                            language.InnerText :
                                            string.Empty;
                        // A key seen twice loses its text: the value becomes the key plus the
                        // duplicate warning, such as "Title has been found multiple times...", so
                        // the problem shows on screen. Later repeats keep the same warning, and
                        // two same-language elements under one TextKey trigger it as well.
                        if (Localization._content.ContainsKey(key))
                        {
                            // alert the developer and add a message as content;
                            Localization._content.Remove(key);
                            Localization._content.Add(key, key + ALERT_DUMPLACATION);
                        }
                        else
                        {
                            Localization._content.Add(key, content);
                        }
                    }
                    if (language.LocalName == LANGUAGE_DEFAULT)
                    {
                        content = !string.IsNullOrEmpty(language.InnerText) ?
                            language.InnerText :
                            string.Empty;
                        if (Localization._defaultContent.ContainsKey(key))
                        {
                            // alert the developer and add a message as content;
                            Localization._defaultContent.Remove(key);
                            Localization._defaultContent.Add(key, key + ALERT_DUMPLACATION);
                        }
                        else
                        {
                            Localization._defaultContent.Add(key, content);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Creates the content.
    /// </summary>
    private static void CreateContent()
    {
        // Resources.Load returns null when no TextAsset named LocalizationText exists. asset.text
        // then throws inside the try, which logs the error and returns.
        TextAsset asset = (TextAsset)Resources.Load(CONTENT_FILE_NAME, typeof(TextAsset));

        XmlDocument document = new XmlDocument();
        // With a null XmlResolver, the parser does not fetch external entities or DTDs while
        // loading.
        document.XmlResolver = null;
        try
        {
            document.LoadXml(asset.text);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return;
        }
        // The tables are cleared only after parsing succeeds, so a bad asset leaves the previous
        // texts in place. If there were none, the tables stay empty and every lookup tries to load
        // again.
        if (Localization._content != null) // rebuild the content
        {
            Localization._content.Clear();
        }
        if (Localization._defaultContent != null)
        {
            Localization._defaultContent.Clear();
        }
        // Item(1) expects a node before the root element, usually the XML declaration. Without
        // one, Item(1) is null and this line throws outside the try.
        XmlNode xnode = document.ChildNodes.Item(1).ChildNodes.Item(0);
        Localization.AddContent(xnode);

    }
}
