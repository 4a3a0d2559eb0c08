using System;
using UnityEngine;

/// <summary>
/// A colour picked by name from the palette of the scene's current lighting settings; white when
/// there is no lighting controller or the palette has no such name.
/// </summary>
[Serializable]
public struct SceneNamedColour
{
    public string name;

    public SceneNamedColour(string name)
    {
        this.name = name;
    }

    public Color colour
    {
        get
        {
            SceneLightingSettings settings = GetSceneSettings();
            return settings != null ? settings.GetNamedColour(name) : Color.white;
        }
    }

    public bool HasColour()
    {
        SceneLightingSettings settings = GetSceneSettings();
        Color found;
        return settings != null && settings.colourGroup != null && settings.colourGroup.TryGetColour(name, out found);
    }

    private static SceneLightingSettings GetSceneSettings()
    {
        return SceneLightingController.HasInstance() ? SceneLightingController.instance.settings : null;
    }
}
