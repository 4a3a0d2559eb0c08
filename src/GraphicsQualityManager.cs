/*
 * Keeps the player's graphics choices, saved as JSON in PlayerPrefs, and pushes them into Unity's
 * QualitySettings, the planar reflection mode and the target frame rate. A quality level picks a
 * named Unity quality preset and a row of defaultQuality. Each option (shadows, anti-aliasing,
 * anisotropic filtering, frame limiting, reflections, vsync) falls back to that row while its
 * stored value is NotSet. Setting any property stores it, applies it at once and saves. Game state
 * changes bring per-state optimisation flags; only at Medium quality with no custom options do
 * they override shadows and reflections, after everything else is applied.
 */
using UnityEngine;

public class GraphicsQualityManager : SingletonMonoBehaviour<GraphicsQualityManager>
{

    // The central point for graphics quality. For the time being it
    // manages changing to a given quality setting

    private const float LOW_SHADOW_DISTANCE = 50;
    private const float STANDARD_SHADOW_DISTANCE = 100;

    /// <summary>
    /// Persisted choices; a NotSet field means the default for the current quality level is used.
    /// </summary>
    GraphicsQualitySettings settings;

    public static event System.Action OnQualityLevelChanged;

    /// <summary>
    /// Indexed by (int)GraphicsQuality, so its order must follow the enum's; each entry is looked
    /// up by name in QualitySettings.names.
    /// </summary>
    readonly string[] QUALITY_NAMES = { "Low", "Medium", "High", "PS4Pro", "PS4Pro4K", "PS4", "Switch", "Switch1080", "XboxOne", "XboxOneS", "XboxOneX" };

    override protected void Awake()
    {
        base.Awake();

        //load graphics quality
        optimisationSettings = PlatformSettings.OptimisationSettings.NONE;

        // Without a saved key the fallback is passed on; FromJsonOverwrite only replaces fields
        // present in the JSON, so missing ones keep the values of a new GraphicsQualitySettings.
        string saveString = PlayerPrefs.GetString("GraphicsQuality", string.Empty);
        settings = new GraphicsQualitySettings();
        JsonUtility.FromJsonOverwrite(saveString, settings);

        // Applies everything at load; the getter maps NotSet to Medium, so a save with no level
        // starts at Medium.
        ApplyGraphicsQuality(GraphicsQuality);

        GameStateManager.OnStateChanged += HandleOnStateChanged;
    }

    protected override void OnDestroy()
    {
        GameStateManager.OnStateChanged -= HandleOnStateChanged;
        base.OnDestroy();
    }

    /// <summary>
    /// Writes the whole settings object under the key Awake reads, then flushes PlayerPrefs to disk
    /// at once.
    /// </summary>
    void Save()
    {
        string saveString = JsonUtility.ToJson(settings);
        PlayerPrefs.SetString("GraphicsQuality", saveString);
        PlayerPrefs.Save();
    }

    PlatformSettings.OptimisationSettings optimisationSettings;

    /// <summary>
    /// Only the optimisation flags for the new state are reapplied; the rest of the quality setup
    /// stays as it is.
    /// </summary>
    void HandleOnStateChanged(GameStateManager.State newState)
    {
        optimisationSettings = PlatformSettings.GetOptimisationSettings(newState);
        ApplyGardenOptimisations();
    }

    bool HasCustomSettings
    {
        get
        {
            return settings.HasCustomSettings;
        }
    }

    /// <summary>
    /// Allowed only at Medium (NotSet also reads as Medium) and only while the settings report no
    /// custom options, so a player who changed an option keeps that choice.
    /// </summary>
    bool CanApplyGardenOptimisations()
    {
        return !HasCustomSettings && GraphicsQuality == GraphicsQuality.Medium;
    }

