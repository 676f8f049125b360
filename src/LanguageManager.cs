/*
 * Looks up UI strings in a JSON table of language name to key/text objects, loaded once from
 * Resources by a lazily created singleton. The language is worked out again from
 * Application.systemLanguage on every call, and a language missing from the table falls back to
 * English. GetTargetStr tries the current language, then English, then returns the key itself, so
 * a missing text shows its key instead of failing. The font and voice folder follow the same
 * language name.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 多语言：文字表在 Resources/Language/language.json，按系统语言选择，表里没有的语言用英语。
/// </summary>
public class LanguageManager
{
    private static LanguageManager _instance = null;
    public static LanguageManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LanguageManager();
            }
            return _instance;
        }
    }

    private const string DefaultLanguage = "English";
    /// <summary>
    /// Stays null when the asset is missing, so every lookup falls back to English and then to the
    /// key.
    /// </summary>
    private JsonData table;

    private LanguageManager()
    {
        TextAsset asset = Resources.Load<TextAsset>("Language/language");
        if (asset != null)
        {
            table = JsonMapper.ToObject(asset.text);
        }
        else
        {
            Debug.LogWarning("Language table not found: Language/language");
        }
    }

    /// <summary>
    /// 当前语言名（SystemLanguage 的名字，如 "English"、"ChineseSimplified"）
    /// </summary>
    public string GetLanguageName()
    {
        SystemLanguage lan = Application.systemLanguage;
        // 未区分简繁的中文按简体
        if (lan == SystemLanguage.Chinese)
        {
            lan = SystemLanguage.ChineseSimplified;
        }
        string name = lan.ToString();
        // For example, a French system with no "French" entry gets "English"; with the table
        // missing, every system gets "English".
        if (table != null && table.IsObject && table.ContainsKey(name))
        {
            return name;
        }
        return DefaultLanguage;
    }

    /// <summary>
    /// 当前语言的整张文字表
    /// </summary>
    public JsonData GetUILanguage()
    {
        string name = GetLanguageName();
        if (table != null && table.IsObject && table.ContainsKey(name))
        {
            return table[name];
        }
        // An empty object lets GetTargetStr call ContainsKey without a null check.
        JsonData empty = new JsonData();
        empty.SetJsonType(JsonType.Object);
        return empty;
    }

    /// <summary>
    /// 取文字；当前语言没有时用英语，都没有时返回 key 本身
    /// </summary>
    public string GetTargetStr(string key)
    {
        JsonData lan = GetUILanguage();
        if (lan.ContainsKey(key))
        {
            return lan[key].ToString();
        }
        if (table != null && table.IsObject && table.ContainsKey(DefaultLanguage) && table[DefaultLanguage].ContainsKey(key))
        {
            return table[DefaultLanguage][key].ToString();
        }
        // For example, an "Apple" key found in neither language logs this warning and shows
        // "Apple".
        Debug.LogWarning("Language key not found: " + key);
        return key;
    }

    /// <summary>
    /// 字体在 Resources/Font/ 下：中文用 ChineseSimplified，其他用 English；没有时为 null
    /// </summary>
    public Font GetFont()
    {
        string name = GetLanguageName();
        // Traditional Chinese also gets the simplified font, since there is only one Chinese font
        // path.
        if (name == "ChineseSimplified" || name == "ChineseTraditional")
        {
            return Resources.Load<Font>("Font/ChineseSimplified");
        }
        return Resources.Load<Font>("Font/English");
    }

    /// <summary>
    /// 语音文件夹，如 "English/"
    /// </summary>
    public string GetVoiceFolder()
    {
        return GetLanguageName() + "/";
    }

    public bool GetisArabic()
    {
        return GetLanguageName() == "Arabic";
    }
}
