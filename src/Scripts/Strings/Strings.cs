/*
 * Keeps one persistent localization component that loads key=value text files from
 * Resources/strings and answers key lookups through the static Get. Load reads English as the
 * fallback table and the current language as the main table. GetString checks the main table, then
 * the fallback, and otherwise returns the key in angle brackets. Update reloads the main table
 * whenever the preferred language in settings differs from the last one loaded, and LoadLang
 * records that language so the reload does not repeat.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class Strings : MonoBehaviour
{
    private static Strings instance;
    private Dictionary<string, string> defaultStrings;
    private Dictionary<string, string> strings;
    private bool loaded;
    private string loadedLang = string.Empty;
    /// <summary>
    /// Keys are SystemLanguage names, which getCurrentLanguage returns and LoadLang uses as file
    /// names under strings/; values are the names shown to players.
    /// </summary>
    public static Dictionary<string, string> availableLanguages = new Dictionary<string, string>
    {
        { SystemLanguage.English.ToString(), "English" },
        { SystemLanguage.French.ToString(), "Français" },
        { SystemLanguage.German.ToString(), "Deutsch" },
        { SystemLanguage.Chinese.ToString(), "简体中文" },
        { SystemLanguage.Japanese.ToString(), "日本語" },
        { SystemLanguage.Russian.ToString(), "Pусский" },
        { SystemLanguage.Italian.ToString(), "Italiano" },
        { SystemLanguage.Spanish.ToString(), "Español" },
        { SystemLanguage.Portuguese.ToString(), "português"}
    };

    void Awake()
    {
        // The first instance survives scene loads; later copies destroy their own game object so
        // only one stays active.
        if (instance == null)
        {
            this.loaded = false;
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            if (instance != this)
            {
                Destroy(this.gameObject);
            }
        }
    }

    void Start()
    {
        // Chinese is removed before Load on Android builds that are not DRM-free, so
        // getCurrentLanguage no longer accepts it as a system-language match there.
        if (DevUtils.isAndroid () && !DevUtils.IS_DRM_FREE) {
            availableLanguages.Remove (SystemLanguage.Chinese.ToString ());
        }
        Load();
    }

    void Update()
    {
        if (loadedLang!=null && !loadedLang.Equals(string.Empty) && loadedLang != PlayerModel.Instance.settings.preferedLanguage)
        {
            instance.strings = instance.LoadLang(PlayerModel.Instance.settings.preferedLanguage, false);
        }
    }

    private string GetString(string key)
    {
        if(strings==null){
            Load();
        }
        // On mobile, a _DESKTOP key is swapped for its _MOBILE twin, so HINT_DESKTOP becomes
        // HINT_MOBILE.
        if (key.Contains("_DESKTOP") && DevUtils.isMobile())
        {
            key = key.Replace("_DESKTOP", "_MOBILE");
        }
        string value = string.Empty;
        if (strings.ContainsKey(key))
        {
            value = strings[key];
        }else if (defaultStrings.ContainsKey(key))
        {
            // In the editor, a key missing from the current language shows as MISSING_ plus the
            // key, while players get the English text.
            if (Application.isEditor)
            {
                value = "MISSING_" + key;
            }else
            {
                value = defaultStrings[key];
            }
        }else
        {
            value = "<" + key + ">";
        }
        // A blank value, or one made only of a newline or a carriage return, also counts as
        // missing.
        if(string.IsNullOrEmpty(value) || ((value.Length == 1) && (value.Equals("\n") || (value.Equals("\r")))))
        {
            Debug.Log("load default text for " + key);
            if (Application.isEditor)
            {
                value = "<" + key + ">";
            }else
            {
                value = defaultStrings[key];
            }
        }
        return value;

    }

    public static string getCurrentLanguage()
    {
        try
        {
            if (PlayerModel.Instance.settings != null && PlayerModel.Instance.settings.preferedLanguage != null)
            {
                return PlayerModel.Instance.settings.preferedLanguage;
            }
            string lang = Application.systemLanguage.ToString();
            // Both Chinese system variants map to the single Chinese file; unsupported system
            // languages fall back to English.
            if (lang == SystemLanguage.ChineseSimplified.ToString() || lang == SystemLanguage.ChineseTraditional.ToString())
            {
                lang = "Chinese";
                return lang;
            }
            if (!availableLanguages.ContainsKey(lang))
            {
                return SystemLanguage.English.ToString();
            }else
            {
                return lang;
            }
        }catch(Exception e)
        {
            // On any exception the stack trace is sent as automatic feedback and English is used.
            Debug.Log("exception " + e);
            FeedbackRequest feedbackRequest = new FeedbackRequest("Impossible to get the current language : " + e.StackTrace, FeedbackType.automatic_feedback, null, "automatic_feedback");
            FeedbackService feedbackService = new FeedbackService(null, null, feedbackRequest);
            feedbackService.Start();
            return SystemLanguage.English.ToString();
        }
    }

    public static void reloadForLang(string lang)
    {
        // English reuses the fallback table already loaded instead of reading the file again.
        if (lang == SystemLanguage.English.ToString())
        {
            instance.strings = instance.defaultStrings;
        }else
        {
            instance.strings = instance.LoadLang(lang, false);
        }

    }

    public static void forceReload()
    {
        // Clearing loaded lets Load read both tables again.
        instance.loaded = false;
        instance.Load();
    }

    private void Load()
    {
        if (loaded)
        {
            return;
        }
        defaultStrings = this.LoadLang(SystemLanguage.English.ToString(), true);
        strings = this.LoadLang(getCurrentLanguage(), false);
        loaded = true;
    }

    private Dictionary<string, string> LoadLang(string lang, bool defaultString)
    {
        if (!defaultString)
        {
            loadedLang = lang;
        }

        var dic = new Dictionary<string, string>();
        TextAsset langfile = (TextAsset)Resources.Load("strings/" + lang, typeof(TextAsset));
        if (langfile != null)
        {
            // Each line splits at its first '=', so "a=b=c" gives key "a" and value "b=c"; lines
            // without '=' are skipped, and a repeated key keeps its first value.
            string[] lines = langfile.text.Split("\n"[0]);
            foreach (string line in lines)
            {
                var tokens = line.Split(new char[] { "="[0] }, 2);
                if (tokens.Length < 2)
                {
                    continue;
                }
                if (dic.ContainsKey(tokens[0]))
                {
                    Debug.Log("duplicate key : " + tokens[0]);
                }
                else
                {
                    dic.Add(tokens[0], tokens[1]);
                }
            }
        }else
        {
            Debug.LogError("file not found : strings/" + lang);
        }
        return dic;
    }

    public static string Get(string key)
    {
        if (instance == null)
        {
            // Before any instance has awoken, the key is returned wrapped in dollar signs.
            return "$" + key + "$";
        }
        return instance.GetString(key);
    }

    public static Dictionary<string, string> GetDictionaryForTesting(string lang)
    {
        // Passing true leaves loadedLang unchanged, so test loads do not trigger a reload in
        // Update.
        return instance.LoadLang(lang, true);
    }

    public static Dictionary<string, string> GetDictionaryOldForTesting(string lang)
    {
        return instance.LoadLang("old/"+lang, true);
    }
}