    /// <summary>
    /// Runs last in ApplyGraphicsQuality, so when allowed its shadow and reflection choices replace
    /// those from ApplyShadowLevel and ApplyReflections. Only the shadow type is changed;
    /// resolution, projection and distance stay as ApplyShadowLevel set them.
    /// </summary>
    void ApplyGardenOptimisations()
    {
        if (CanApplyGardenOptimisations())
        {
            if ((optimisationSettings & PlatformSettings.OptimisationSettings.NoShadows) != 0)
            {
                QualitySettings.shadows = ShadowQuality.Disable;
            }
            else
            {
                QualitySettings.shadows = ShadowQuality.HardOnly;
            }

            // NOReflections is checked first, so when both reflection flags are set the
            // skybox-only mode wins.
            if ((optimisationSettings & PlatformSettings.OptimisationSettings.NOReflections) != 0)
            {
                TCP2_PlanarReflection.reflectionsEnabled = TCP2_PlanarReflection.ReflectionQuality.SKYBOX_ONLY;
            }
            else if ((optimisationSettings & PlatformSettings.OptimisationSettings.ReducedReflections) != 0)
            {
                TCP2_PlanarReflection.reflectionsEnabled = TCP2_PlanarReflection.ReflectionQuality.REDUCED;
            }
            else
            {
                TCP2_PlanarReflection.reflectionsEnabled = TCP2_PlanarReflection.ReflectionQuality.NORMAL;
            }
        }

    }

    /// <summary>
    /// Row of defaultQuality for the current level; it reads the GraphicsQuality property, so a
    /// NotSet level resolves to the Medium row.
    /// </summary>
    GraphicsQualitySettings defaultSettings
    {
        get
        {
            return defaultQuality[(int)GraphicsQuality];
        }
    }

    /// <summary>
    /// One entry per GraphicsQuality value, indexed by its int value; the array must reach every
    /// level in use.
    /// </summary>
    [EnumBackedArray(typeof(GraphicsQuality))]
    public GraphicsQualitySettings[] defaultQuality;

    public GraphicsQuality GraphicsQuality
    {
        get
        {
            if (settings.graphicsQuality == GraphicsQuality.NotSet)
            {
                // WORKAROUND: set a default value
                return GraphicsQuality.Medium;
            }
            return settings.graphicsQuality;
        }
        set
        {
            // Compares with the stored value, so choosing Medium while the stored value is NotSet
            // still counts as a change.
            if (settings.graphicsQuality != value)
            {
                // Clear runs before the new level is stored; the level must be stored before
                // applying, because every NotSet fallback in the Apply methods reads
                // defaultSettings, which uses the stored level.
                settings.Clear();

                settings.graphicsQuality = value;
                ApplyGraphicsQuality(value);
                Save();

                // Listeners hear of the change only after the new settings are applied and saved.
                OnQualityLevelChanged.CallSafe();
            }

        }
    }

    void ApplyGraphicsQuality(GraphicsQuality graphicsQuality)
    {
        //apply quality
        string name = QUALITY_NAMES[(int)graphicsQuality];
        // When the preset name is missing, the quality level stays as it was and only an error is
        // logged; the per-option values below are still applied. The true argument also applies
        // expensive changes such as anti-aliasing.
        int index = System.Array.IndexOf(QualitySettings.names, name);
        if (index >= 0)
        {
            QualitySettings.SetQualityLevel(index, true);
        }
        else
        {
            Debug.LogErrorFormat("Failed To Find Quality [{0}] for {1}", name, graphicsQuality);
        }

        // Per-option values are applied after the preset because SetQualityLevel replaces these
        // QualitySettings fields with the preset's own.
        ApplyShadowLevel(settings.shadowLevel);
        ApplyAntiAliasing(settings.antiAliasing);
        ApplyAnisotropicFiltering(settings.anisotropicFiltering);
        ApplyFrameLimitingOption(settings.frameLimitingOption);
        ApplyReflections(settings.reflections);
        ApplyVSync(settings.vsync);

        ApplyGardenOptimisations();
    }

