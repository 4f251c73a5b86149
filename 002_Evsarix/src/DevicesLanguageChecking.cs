/*
 * Chooses the UI language at startup and swaps font replacements to suit it. In debug mode Awake
 * forces the debug language. Otherwise it maps the system language to a language name and falls
 * back to English when Localization has no language by that name. The chosen name is stored in the
 * localization component, and then each reference font is pointed at a replacement. Which
 * replacement is used depends on the language and, for Chinese, on the Android SDK level.
 */
using UnityEngine;

public class DevicesLanguageChecking : MonoBehaviour
{
    /// <summary>
    /// Reference fonts whose replacement gets swapped; each replacement array is indexed in
    /// parallel with this one and must be at least as long.
    /// </summary>
    public UIFont[] fontReferences;
    public UIFont[] koreanFontReplacements;
    public UIFont[] thaiFontReplacements;
    public UIFont[] chineseFontReplacements;
    public UIFont[] dynamicFontReplacements;

    public Localization localization;

    public bool _isDebug;
    public string debugLanguage;

    public static string _Native_getDeviceLanguage()
    {
        // Uses Unity's Android bridge to call a static Java method; the caller only checks its
        // result for a zh_CN prefix.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.test.test.DeviceLanguage"))
        {
        return jc.CallStatic<string>("getDefaultLanguage");
        }
    }

    void Awake()
    {
        if(_isDebug) {
            localization.currentLanguage = debugLanguage;
            switchFontAtlas(debugLanguage);
        } else {
            updateLanguage();
        }
    }

    string getDeviceLanguage()
    {
        string str = string.Empty;
        // System languages not listed below fall back to English.
        switch(Application.systemLanguage)
        {
            case SystemLanguage.English:
            str = "English";
            break;
            case SystemLanguage.German:
            str = "German";
            break;
            case SystemLanguage.French:
            str = "French";
            break;
            case SystemLanguage.Spanish:
            str = "Spanish";
            break;
            case SystemLanguage.Italian:
            str = "Italian";
            break;
            case SystemLanguage.Portuguese:
            str = "Portuguese";
            break;
            case SystemLanguage.Japanese:
            str = "Japanese";
            break;
            case SystemLanguage.Korean:
            str = "Korean";
            break;
            case SystemLanguage.ChineseTraditional:
            str = "Chinese";

            // Traditional Chinese is refined by the native string: a value starting with zh_CN
            // selects Sim_Chinese instead of Chinese.
            string _native = _Native_getDeviceLanguage();
            if(_native.StartsWith("zh_CN")) {
                str = "Sim_Chinese";
            }

            break;
            
            case SystemLanguage.Indonesian:
            str = "Indonesian";
            break;
            case SystemLanguage.Thai:
                str = "Thai";
                break;
            default:
                str = "English";
                break;
        }
        return str;
    }

    public bool canLocalization(string language)
    {
        // Matches by exact, case-sensitive name against every language Localization lists.
        for(int i = 0; i < localization.languages.Length; i++)
        {
            if(language == localization.languages[i].name)
            {
                return true;
            }
        }
        return false;
    }

    public void updateLanguage()
    {
        string device = "English";
        // Any name Localization cannot serve, such as Thai when there is no Thai entry, becomes
        // English.
        if(canLocalization(getDeviceLanguage()))
        {
            device = getDeviceLanguage();
        }
        else
        {
            device = "English";
        }
        localization.currentLanguage = device;

        switchFontAtlas(device);
    }

    void switchFontAtlas(string language)
    {
        // The starting value of 21 is replaced by the device's SDK_INT before any branch reads it.
        int build_version = 21;
        using(AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION")) {
            build_version = version.GetStatic<int>("SDK_INT");
            Debug.Log(build_version);
        }
        if (build_version > 20) {
            Debug.Log("SDK > 20!!");
        } else {
            Debug.Log("SDK <= 20!!");
        }
        if(language == "Korean")
        {
            for(int i = 0; i < fontReferences.Length; i++)
            {
                fontReferences[i].replacement = koreanFontReplacements[i];
            }
        }
        else if(language == "Thai")
        {
            for(int i = 0; i < fontReferences.Length; i++)
            {
                fontReferences[i].replacement = thaiFontReplacements[i];
            }
        }
        else if(language == "Chinese" || language == "Sim_Chinese")
        {
            // Chinese gets the dedicated Chinese fonts only above SDK 20. At SDK 20 or lower it
            // uses the dynamic fonts like the default branch, so SDK 19 with Sim_Chinese takes
            // dynamicFontReplacements.
            if(build_version > 20) {
                for(int i = 0; i < fontReferences.Length; i++) {
                    fontReferences[i].replacement = chineseFontReplacements[i];
                }
            } else {
                for(int i = 0; i < fontReferences.Length; i++) {
                    fontReferences[i].replacement = dynamicFontReplacements[i];
                }
            }
        }
        else
        {
            for(int i = 0; i < fontReferences.Length; i++)
            {
                fontReferences[i].replacement = dynamicFontReplacements[i];
            }
        }
    }

    /// <summary>
    /// Sets a language directly, skipping the canLocalization check and the English fallback that
    /// the parameterless overload applies.
    /// </summary>
    public void updateLanguage(string language)
    {
        localization.currentLanguage = language;
        switchFontAtlas(language);
    }
}
