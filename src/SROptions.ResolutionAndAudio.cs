using System;
using System.ComponentModel;
using UnityEngine;

public partial class SROptions
{
    public enum ScreenResolution
    {
        Normal,
        EightyPercent,
        SeventyFivePercent,
        SixtySixPercent,
        FiftyPercent,
        TwentyFivePercent,
    }

    static int defaultWidth = 0, defaultHeight = 0;
    private static ScreenResolution res = ScreenResolution.Normal;
    float GetMultiplier(ScreenResolution res)
    {
        // The order must match the ScreenResolution enum, one entry per member. An index outside
        // the table is clamped rather than throwing.
        float[] multiplies = { 1f, 0.8f, 0.75f, 2f / 3, 0.5f, 0.25f };
        return ListUtils.GetClamped(multiplies, (int)res);
    }

    public ScreenResolution screenResolution
    {
        get { return res; }
        set
        {
            // Captures the native size once, on the first change. Later sets scale from that size
            // instead of from the already-shrunk screen. For example, with 1920x1080, FiftyPercent
            // gives 960x540, and Normal then restores 1920x1080.
            if (defaultWidth == 0)
            {
                defaultWidth = Screen.width;
                defaultHeight = Screen.height;
            }

            res = value;
            float multiplyer = GetMultiplier(value);
            int targetWidth = Mathf.RoundToInt(defaultWidth * multiplyer);
            int targetHeight = Mathf.RoundToInt(defaultHeight * multiplyer);

            // This always requests fullscreen at 30 Hz, whatever the current mode.
            Screen.SetResolution(targetWidth, targetHeight, true, 30);
        }
    }

    [Category("Audio")]
    [SROptions.Sort(0)]
    [SROptions.Increment(0.1f)]
    public float SFXVolume
    {
        get { return AudioManager.instance.sfxVolume; }
        set { AudioManager.instance.sfxVolume = value; }
    }

    [Category("Audio")]
    [SROptions.Sort(0)]
    [SROptions.Increment(0.1f)]
    public float MusicVolume
    {
        get { return AudioManager.instance.musicVolume; }
        set { AudioManager.instance.musicVolume = value; }
    }

    [Category("Audio")]
    [SROptions.Sort(1)]
    public void MuteSFX()
    {
        // Assigning through the property does not notify the panel, so the name is raised by hand.
        // The string must match the property name exactly.
        SFXVolume = 0;
        OnPropertyChanged("SFXVolume");
    }

    [Category("Audio")]
    [SROptions.Sort(1)]
    public void MuteMusic()
    {
        MusicVolume = 0;
        OnPropertyChanged("MusicVolume");
    }

    public bool ToggleMassiveHair {
        get { return BigHairCheat.EnableMassiveHair; }
        set { BigHairCheat.EnableMassiveHair = value; }
    }

    /// <summary>
    /// The setter is empty so the panel lists these as fields. Edits there are discarded.
    /// </summary>
    [Category("Steam")]
    public string BuildID { get { return VoxelSteamworksInit.BuildID; } set { } }
    [Category("Steam")]
    public string Branch { get { return VoxelSteamworksInit.Branch; } set { } }
}
