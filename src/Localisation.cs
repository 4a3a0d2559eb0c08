using System;
using System.Collections.Generic;

/// <summary>
/// The game's string table and current language. Only English strings ship, so every language
/// reads them; a key with no entry reads as the key itself.
/// </summary>
public class Localisation : SingletonScriptableObject<Localisation>
{
    [Serializable]
    public struct Entry
    {
        public string key;
        public string text;

        public Entry(string key, string text)
        {
            this.key = key;
            this.text = text;
        }
    }

    public static event Action<GameLanguage> OnLanguageDidChange;

    static GameLanguage language = GameLanguage.English;

    /// <summary>
    /// The English strings by key (the table asset's data).
    /// </summary>
    public Entry[] englishStrings = { };

    Dictionary<string, string> table;

    public static GameLanguage GetLanguage()
    {
        return language;
    }

    /// <summary>
    /// Listeners hear only of a real change.
    /// </summary>
    public void SetLang(GameLanguage newLanguage)
    {
        if (language != newLanguage)
        {
            language = newLanguage;
            OnLanguageDidChange.CallSafe(language);
        }
    }

    public bool HasString(string key)
    {
        return key != null && GetTable().ContainsKey(key);
    }

    /// <summary>
    /// The text for the key, the key itself when the table has no entry, or empty for no key.
    /// </summary>
    public string GetString(string key)
    {
        if (key == null)
        {
            return string.Empty;
        }
        string text;
        return GetTable().TryGetValue(key, out text) ? text : key;
    }

    Dictionary<string, string> GetTable()
    {
        if (table == null)
        {
            table = new Dictionary<string, string>();
            foreach (Entry entry in englishStrings)
            {
                table[entry.key] = entry.text;
            }
        }
        return table;
    }
}