    public ShadowLevel ShadowLevel
    {
        get
        {
            if (settings.shadowLevel == ShadowLevel.NotSet)
            {
                return defaultSettings.shadowLevel;
            }
            return settings.shadowLevel;
        }
        set
        {
            if (settings.shadowLevel != value)
            {
                settings.shadowLevel = value;
                ApplyShadowLevel(value);
                Save();
            }
        }
    }

    void ApplyShadowLevel(ShadowLevel shadowLevel)
    {
        // NotSet takes the current level's default before the switch below.
        if (shadowLevel == ShadowLevel.NotSet)
        {
            shadowLevel = defaultSettings.shadowLevel;
        }

        if (shadowLevel == ShadowLevel.Disabled)
        {
            QualitySettings.shadows = ShadowQuality.Disable;
        }
        else
        {
            QualitySettings.shadows = ShadowQuality.HardOnly;

            // Low values are the starting point, so a level not named in the switch gets Low
            // resolution, StableFit projection and a shadow distance of 50.
            ShadowResolution ssr = ShadowResolution.Low;
            ShadowProjection proj = ShadowProjection.StableFit;
            float distance = LOW_SHADOW_DISTANCE;
            // Only Low uses the shorter distance; Medium, High and VeryHigh share CloseFit and 100
            // and differ only in resolution.
            switch (shadowLevel)
            {
                case ShadowLevel.Low:
                    ssr = ShadowResolution.Low;
                    proj = ShadowProjection.StableFit;
                    distance = LOW_SHADOW_DISTANCE;
                    break;

                case ShadowLevel.Medium:
                    ssr = ShadowResolution.Medium;
                    proj = ShadowProjection.CloseFit;
                    distance = STANDARD_SHADOW_DISTANCE;
                    break;	

                case ShadowLevel.High:
                    ssr = ShadowResolution.High;
                    proj = ShadowProjection.CloseFit;
                    distance = STANDARD_SHADOW_DISTANCE;
                    break;

                case ShadowLevel.VeryHigh:
                    ssr = ShadowResolution.VeryHigh;
                    proj = ShadowProjection.CloseFit;
                    distance = STANDARD_SHADOW_DISTANCE;
                    break;
            }

            QualitySettings.shadowResolution = ssr;
            QualitySettings.shadowProjection = proj;
            QualitySettings.shadowDistance = distance;
        }
    }

    public AntiAliasing AntiAliasing
    {
        get
        {
            if (settings.antiAliasing == AntiAliasing.NotSet)
            {
                // WORKAROUND: set a default value
                return defaultSettings.antiAliasing;
            }
            return settings.antiAliasing;
        }
        set
        {
            if (settings.antiAliasing != value)
            {
                settings.antiAliasing = value;
                ApplyAntiAliasing(value);
                Save();
            }
        }
    }

    void ApplyAntiAliasing(AntiAliasing antiAliasing)
    {
        if (antiAliasing == AntiAliasing.NotSet)
        {
            // WORKAROUND: set a default value
            antiAliasing = defaultSettings.antiAliasing;
        }

        // MSAA sample count: Off 0, X2 2, X4 4, X8 8; any other value keeps 0, which turns
        // anti-aliasing off.
        int samples = 0;
        switch (antiAliasing)
        {
            case AntiAliasing.Off: samples = 0; break;
            case AntiAliasing.X2: samples = 2; break;
            case AntiAliasing.X4: samples = 4; break;
            case AntiAliasing.X8: samples = 8; break;
        }
        QualitySettings.antiAliasing = samples;
    }

    public AnisotropicFilteringQuality AnisotropicFiltering
    {
        get
        {
            if (settings.anisotropicFiltering == AnisotropicFilteringQuality.NotSet)
            {
                return defaultSettings.anisotropicFiltering;
            }
            return settings.anisotropicFiltering;
        }
        set
        {
            if (settings.anisotropicFiltering != value)
            {
                settings.anisotropicFiltering = value;
                ApplyAnisotropicFiltering(value);
                Save();
            }
        }
    }

