/*
 * Stores a player's graphics choices, where NotSet means no override for that option.
 */
using System;

[Serializable]
public class GraphicsQualitySettings
{
    public GraphicsQuality    graphicsQuality = GraphicsQuality.NotSet; 
    public ShadowLevel        shadowLevel = ShadowLevel.NotSet;
    public AntiAliasing       antiAliasing = AntiAliasing.NotSet;
    public AnisotropicFilteringQuality anisotropicFiltering = AnisotropicFilteringQuality.NotSet;
    public FrameLimitingOption frameLimitingOption = FrameLimitingOption.NotSet;
    public ReflectionQuality reflections = ReflectionQuality.NotSet;
    public VSync              vsync = VSync.NotSet;

    /// <summary>
    /// Leaves graphicsQuality as it is and resets only the individual overrides.
    /// </summary>
    public void Clear()
    {
        shadowLevel        = ShadowLevel.NotSet;
        antiAliasing       = AntiAliasing.NotSet;
        anisotropicFiltering = AnisotropicFilteringQuality.NotSet;
        frameLimitingOption = FrameLimitingOption.NotSet;
        reflections        = ReflectionQuality.NotSet;
        vsync              = VSync.NotSet;
    }

    /// <summary>
    /// True as soon as any single override is set; graphicsQuality is not counted, so a preset
    /// alone gives false.
    /// </summary>
    public bool HasCustomSettings
    {
        get
        {
            return shadowLevel != ShadowLevel.NotSet
                   || antiAliasing != AntiAliasing.NotSet
                   || anisotropicFiltering != AnisotropicFilteringQuality.NotSet
                   || frameLimitingOption != FrameLimitingOption.NotSet
                   || reflections != ReflectionQuality.NotSet
                   || vsync != VSync.NotSet;
        }
    }
}
