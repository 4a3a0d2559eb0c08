using System;
using UnityEngine;

/// <summary>
/// A string named by its key in the Localisation table; it reads as the text for the current
/// language.
/// </summary>
[Serializable]
public struct LocalisedString
{
    [SerializeField]
    private string key;

    public LocalisedString(string key)
    {
        this.key = key;
    }

    public string Key
    {
        get { return key; }
    }

    /// <summary>
    /// True when the table has text for the key.
    /// </summary>
    public bool IsValid()
    {
        return Localisation.instance.HasString(key);
    }

    public override string ToString()
    {
        return Localisation.instance.GetString(key);
    }
}
