using System;
using UnityEngine;

/// <summary>
/// Animation-event hooks of the intro cutscene: they pass the cutscene's music and fade cues to
/// whoever runs the intro audio.
/// </summary>
public class IntroSFXEventPlayer : MonoBehaviour
{
    /// <summary>Raised with the name of the cutscene music track to play.</summary>
    public static event Action<string> OnMusicChange;
    /// <summary>Raised with the seconds the music fades out over.</summary>
    public static event Action<float> OnFadeMusic;
    /// <summary>Raised with the seconds the ambience fades out over.</summary>
    public static event Action<float> OnFadeAmbience;

    public void ChangeMusic(string musicTrackName)
    {
        OnMusicChange.CallSafe(musicTrackName);
    }

    public void FadeMusic(float duration)
    {
        OnFadeMusic.CallSafe(duration);
    }

    public void FadeAmbience(float duration)
    {
        OnFadeAmbience.CallSafe(duration);
    }
}
