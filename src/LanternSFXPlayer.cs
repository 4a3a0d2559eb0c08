using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Plays the lantern's sounds at the lantern: when it gets light, when the light visibly arrives
/// (lit) and when it loses light. A non-empty override (set by the OverrideLanternSound action)
/// replaces the matching default group.
/// </summary>
public class LanternSFXPlayer : MonoBehaviour
{
    [DefaultSelf]
    public Lantern lantern;

    [SoundGroup]
    public string lanternGotLight;
    [SoundGroup]
    public string lanternLit;
    [SoundGroup]
    public string lanternLostLight;

    [Header("Overrides")]
    public string lanternGotLightOverride;
    public string lanternLitOverride;
    public string lanternLostLightOverride;

    void OnEnable()
    {
        if (lantern != null)
        {
            lantern.OnReceivedLight += HandleOnReceivedLight;
            lantern.OnLightVisiblyArrived += HandleOnLightVisiblyArrived;
            lantern.OnLostLight += HandleOnLostLight;
        }
    }

    void OnDisable()
    {
        if (lantern != null)
        {
            lantern.OnReceivedLight -= HandleOnReceivedLight;
            lantern.OnLightVisiblyArrived -= HandleOnLightVisiblyArrived;
            lantern.OnLostLight -= HandleOnLostLight;
        }
    }

    void HandleOnReceivedLight(Lantern obj)
    {
        Play(lanternGotLightOverride, lanternGotLight);
    }

    void HandleOnLightVisiblyArrived(Lantern obj)
    {
        Play(lanternLitOverride, lanternLit);
    }

    void HandleOnLostLight(Lantern obj)
    {
        Play(lanternLostLightOverride, lanternLostLight);
    }

    void Play(string overrideGroup, string defaultGroup)
    {
        string group = string.IsNullOrEmpty(overrideGroup) ? defaultGroup : overrideGroup;
        if (!string.IsNullOrEmpty(group))
        {
            MasterAudio.PlaySound3DAtTransform(group, lantern.transform);
        }
    }
}
