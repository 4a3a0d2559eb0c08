using System;
using System.ComponentModel;
using UnityEngine;

public partial class SROptions
{
    /// <summary>
    /// One shared instance backs the panel, so options set from any caller see the same state.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    public static SROptions Current
    {
        get { return _current; }
    }

    public event SROptionsPropertyChanged PropertyChanged;

    /// <summary>
    /// Raising this with a property name makes the panel re-read that value. Changing a backing
    /// value directly without it leaves the panel showing the old value.
    /// </summary>
    public void OnPropertyChanged(string propertyName)
    {
        // With no subscribers the event is null, and invoking it would throw, so it is checked
        // first.
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);
    }

    /// <summary>
    /// Starts true and is only a cached flag. Combiners created after the last set do not pick it
    /// up.
    /// </summary>
    bool ChildMeshCombinersEnabled = true;

    /// <summary>
    /// Each array below doubles as an on/off state. Null or empty means the effect is showing. A
    /// filled array holds the objects that were switched off, so the same objects can be switched
    /// back on.
    /// </summary>
    static ScreenSpaceLines[] lines;
    static TransformPhobicVines[] vines;
    static LightPhobicVines[] vines2;
    static LineRendererCircle[] circles;
    static SimpleVectorLineList[] simpleLines;
    static ParticleSystem[] pss;
    static LineRenderer[] lineRs;
    static TrailRenderer[] trailRs;

    #region Level Select bodge

    /// <summary>
    /// The panel is hidden before the load so it does not stay over the new scene. The short name
    /// must match what LevelSequenceList knows. A typo fails only at click time, because nothing
    /// here checks the name.
    /// </summary>
    static void SkipToLevelWithShortName(string shortName)
    {
        SRDebug.Instance.HideDebugPanel();
        LevelSequenceList.instance.LoadSceneWithName(shortName);
    }

    /// <summary>
    /// Sort values order the buttons inside a category. Equal values, as in the next two buttons,
    /// leave their relative order to the panel.
    /// </summary>
    [Category("Debug")]
    [SROptions.Sort(0)]
    public void EndCurrentLevel()
    {
        // The level is ended first and the panel is hidden afterwards.
        GameStateManager.EndLevel();
        SRDebug.Instance.HideDebugPanel();
    }

    [Category("Debug")]
    [SROptions.Sort(1)]
    public void MarkAllLevelsComplete()
    {
        LevelSequenceList.instance.HackCompleteAllLevels();
    }

    [Category("Debug")]
    [SROptions.Sort(1)]
    public void ClearAndResetProgress()
    {
        Progression.activePlayerData.Reset();
    }

    /// <summary>
    /// The trailing digit of each method name repeats its Sort value, so keep the two in step when
    /// reordering levels.
    /// </summary>
    [Category("NotLevels"), Sort(0)]
    public void _Intro_0()
    {
        SkipToLevelWithShortName("3_Intro");
    }

    [Category("NotLevels"), Sort(1)]
    public void _OverworldLevelSelect_1()
    {
        SkipToLevelWithShortName("2_OverworldLevelSelect");
    }

    [Category("NotLevels"), Sort(2)]
    public void _Outro_2()
    {
        SkipToLevelWithShortName("4_Outro");
    }

    /// <summary>
    /// The method names drop the digit from the scene names (G0, G1, S1...), so the scene string,
    /// not the method name, is what gets loaded.
    /// </summary>
    [Category("MovingIn"), Sort(1)]
    public void Garden_LanternIsland_G_1()
    {
        SkipToLevelWithShortName("Garden_LanternIsland_G0");
    }

    [Category("MovingIn"), Sort(2)]
    public void Garden_MovingIn_G_FrontDoor_2()
    {
        SkipToLevelWithShortName("Garden_MovingIn_G1_FrontDoor");
    }

    [Category("MovingIn"), Sort(3)]
    public void Garden_MovingIn_S_Snapshot_3()
    {
        SkipToLevelWithShortName("Garden_MovingIn_S1_Snapshot");
    }

    [Category("Backyard"), Sort(1)]
    public void Garden_Backyard_G_JumperIntro_1()
    {
        SkipToLevelWithShortName("Garden_Backyard_G2_JumperIntro");
    }

    [Category("Backyard"), Sort(2)]
    public void Garden_Backyard_G_hillshoist_2()
    {
        SkipToLevelWithShortName("Garden_Backyard_G3_hillshoist");
    }

    [Category("Backyard"), Sort(3)]
    public void Garden_Backyard_S_Snapshot_3()
    {
        SkipToLevelWithShortName("Garden_Backyard_S2_Snapshot");
    }

    [Category("Lounge"), Sort(1)]
    public void Garden_Lounge_G_BoardGames_1()
    {
        SkipToLevelWithShortName("Garden_Lounge_G1_BoardGames");
    }

    [Category("Lounge"), Sort(2)]
    public void Garden_Lounge_G_Console_2()
    {
        SkipToLevelWithShortName("Garden_Lounge_G2_Console");
    }

    [Category("Lounge"), Sort(3)]
    public void Garden_Lounge_G_Couch_3()
    {
        SkipToLevelWithShortName("Garden_Lounge_G3_Couch");
    }

    [Category("Lounge"), Sort(4)]
    public void Garden_Lounge_S_Snapshot_4()
    {
        SkipToLevelWithShortName("Garden_Lounge_S3_Snapshot");
    }

    [Category("Treehouse"), Sort(1)]
    public void Garden_Treehouse_G_Tools_1()
    {
        SkipToLevelWithShortName("Garden_Treehouse_G1_Tools");
    }

    [Category("Treehouse"), Sort(2)]
    public void Garden_Treehouse_G_JumpTown_2()
    {
        SkipToLevelWithShortName("Garden_Treehouse_G2_JumpTown");
    }

    [Category("Treehouse"), Sort(3)]
    public void Garden_Treehouse_G_pulley_3()
    {
        SkipToLevelWithShortName("Garden_Treehouse_G3_pulley");
    }

    [Category("Treehouse"), Sort(4)]
    public void Garden_Treehouse_S_Snapshot_4()
    {
        SkipToLevelWithShortName("Garden_Treehouse_S4_Snapshot");
    }

    [Category("Museum"), Sort(1)]
    public void Garden_Museum_G_Computer_1()
    {
        SkipToLevelWithShortName("Garden_Museum_G2_Computer");
    }

    [Category("Museum"), Sort(2)]
    public void Garden_Museum_G_Dinosaur_2()
    {
        SkipToLevelWithShortName("Garden_Museum_G3_Dinosaur");
    }

    [Category("Museum"), Sort(3)]
    public void Garden_Museum_S_Snapshot_3()
    {
        SkipToLevelWithShortName("Garden_Museum_S5_Snapshot");
    }

    [Category("Drain"), Sort(1)]
    public void Garden_Drain_G_Outer_1()
    {
        SkipToLevelWithShortName("Garden_Drain_G1_Outer");
    }

    [Category("Drain"), Sort(2)]
    public void Garden_Drain_G_ExposedWires_2()
    {
        SkipToLevelWithShortName("Garden_Drain_G2_ExposedWires");
    }

    [Category("Drain"), Sort(3)]
    public void Garden_Drain_G_DeepHole_B_3()
    {
        SkipToLevelWithShortName("Garden_Drain_G3_DeepHole_B");
    }

    [Category("Drain"), Sort(4)]
    public void Garden_Drain_S_Snapshot_4()
    {
        SkipToLevelWithShortName("Garden_Drain_S6_Snapshot");
    }

    [Category("StarGazing"), Sort(1)]
    public void Garden_StarGazing_G_Playground_1()
    {
        SkipToLevelWithShortName("Garden_StarGazing_G1_Playground");
    }

    [Category("StarGazing"), Sort(2)]
    public void Garden_StarGazing_G_Music_2()
    {
        SkipToLevelWithShortName("Garden_StarGazing_G2_Music");
    }

    [Category("StarGazing"), Sort(3)]
    public void Garden_StarGazing_G_Telescope_3()
    {
        SkipToLevelWithShortName("Garden_StarGazing_G3_Telescope");
    }

    [Category("StarGazing"), Sort(4)]
    public void Garden_Stargazing_S_Snapshot_4()
    {
        SkipToLevelWithShortName("Garden_Stargazing_S7_Snapshot");
    }

    [Category("Finale"), Sort(1)]
    public void Garden_Finale_G_SaffoldingFall_1()
    {
        SkipToLevelWithShortName("Garden_Finale_G1_SaffoldingFall");
    }

    [Category("Finale"), Sort(2)]
    public void Garden_Finale_G_SecondClimb_2()
    {
        SkipToLevelWithShortName("Garden_Finale_G2_SecondClimb");
    }

    [Category("Finale"), Sort(3)]
    public void Garden_Finale_G_Climax_3()
    {
        SkipToLevelWithShortName("Garden_Finale_G3_Climax");
    }

    [Category("Finale"), Sort(4)]
    public void Cutscene_Finale_OverworldStormDissipate_4()
    {
        SkipToLevelWithShortName("Cutscene_Finale_OverworldStormDissipate");
    }

    [Category("Extra"), Sort(0)]
    public void Test_PrefabVilliage_0()
    {
        SkipToLevelWithShortName("Test_PrefabVilliage");
    }

    #endregion

    public bool EnableChildMeshCombiners {
        get { return ChildMeshCombinersEnabled; }
        set
        {
            ChildMeshCombinersEnabled = value;
            // Only combiners in the loaded scenes at the moment of the change are updated.
            ChildMeshCombiner[] combs = UnityEngine.Object.FindObjectsOfType<ChildMeshCombiner>();
            // Walks the array backwards. The order does not matter to the result.
            for (int i = combs.Length; i > 0; )
            {
                --i;
                combs[i].SAVE_DRAWCALLS = value;
            }
        }
    }

    public bool EnableSpeed_HACKS {
        get { return InputManager.EnableSpeedHacks; }
        set { InputManager.EnableSpeedHacks = value; }
    }

    [Category("Trailer"), SROptions.Sort(21)]
    public bool ShowTimeDisplay
    {
        // Reads as false while no TrailerTimeManager exists, and the setter then does nothing. A
        // value set before the manager appears is lost.
        get { return TrailerTimeManager.instance != null && TrailerTimeManager.instance.showTrailerTime; }
        set { if(TrailerTimeManager.instance!=null) TrailerTimeManager.instance.showTrailerTime = value; }
    }

    static Action<bool> OnDemoTimeoutChangedEvent;
    /// <summary>
    /// Hand-written add and remove swap in the combined delegate with a compare-exchange loop. If
    /// another thread changed the field between the read and the swap, the loop retries, so no
    /// subscription is lost. Delegates are immutable, so each attempt builds a fresh one.
    /// </summary>
    public static event Action<bool> OnDemoTimeoutChanged
    {
        add
        {
            Action<bool> newValue;
            Action<bool> initialValue;
            do
            {
                initialValue = OnDemoTimeoutChangedEvent;
                newValue = Delegate.Combine(initialValue, value) as Action<bool>;
            }
            while(System.Threading.Interlocked.CompareExchange(ref OnDemoTimeoutChangedEvent, newValue, initialValue) != initialValue);
        }

        remove
        {
            Action<bool> newValue;
            Action<bool> initialValue;
            do
            {
                initialValue = OnDemoTimeoutChangedEvent;
                newValue = Delegate.Remove(initialValue, value) as Action<bool>;
            }
            while(System.Threading.Interlocked.CompareExchange(ref OnDemoTimeoutChangedEvent, newValue, initialValue) != initialValue);
        }
    }

    [Category("Debug"), Sort(3)]
    public bool DemoTimeoutEnabled
    {
        // The preference defaults to 1, so the timeout counts as on until it has been switched off
        // once. It always reads false when the game settings disable pause timeout.
        get { return GlobalGameSettings.instance.DoPauseTimeout && PlayerPrefs.GetInt("DemoTimeoutEnabled", 1) == 1; }
        set
        {
            // When the game settings turn the timeout off, the set is ignored. Nothing is saved
            // and no listeners are told.
            if (GlobalGameSettings.instance.DoPauseTimeout)
            {
                PlayerPrefs.SetInt("DemoTimeoutEnabled", value ? 1 : 0);
                OnDemoTimeoutChangedEvent.CallSafe(value);
            }
        }
    }

    public void ShowSafeArea()
    {
        DebugSafeArea.SafeInit();
    }

    public float SafeArea
    {
        // Shows 0.9 until the safe-area overlay exists. The setter has no such guard, so
        // ShowSafeArea must run before the value is changed.
        get { return DebugSafeArea.IsInitialised() ? DebugSafeArea.instance.screenPercentage : 0.9f; }
        set { DebugSafeArea.instance.screenPercentage = value; }
    }

    [Category("Trailer"), Sort(20)]
    public bool EnableScreenRecording
    {
        get { return ScreenRecorder.EnableScreenRecording;}
        set{ScreenRecorder.EnableScreenRecording = value;}
    }

    public bool DoPostProcessing
    {
        get { return PostProcessingEffect.fxEnabled; }
        set { PostProcessingEffect.fxEnabled = value; }
    }

    public bool DoBlittingFun
    {
        get { return PostProcessingEffect.doBlitting; }
        set { PostProcessingEffect.doBlitting = value; }
    }

    public bool ToggleScreenSpaceLines
    {
        // True means nothing is held, so the effect is visible. Any value written simply flips the
        // state. The bool passed in is ignored.
        get { return lines == null || lines.Length == 0;}
        set { lines = ToggleAll(lines); }
    }
    public bool ToggleTransformPhobicVines
    {
        get { return vines == null || vines.Length == 0; }
        set { vines = ToggleAll(vines); }
    }
    public bool ToggleLightPhobicVines
    {
        get { return vines2 == null || vines2.Length == 0; }
        set { vines2 = ToggleAll(vines2); }
    }
    public bool ToggleLineRendererCircle
    {
        get { return circles == null || circles.Length == 0; }
        set { circles = ToggleAll(circles); }
    }
    public bool ToggleSimpleVectorLineList
    {
        get { return simpleLines == null || simpleLines.Length == 0; }
        set { simpleLines = ToggleAll(simpleLines); }
    }
    public bool ToggleParticleSystem
    {
        get { return pss == null || pss.Length == 0; }
        set { pss = ToggleAll(pss); }
    }
    public bool ToggleLineRenderer
    {
        get { return lineRs == null || lineRs.Length == 0; }
        set { lineRs = ToggleAllR(lineRs); }
    }
    public bool ToggleTrailRenderer
    {
        get { return trailRs == null || trailRs.Length == 0; }
        set { trailRs = ToggleAllR(trailRs); }
    }

    /// <summary>
    /// Uses its own overload because particle systems are switched through their GameObject, not an
    /// enabled flag. The first call deactivates every one found and returns them. The next call
    /// reactivates those that still exist and returns null, resetting the state. Objects destroyed
    /// in between are skipped.
    /// </summary>
    static ParticleSystem[] ToggleAll(ParticleSystem[] list)
    {
        if (list == null || list.Length == 0)
        {
            list = UnityEngine.Object.FindObjectsOfType<ParticleSystem>();
            for (int i = 0; i < list.Length; i++)
            {
                list[i].gameObject.SetActive(false);
            }
            return list;
        }

        for (int i = 0; i < list.Length; i++)
        {
            if(list[i]!=null)
                list[i].gameObject.SetActive(true);
        }
        return null;
    }
    /// <summary>
    /// Same two-step flip, but for behaviours, using the enabled flag. Only active objects are
    /// found, so already-inactive ones are never touched or re-enabled.
    /// </summary>
    static T[] ToggleAll<T>(T[] list) where T:MonoBehaviour
    {
        if (list == null || list.Length == 0)
        {
            list = UnityEngine.Object.FindObjectsOfType<T>();
            for (int i = 0; i < list.Length; i++)
            {
                list[i].enabled = false;
            }
            return list;
        }

        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != null)
                list[i].enabled = true;
        }
        return null;
    }
    /// <summary>
    /// The renderer version of the flip. Renderer is not a MonoBehaviour, so it cannot share the
    /// generic method above.
    /// </summary>
    static T[] ToggleAllR<T>(T[] list) where T : Renderer
    {
        if (list == null || list.Length == 0)
        {
            list = UnityEngine.Object.FindObjectsOfType<T>();
            for (int i = 0; i < list.Length; i++)
            {
                list[i].enabled = false;
            }
            return list;
        }

        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != null)
                list[i].enabled = true;
        }
        return null;
    }

    public TCP2_PlanarReflection.ReflectionQuality PlanarReflections
    {
        get { return TCP2_PlanarReflection.reflectionsEnabled; }
        set { TCP2_PlanarReflection.reflectionsEnabled = value; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;
        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }
}
