using System;
using UnityEngine;

/// <summary>
/// Owns the player's save data. It is kept as JSON under one PlayerPrefs key, so it lands in the
/// PlayerPrefs file in Application.persistentDataPath and survives a restart. Every change that
/// GameProgression or GamePreferences reports is written back at once.
/// </summary>
public static class Progression
{
    const string SAVE_KEY = "PlayerSaveData";

    static PlayerSaveData loadedData;
    static Action<PlayerSaveData> onSaveDataReady;

    public static bool IsDataLoaded
    {
        get { return loadedData != null; }
    }

    /// <summary>
    /// The loaded save; reading it before anything asked for a load loads it first, so it is never
    /// null.
    /// </summary>
    public static PlayerSaveData activePlayerData
    {
        get
        {
            if (loadedData == null)
            {
                LoadPlayerData();
            }
            return loadedData;
        }
    }

    /// <summary>
    /// Reads the save afresh (a new save when none is stored) and hands it to every registered
    /// callback.
    /// </summary>
    public static void LoadPlayerData()
    {
        if (loadedData != null)
        {
            loadedData.gameProgression.OnDataChanged -= Save;
            loadedData.gamePreferences.OnDataChanged -= Save;
        }

        PlayerSaveData data = new PlayerSaveData();
        string json = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            JsonUtility.FromJsonOverwrite(json, data);
        }
        data.gameProgression.OnDataChanged += Save;
        data.gamePreferences.OnDataChanged += Save;
        loadedData = data;

        onSaveDataReady.CallSafe(loadedData);
    }

    /// <summary>
    /// The callback runs now when the save is already loaded, and again on every later load, until
    /// it is removed.
    /// </summary>
    public static void AddCallbackWhenSaveDataIsReady(Action<PlayerSaveData> callback)
    {
        onSaveDataReady += callback;
        if (IsDataLoaded)
        {
            callback(loadedData);
        }
    }

    public static void RemoveCallbackWhenSaveDataIsReady(Action<PlayerSaveData> callback)
    {
        onSaveDataReady -= callback;
    }

    static void Save()
    {
        PlayerPrefs.SetString(SAVE_KEY, JsonUtility.ToJson(loadedData));
        PlayerPrefs.Save();
    }
}
