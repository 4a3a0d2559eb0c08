/*
 * Serializable player settings for volumes, vibration and controller sounds. Each property writes
 * its field and raises OnDataChanged only when the new value differs. Writing the public fields
 * directly bypasses the event.
 */
using System;
using UnityEngine;

[Serializable]
public class GamePreferences
{
    [SerializeField]
    public int rumbleDebuggery;

    [SerializeField]
    public float musicVolume = 1f;

    [SerializeField]
    public float soundVolume = 1f;

    [SerializeField]
    public bool vibrationEnabled = true;

    [SerializeField]
    public bool controllerSoundsEnabled = true;

    /// <summary>
    /// Raised after a property setter changes a value.
    /// </summary>
    public event Action OnDataChanged;


    public bool VibrationEnabled
    {
        get
        {
            return vibrationEnabled;
        }
        set
        {
            if (vibrationEnabled != value)
            {
                vibrationEnabled = value;
                OnDataChanged.CallSafe();
            }
        }
    }

    public bool ControllerSoundsEnabled
    {
        get
        {
            return controllerSoundsEnabled;
        }
        set
        {
            if (controllerSoundsEnabled != value)
            {
                controllerSoundsEnabled = value;
                OnDataChanged.CallSafe();
            }
        }
    }

    public float MusicVolume
    {
        get
        {
            return musicVolume;
        }
        // The float comparison is exact, so any difference raises the event; values are not
        // clamped.
        set
        {
            if (musicVolume != value)
            {
                musicVolume = value;
                OnDataChanged.CallSafe();
            }
        }
    }

    public float SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            if (soundVolume != value)
            {
                soundVolume = value;
                OnDataChanged.CallSafe();
            }
        }
    }
}