    void ApplyAnisotropicFiltering(AnisotropicFilteringQuality anisotropicFiltering)
    {
        if (anisotropicFiltering == AnisotropicFilteringQuality.NotSet)
        {
            // WORKAROUND: set a default value
            anisotropicFiltering = defaultSettings.anisotropicFiltering;
        }

        // Any value outside the three cases keeps Enable.
        UnityEngine.AnisotropicFiltering filtering = UnityEngine.AnisotropicFiltering.Enable;
        switch (anisotropicFiltering)
        {
            case AnisotropicFilteringQuality.Disable: filtering = UnityEngine.AnisotropicFiltering.Disable; break;
            case AnisotropicFilteringQuality.Enable: filtering = UnityEngine.AnisotropicFiltering.Enable; break;
            case AnisotropicFilteringQuality.ForceEnable: filtering = UnityEngine.AnisotropicFiltering.ForceEnable; break;
        }
        QualitySettings.anisotropicFiltering = filtering;
    }

    public FrameLimitingOption FrameLimitingOption
    {
        get
        {
            if (settings.frameLimitingOption == FrameLimitingOption.NotSet)
            {
                // WORKAROUND: set a default value
                return defaultSettings.frameLimitingOption;
            }
            return settings.frameLimitingOption;
        }
        set
        {
            if (settings.frameLimitingOption != value)
            {
                settings.frameLimitingOption = value;
                ApplyFrameLimitingOption(value);
                Save();
            }
        }
    }

    void ApplyFrameLimitingOption(FrameLimitingOption frameLimitingOption)
    {
        if (frameLimitingOption == FrameLimitingOption.NotSet)
        {
            // WORKAROUND: set a default value
            frameLimitingOption = defaultSettings.frameLimitingOption;
        }


        // Values outside these cases leave Application.targetFrameRate as it was.
        switch (frameLimitingOption)
        {
            case FrameLimitingOption.Off: Application.targetFrameRate = -1; break;	//don't provide a target, just run as fast as possible
            case FrameLimitingOption.FPS30: Application.targetFrameRate = 30; break;
            case FrameLimitingOption.FPS60: Application.targetFrameRate = 60; break;
        }
    }

    public ReflectionQuality Reflections
    {
        get
        {
            if (settings.reflections == ReflectionQuality.NotSet)
            {
                return defaultSettings.reflections;
            }
            return settings.reflections;
        }
        set
        {
            if (settings.reflections != value)
            {
                settings.reflections = value;
                ApplyReflections(value);
                Save();
            }
        }
    }

    void ApplyReflections(ReflectionQuality reflections)
    {
        if (reflections == ReflectionQuality.NotSet)
        {
            reflections = defaultSettings.reflections;
        }

        // Only On and Off change the reflection mode; other values leave it as it was, and the
        // garden optimisations may override it afterwards.
        switch (reflections)
        {
            case ReflectionQuality.On: TCP2_PlanarReflection.reflectionsEnabled = TCP2_PlanarReflection.ReflectionQuality.NORMAL; break;
            case ReflectionQuality.Off: TCP2_PlanarReflection.reflectionsEnabled = TCP2_PlanarReflection.ReflectionQuality.SKYBOX_ONLY; break;
        }
    }

    public VSync VSync
    {
        get
        {
            if (settings.vsync == VSync.NotSet)
            {
                return defaultSettings.vsync;
            }
            return settings.vsync;
        }
        set
        {
            if (settings.vsync != value)
            {
                settings.vsync = value;
                ApplyVSync(value);
                Save();
            }
        }
    }

    void ApplyVSync(VSync vsync)
    {
        if (vsync == VSync.NotSet)
        {
            vsync = defaultSettings.vsync;
        }

        // vSyncCount is how many vertical blanks each frame waits: 0 none, 1 every one, 2 every
        // second; other values leave it unchanged.
        switch (vsync)
        {
            case VSync.DontSync: QualitySettings.vSyncCount = 0; break;
            case VSync.EveryVBlank: QualitySettings.vSyncCount = 1; break;
            case VSync.EverySecondVBlank: QualitySettings.vSyncCount = 2; break;
        }
    }

}
