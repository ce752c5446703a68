/*
 * Resolves the game's language. A language saved in PlayerPrefs under "lan" wins; otherwise the
 * device's system language is mapped to a LanguageConstants value, with English as the fallback.
 * All behaviour lives in static members, and the lazily created instance has no fields of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class LanguageManager
{
    private static LanguageManager _instance;
    private static LanguageConstants _currentLanguage = LanguageConstants.en;

    /// <summary>
    /// Native display names returned by GetEscapeLang, keyed by language; a language with no entry
    /// here falls back to "English".
    /// </summary>
    private static Dictionary<LanguageConstants, string> supportLanguages = new Dictionary<LanguageConstants, string>
    {
        {LanguageConstants.en, "English"},
        {LanguageConstants.fr, "Français"},
        {LanguageConstants.de, "Deutsch"},
        {LanguageConstants.it, "Italiano"},
        {LanguageConstants.es, "Español"},
        {LanguageConstants.pt, "Português"},
        {LanguageConstants.ru, "Pусский"},
        {LanguageConstants.ko, "한국어"},
        {LanguageConstants.ja, "日本語"},
    };

    private LanguageManager ()
    {
    }

    public static LanguageManager Instance
    {
        get{
            if (_instance == null) {
                _instance = new LanguageManager ();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Drops the shared instance, so the next read of Instance builds a new one.
    /// </summary>
    public void Clear ()
    {
        _instance = null;
    }

    /// <summary>
    /// The getter never reads _currentLanguage. It parses the saved "lan" string back into the
    /// enum, and only when no key is saved does the system language decide, e.g.
    /// SystemLanguage.German gives de and an unmapped language gives en.
    /// </summary>
    public static LanguageConstants currentLanguage { 
        get { 
            if (PlayerPrefs.HasKey ("lan")) {
                return (LanguageConstants)System.Enum.Parse (typeof(LanguageConstants), PlayerPrefs.GetString ("lan"));
            }
            LanguageConstants result = LanguageConstants.en;
            switch (Application.systemLanguage) {
            case SystemLanguage.French:
                result = LanguageConstants.fr;
                break;
            case SystemLanguage.German:
                result = LanguageConstants.de;
                break;
            case SystemLanguage.Italian:
                result = LanguageConstants.it;
                break;
            case SystemLanguage.Spanish:
                result = LanguageConstants.es;
                break;
            case SystemLanguage.Portuguese:
                result = LanguageConstants.pt;
                break;
            case SystemLanguage.Russian:
                result = LanguageConstants.ru;
                break;
            case SystemLanguage.Korean:
                result = LanguageConstants.ko;
                break;
            case SystemLanguage.Japanese:
                result = LanguageConstants.ja;
                break;
            default:
                result = LanguageConstants.en;
                break;
            }
            return result;
        } 
        // The lowercase enum name stored here is what later reads return, so it overrides the
        // system language from then on.
        set { 
            _currentLanguage = value; 
            PlayerPrefs.SetString ("lan", _currentLanguage.ToString ().ToLower ());
        } 
    }

    /// <summary>
    /// Matches the abbreviation against the enum names in any case, so "FR" yields "Français". An
    /// abbreviation that matches no enum name, or a language with no supportLanguages entry, yields
    /// "English".
    /// </summary>
    public static string GetEscapeLang (string abb)
    {
        string[] lans = System.Enum.GetNames(typeof(LanguageConstants));
        bool include = false;
        foreach (string item in lans) {
            if (abb.ToLower () == item.ToLower()) {
                include = true;
                break;
            }
        }
        if(include){
            LanguageConstants lc = (LanguageConstants)(System.Enum.Parse(typeof(LanguageConstants),abb,true));
            if (supportLanguages.ContainsKey(lc)) {
                return supportLanguages [lc];
            } 
        }
        return "English";
    }

    /// <summary>
    /// Builds a suffix from the current language's enum name, e.g. "_de" for German.
    /// </summary>
    public static string GetI18nPrefixByLanguage ()
    {
        return "_" + currentLanguage.ToString ();
    }
   
}
