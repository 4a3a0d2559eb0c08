using System;
using System.Collections.Generic;

/// <summary>
/// The game's string table and current language. Only English strings ship, so every language
/// reads them; a key with no entry reads as the key itself.
/// </summary>
public class Localisation : SingletonScriptableObject<Localisation> {
    [Serializable]
    public struct Entry {
        public string key;
        public string text;

        public Entry(string key, string text) {
            this.key = key;
            this.text = text;
        }
    }

    public static event Action<GameLanguage> OnLanguageDidChange;

    static GameLanguage language = GameLanguage.English;

    /// <summary>
    /// The menus' strings: start menu, options rows and their values, panels and cheats.
    /// </summary>
    public Entry[] englishStrings = {
        new Entry("NEW_GAME", "New Game"),
        new Entry("CONTINUE", "Continue"),
        new Entry("OPTIONS", "Options"),
        new Entry("CREDITS", "Credits"),
        new Entry("BACK", "Back"),
        new Entry("AUDIO", "Audio"),
        new Entry("GRAPHICS", "Graphics"),
        new Entry("CONTROLS", "Controls"),
        new Entry("CHEATS", "Cheats"),
        new Entry("MUSIC_VOLUME", "Music Volume"),
        new Entry("SFX_VOLUME", "Sound Volume"),
        new Entry("VIBRATION", "Vibration"),
        new Entry("CONTROLLER_SOUNDS", "Controller Sounds"),
        new Entry("FULLSCREEN", "Fullscreen"),
        new Entry("RESOLUTION", "Resolution"),
        new Entry("QUALITY", "Quality"),
        new Entry("SHADOWS", "Shadows"),
        new Entry("ANTI_ALIASING", "Anti-Aliasing"),
        new Entry("ANISOTROPIC_FILTERING", "Anisotropic Filtering"),
        new Entry("VSYNC", "V-Sync"),
        new Entry("FRAME_LIMIT", "Frame Limit"),
        new Entry("REFLECTIONS", "Reflections"),
        new Entry("BIG_HEAD_MODE", "Big Head Mode"),
        new Entry("SPEED_RUNNER", "Speed Runner"),
        new Entry("SPEED_RUNNER_HINT", "{0} Hold to speed up time"),
        new Entry("ON", "On"),
        new Entry("OFF", "Off"),
        new Entry("LOW", "Low"),
        new Entry("MEDIUM", "Medium"),
        new Entry("HIGH", "High"),
        new Entry("VERY_HIGH", "Very High"),
        new Entry("X2", "2x"),
        new Entry("X4", "4x"),
        new Entry("X8", "8x"),
        new Entry("FORCED", "Forced"),
        new Entry("EVERY_VBLANK", "Every V-Blank"),
        new Entry("EVERY_SECOND_VBLANK", "Every Second V-Blank"),
        new Entry("FPS30", "30 FPS"),
        new Entry("FPS60", "60 FPS"),
    };

    Dictionary<string, string> table;

    public static GameLanguage GetLanguage() {
        return language;
    }

    /// <summary>
    /// Listeners hear only of a real change.
    /// </summary>
    public void SetLang(GameLanguage newLanguage) {
        if (language != newLanguage) {
            language = newLanguage;
            OnLanguageDidChange.CallSafe(language);
        }
    }

    public bool HasString(string key) {
        return key != null && GetTable().ContainsKey(key);
    }

    /// <summary>
    /// The text for the key, the key itself when the table has no entry, or empty for no key.
    /// </summary>
    public string GetString(string key) {
        if (key == null) {
            return string.Empty;
        }
        string text;
        return GetTable().TryGetValue(key, out text) ? text : key;
    }

    Dictionary<string, string> GetTable() {
        if (table == null) {
            table = new Dictionary<string, string>();
            foreach (Entry entry in englishStrings) {
                table[entry.key] = entry.text;
            }
        }
        return table;
    }
}
