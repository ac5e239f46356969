/*
 * Converts between language codes and English language names using one static table, and finds the
 * device's language name. GetSystemLanguage prefers Unity's reported system language and only when
 * that is Unknown asks the Android default locale through Java calls, mapping its code with
 * GetLanguageByCode. GetCodeByLanguage and GetLanguageByCode both scan the table linearly and fall
 * back to English.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlvarioLanguageTool : MonoBehaviour
{
    /// <summary>
    /// Keys are lowercase region codes; script variants have three parts with the language in the
    /// middle. Several keys share a name, and each name's keys share one language part except
    /// Norwegian, whose keys give nb and nn.
    /// </summary>
    private static Dictionary<string, string> languages = new Dictionary<string, string>
    {
        {"af-za", "Afrikaans"},
        {"sq-al", "Albanian"},
        {"ar-dz", "Arabic"},
        {"ar-bh", "Arabic"},
        {"ar-eg", "Arabic"},
        {"ar-iq", "Arabic"},
        {"ar-jo", "Arabic"},
        {"ar-kw", "Arabic"},
        {"ar-lb", "Arabic"},
        {"ar-ly", "Arabic"},
        {"ar-ma", "Arabic"},
        {"ar-om", "Arabic"},
        {"ar-qa", "Arabic"},
        {"ar-sa", "Arabic"},
        {"ar-sy", "Arabic"},
        {"ar-tn", "Arabic"},
        {"ar-ae", "Arabic"},
        {"ar-ye", "Arabic"},
        {"hy-am", "Armenian"},
        {"cy-az-az", "Azeri"},
        {"lt-az-az", "Azeri"},
        {"eu-es", "Basque"},
        {"be-by", "Belarusian"},
        {"bg-bg", "Bulgarian"},
        {"ca-es", "Catalan"},
        {"zh-cn", "Chinese"},
        {"zh-hk", "Chinese"},
        {"zh-mo", "Chinese"},
        {"zh-sg", "Chinese"},
        {"zh-tw", "Chinese"},
        {"zh-chs", "Chinese"},
        {"zh-cht", "Chinese"},
        {"hr-hr", "Croatian"},
        {"cs-cz", "Czech"},
        {"da-dk", "Danish"},
        {"div-mv", "Dhivehi"},
        {"nl-be", "Dutch"},
        {"nl-nl", "Dutch"},
        {"en-au", "English"},
        {"en-bz", "English"},
        {"en-ca", "English"},
        {"en-cb", "English"},
        {"en-ie", "English"},
        {"en-jm", "English"},
        {"en-nz", "English"},
        {"en-ph", "English"},
        {"en-za", "English"},
        {"en-tt", "English"},
        {"en-gb", "English"},
        {"en-us", "English"},
        {"en-zw", "English"},
        {"et-ee", "Estonian"},
        {"fo-fo", "Faroese"},
        {"fa-ir", "Farsi"},
        {"fi-fi", "Finnish"},
        {"fr-be", "French"},
        {"fr-ca", "French"},
        {"fr-fr", "French"},
        {"fr-lu", "French"},
        {"fr-mc", "French"},
        {"fr-ch", "French"},
        {"gl-es", "Galician"},
        {"ka-ge", "Georgian"},
        {"de-at", "German"},
        {"de-de", "German"},
        {"de-li", "German"},
        {"de-lu", "German"},
        {"de-ch", "German"},
        {"el-gr", "Greek"},
        {"gu-in", "Gujarati"},
        {"he-il", "Hebrew"},
        {"hi-in", "Hindi"},
        {"hu-hu", "Hungarian"},
        {"is-is", "Icelandic"},
        {"id-id", "Indonesian"},
        {"it-it", "Italian"},
        {"it-ch", "Italian"},
        {"ja-jp", "Japanese"},
        {"kn-in", "Kannada"},
        {"kk-kz", "Kazakh"},
        {"ko-kr", "Korean"},
        {"ky-kz", "Kyrgyz"},
        {"lv-lv", "Latvian"},
        {"lt-lt", "Lithuanian"},
        {"mk-mk", "Macedonian"},
        {"ms-bn", "Malay"},
        {"ms-my", "Malay"},
        {"mr-in", "Marathi"},
        {"mn-mn", "Mongolian"},
        {"nb-no", "Norwegian"},
        {"nn-no", "Norwegian"},
        {"pl-pl", "Polish"},
        {"pt-br", "Portuguese"},
        {"pt-pt", "Portuguese"},
        {"pa-in", "Punjabi"},
        {"ro-ro", "Romanian"},
        {"ru-ru", "Russian"},
        {"sa-in", "Sanskrit"},
        {"cy-sr-sp", "Serbian"},
        {"lt-sr-sp", "Serbian"},
        {"sk-sk", "Slovak"},
        {"sl-si", "Slovenian"},
        {"es-ar", "Spanish"},
        {"es-bo", "Spanish"},
        {"es-cl", "Spanish"},
        {"es-co", "Spanish"},
        {"es-cr", "Spanish"},
        {"es-do", "Spanish"},
        {"es-ec", "Spanish"},
        {"es-sv", "Spanish"},
        {"es-gt", "Spanish"},
        {"es-hn", "Spanish"},
        {"es-mx", "Spanish"},
        {"es-ni", "Spanish"},
        {"es-pa", "Spanish"},
        {"es-py", "Spanish"},
        {"es-pe", "Spanish"},
        {"es-pr", "Spanish"},
        {"es-es", "Spanish"},
        {"es-uy", "Spanish"},
        {"es-ve", "Spanish"},
        {"sw-ke", "Swahili"},
        {"sv-fi", "Swedish"},
        {"sv-se", "Swedish"},
        {"syr-sy", "Syriac"},
        {"ta-in", "Tamil"},
        {"tt-ru", "Tatar"},
        {"te-in", "Telugu"},
        {"th-th", "Thai"},
        {"tr-tr", "Turkish"},
        {"uk-ua", "Ukrainian"},
        {"ur-pk", "Urdu"},
        {"cy-uz-uz", "Uzbek"},
        {"lt-uz-uz", "Uzbek"},
        {"vi-vn", "Vietnamese"}
    };

    /// <summary>
    /// Computed again on each read, so every access may repeat the Android lookup.
    /// </summary>
    public static string systemLanguage { get { return GetSystemLanguage(); } }
    
    /// <summary>
    /// Returns the upper-case first two characters of the language part of the first code whose
    /// name matches without regard to case, so "german" gives "DE" and "serbian" "SR". An unknown
    /// name gives "EN", and a null name throws.
    /// </summary>
    public static string GetCodeByLanguage(string language)
    {
        foreach (string code in languages.Keys)
            if (languages[code].ToLower().Equals(language.ToLower()))
                return LanguagePart(code).Substring(0, 2).ToUpper();
        return "EN";
    }

    /// <summary>
    /// A longer code is cut to its first two characters, so "de-DE" becomes "de". The prefix scan
    /// below then returns the first key whose language part starts with it, so "fr" gives "French"
    /// and "lt" "Lithuanian".
    /// </summary>
    public static string GetLanguageByCode(string code)
    {
        // if Microsoft Language code pass to method
        if (code.Length > 2)
            code = code.Substring(0, 2);
        if (languages.ContainsKey(code.ToLower()))
            return languages[code.ToLower()];

        // if Android Language code check resutl
        foreach (string lang in languages.Keys)
            if (LanguagePart(lang).Equals(code.ToLower()) || LanguagePart(lang).StartsWith(code.ToLower()))
                return languages[lang];
        // Reached for codes matching no language part, such as xx.
        return "English";
    }

    /// <summary>
    /// The language part of a key: script-variant keys such as "lt-az-az" (Latin Azeri) carry it
    /// in the middle, the others first.
    /// </summary>
    private static string LanguagePart(string code)
    {
        var parts = code.Split('-');
        // Two parts give index 0 and three give index 1; every key has a hyphen, so the index is
        // never negative.
        return parts[parts.Length - 2];
    }
    
    #region Android Code

    public static string GetSystemLanguage()
    {
        if (Application.systemLanguage != SystemLanguage.Unknown)
        {
            // This is the name of Unity's SystemLanguage value, which can differ from the table's
            // names.
            var detectSysLanguage = Application.systemLanguage.ToString();
            if (detectSysLanguage.Contains(" "))
            {
                return detectSysLanguage.Split(' ')[0];
            }
            else
            {
                return detectSysLanguage;
            }
        }
        
        // Only reached when Unity reports Unknown; any exception from the Java calls is swallowed,
        // leading to English.
        try
        {
            var androidJavaLocale = new AndroidJavaClass("java.util.Locale");
            var defaultLocale = androidJavaLocale.CallStatic<AndroidJavaObject>("getDefault");
            // Java's getLanguage gives a lowercase language code such as de, mapped to a name
            // through the table.
            var languageCode = defaultLocale.Call<string>("getLanguage");
            return GetLanguageByCode(languageCode);
        }
        catch { }
        return "English";
    }

    #endregion
}
