/*
 * Tracks the game's phase as a static state, along with the current garden, memory, act and pause
 * flag, and updates them from events raised by menus, loading screens, constellation transitions,
 * beacons and the outro. Each real state change fires OnStateChanged and broadcasts the matching
 * PlayMaker event. It also records which snapshot garden a quick transition may return to. While
 * debugging is on, key combos end a level, toggle the lantern or disable blockers.
 */
using System;
using UnityEngine;

public class GameStateManager : SingletonMonoBehaviour<GameStateManager> {
    public enum State {
        Menu_Start,
        Loading,
        Garden,
        Snapshot,
        Constellation,
        Map,
        Cine_Intro,
        Cine_Outro,
        Initial_Load
    }
    /// <summary>
    /// Indexed by (int)State, so entries must follow the enum's order; a state added without a name
    /// here throws on its first change.
    /// </summary>
    public static string[] EventNames = {
        "State_Menu",
        "State_Loading",
        "State_Garden",
        "State_Snapshot",
        "State_Constellation",
        "State_Map",
        "State_Cine_Intro",
        "State_Cine_Outro",
        "State_Initial_Load"
    };
    public static event Action<State> OnStateChanged;

    /// <summary>
    /// Static, so the state is shared and outlives scene loads; it starts as Initial_Load.
    /// </summary>
    private static State _state = State.Initial_Load;

    public LevelSequenceList levelSequenceList;

    /// <summary>
    /// Event names broadcast to PlayMaker on pause and resume; being public fields, they can be set
    /// per instance in the inspector.
    /// </summary>
    public string GAME_PAUSED = "GAME_PAUSED";
    public string GAME_RESUMED = "GAME_RESUMED";

    /// <summary>
    /// The snapshot garden a quick transition may return to, and the last garden loaded;
    /// CanPlaySnapshotTransition needs them equal and non-zero.
    /// </summary>
    private GardenID candidateSnapshotId;
    private GardenID lastGardenPlayedId;

    public static GardenData currentGarden { get; private set; }
    public static MemorySequenceData currentMemory { get; private set; }
    public static State state {
        get { return _state; }
        private set {
            // Assigning the current value does nothing, so listeners and PlayMaker hear only real
            // changes.
            if (_state != value) {
                _state = value;
                if (OnStateChanged != null) OnStateChanged(_state);
                PlayMakerFSM.BroadcastEvent(EventNames[(int)value]);
            }
        }
    }
    public static Act currentAct { get; private set; }
    public static bool IsPaused { get; private set; }

    public static bool IsInGarden() {
        return state == State.Garden;
    }

    public static bool IsInSnapshot() {
        return state == State.Snapshot;
    }

    public static bool IsInOverworld() {
        return state == State.Map;
    }

    /// <summary>
    /// Each subscription made here has a matching removal in OnDestroy, and the object survives
    /// scene loads, so the handlers keep running across loads. Player data and the level list are
    /// set up only in play mode.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        DontDestroyOnLoad(this);

        GardenConstellation.OnBeganConstellationTransition += GardenConstellation_OnBeganConstellationTransition;
        GameLevelsInputController.OnEnteredWorldMap += GameLevelsInputController_OnEnteredWorldMap;
        GardenConstellation.OnLoadedNewGarden += GardenConstellation_OnLoadedNewGarden;
        GameLoadingScreen.OnLoadSceneStarted += GameLoadingScreen_OnLoadSceneStarted;
        GameLoadingScreen.OnLoadSceneFinished += GameLoadingScreen_OnLoadSceneFinished;
        ActManager.OnActChanged += ActManager_OnActChanged;
        EndBeacon.OnBeaconLit += EndBeacon_OnBeaconLit;
        IntroStartMenu.OnEnableStartMenu += IntroStartMenu_OnEnableStartMenu;
        IntroStartMenu.OnStartIntroCinematic += IntroStartMenu_OnStartIntroCinematic;
        Outro.OnOutroStarted += HandleOnOutroStarted;
        PauseMenu.OnGamePaused += PauseMenu_OnGamePaused;
        PauseMenu.OnGameUnpaused += PauseMenu_OnGameUnpaused;

        IsPaused = false;

        if (Application.isPlaying) {
            Progression.LoadPlayerData();
            levelSequenceList.Init();
        }
    }

    void PauseMenu_OnGameUnpaused() {
        IsPaused = false;
        PlayMakerFSM.BroadcastEvent(GAME_RESUMED);
    }

    void PauseMenu_OnGamePaused() {
        IsPaused = true;
        PlayMakerFSM.BroadcastEvent(GAME_PAUSED);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        GameLevelsInputController.OnEnteredWorldMap -= GameLevelsInputController_OnEnteredWorldMap;

        GardenConstellation.OnBeganConstellationTransition -= GardenConstellation_OnBeganConstellationTransition;
        GardenConstellation.OnLoadedNewGarden -= GardenConstellation_OnLoadedNewGarden;
        GameLoadingScreen.OnLoadSceneStarted -= GameLoadingScreen_OnLoadSceneStarted;
        GameLoadingScreen.OnLoadSceneFinished -= GameLoadingScreen_OnLoadSceneFinished;
        ActManager.OnActChanged -= ActManager_OnActChanged;
        EndBeacon.OnBeaconLit -= EndBeacon_OnBeaconLit;
        IntroStartMenu.OnEnableStartMenu -= IntroStartMenu_OnEnableStartMenu;
        IntroStartMenu.OnStartIntroCinematic -= IntroStartMenu_OnStartIntroCinematic;
        Outro.OnOutroStarted -= HandleOnOutroStarted;
        PauseMenu.OnGamePaused -= PauseMenu_OnGamePaused;
        PauseMenu.OnGameUnpaused -= PauseMenu_OnGameUnpaused;
    }

    /// <summary>
    /// A garden that is already loaded goes through the garden-loaded handler as a Direct load.
    /// Failing that, an open intro scene enters the start menu. With neither, the state stays
    /// Initial_Load.
    /// </summary>
    void Start() {

        GardenData data = SceneLoaderManager.GetLoadedGarden();
        if (data != null) {
            GardenConstellation_OnLoadedNewGarden(data, GardenConstellation.LoadState.Direct);
        } else if (LevelSequenceList.instance.IntroScene.sceneRef.IsSceneOpen()) {
            state = State.Menu_Start;
        }

        if (!Application.isEditor) {
            DarkTonic.MasterAudio.MasterAudio.LogSoundsEnabled = false;
        }
    }
    public KeyCode[] endLevelCombo = new KeyCode[] { KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.F };
    public KeyCode[] LightLanternCombo = new KeyCode[] { KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.L };
    public KeyCode[] KillAllBlockersCombo = new KeyCode[] { KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.B };
    /// <summary>
    /// Combos are checked in order and only the first match acts. Input.GetKey is true on every
    /// frame a key is held, so an action repeats for as long as its combo stays down.
    /// </summary>
    void Update() {
        if (D.isDebug || SRDebugger.Settings.Instance.IsEnabled) {
            if (IsDepressed(endLevelCombo)) {

                EndLevel();
            } else if (IsDepressed(LightLanternCombo)) {
                if (IsLanternLit()) {
                    UnlightLantern();
                } else {
                    LightLantern();
                }
            } else if (IsDepressed(KillAllBlockersCombo)) {
                DisableAllBlockers();
            }
        }
    }

    /// <summary>
    /// Prefers the active end beacon; with none, ends the level through EndLevelFromAnimation.
    /// </summary>
    public static void EndLevel() {
        if (EndBeacon.GetActiveBeacon() != null) {
            EndBeacon.GetActiveBeacon().HackEditorEndLevel();
        } else {
            EndLevelFromAnimation.DoEndLevel();
        }
    }

    /// <summary>
    /// Returns false when there is no lantern controller or lantern.
    /// </summary>
    public static bool IsLanternLit() {
        if (SingletonMonoBehaviour<LanternController>.instance != null && SingletonMonoBehaviour<LanternController>.instance.lantern != null) {
            return SingletonMonoBehaviour<LanternController>.instance.lantern.IsLit();
        }
        return false;
    }

    /// <summary>
    /// Does nothing when there is no lantern or it is already lit; Light is called with null.
    /// </summary>
    public static void LightLantern() {
        if (SingletonMonoBehaviour<LanternController>.instance != null
            && SingletonMonoBehaviour<LanternController>.instance.lantern != null
            && !SingletonMonoBehaviour<LanternController>.instance.lantern.IsLit()) {
            SingletonMonoBehaviour<LanternController>.instance.lantern.Light(null);
        }
    }

    public static void UnlightLantern() {
        if (SingletonMonoBehaviour<LanternController>.instance != null
            && SingletonMonoBehaviour<LanternController>.instance.lantern != null
            && SingletonMonoBehaviour<LanternController>.instance.lantern.IsLit()) {
            SingletonMonoBehaviour<LanternController>.instance.lantern.Extinguish();
        }
    }

    /// <summary>
    /// Finds the active StageTimeBlocker objects and clears isActivated on each one.
    /// </summary>
    public static void DisableAllBlockers() {
        StageTimeBlocker[] blockers = GameObject.FindObjectsOfType<StageTimeBlocker>();
        foreach (var blocker in blockers) {
            blocker.isActivated = false;
        }
    }

    /// <summary>
    /// True only when every key is held; an empty array returns false rather than true.
    /// </summary>
    bool IsDepressed(params KeyCode[] codes) {
        foreach (var c in codes) {
            if (!Input.GetKey(c)) {
                return false;
            }
        }

        return codes.Length > 0;
    }

    /// <summary>
    /// Entering the start menu clears both snapshot ids, so no quick transition carries over.
    /// </summary>
    void IntroStartMenu_OnEnableStartMenu() {
        state = State.Menu_Start;
        candidateSnapshotId = GardenID.NONE;
        lastGardenPlayedId = GardenID.NONE;
    }

    void IntroStartMenu_OnStartIntroCinematic() {
        state = State.Cine_Intro;
    }

    void HandleOnOutroStarted(Outro.OutroType outroType) {
        state = State.Cine_Outro;
    }

    /// <summary>
    /// Entering the map unpauses. It keeps the snapshot pairing only when the last garden played is
    /// the candidate; otherwise both ids are cleared.
    /// </summary>
    void GameLevelsInputController_OnEnteredWorldMap() {
        IsPaused = false;
        state = State.Map;

        if (candidateSnapshotId != lastGardenPlayedId) {
            candidateSnapshotId = GardenID.NONE;
            lastGardenPlayedId = GardenID.NONE;
        }
    }

    /// <summary>
    /// E.g. candidate 3 with last played 3 allows it; a zero candidate never does.
    /// </summary>
    public bool CanPlaySnapshotTransition() {
        return candidateSnapshotId != 0 && candidateSnapshotId == lastGardenPlayedId;
    }

    public void ClearSnappyTransitionSetting() {
        candidateSnapshotId = GardenID.NONE;
        lastGardenPlayedId = GardenID.NONE;
    }

    void EndBeacon_OnBeaconLit(EndBeacon obj) {
        ActManager.instance.currentAct = Act.LevelOuttro;
    }

    /// <summary>
    /// The garden is cleared when a constellation transition begins, before the next one loads.
    /// </summary>
    void GardenConstellation_OnBeganConstellationTransition(GardenData obj) {
        currentGarden = null;
        state = State.Constellation;
    }

    /// <summary>
    /// Records the new garden and memory, decides the next snapshot candidate, sets state to
    /// Snapshot or Garden and saves the garden id as last played when it isn't negative.
    /// </summary>
    void GardenConstellation_OnLoadedNewGarden(GardenData newGarden, GardenConstellation.LoadState loadState) {
        currentGarden = newGarden;
        currentMemory = newGarden.memory;
        lastGardenPlayedId = newGarden.gardenId;

        // update snappy transition setting
        if (currentMemory != null) {
            GardenID snapshotId = GardenID.NONE;
            if (currentMemory.snapshot != null) {
                snapshotId = currentMemory.snapshot.gardenId;
            }
            // The memory's snapshot becomes the candidate in three cases: this is the garden at
            // index 0, that snapshot already is the candidate, or this garden's id is at least the
            // highest level completed. E.g. with highest completed 5, loading garden 5 or 6 keeps
            // its snapshot, while replaying garden 2 clears it unless that snapshot was already
            // the candidate.
            if (currentGarden.GetGardenIndex() == 0 || // first cutscene always use candidateSnapshotId (maybe not needed anymore)
                snapshotId == candidateSnapshotId || // preserve snappy transition if just replaying level
                currentGarden.gardenId >= Progression.activePlayerData.gameProgression.HighestLevelCompleted) { // or the one after the garden we're going to
                candidateSnapshotId = snapshotId;
            } else {
                candidateSnapshotId = GardenID.NONE;
            }
        } else {
            candidateSnapshotId = GardenID.NONE;
        }

        IsPaused = false;
        if (GardenDataUtils.IsSnapshot(newGarden)) {
            state = State.Snapshot;
        } else {
            state = State.Garden;
        }

        if (newGarden.gardenId >= 0) {
            Progression.activePlayerData.gameProgression.LastLevelPlayed = newGarden.gardenId;
        }
    }

    void ActManager_OnActChanged(Act act) {
        currentAct = act;
    }

    /// <summary>
    /// Loading clears garden and memory; during the first load the state stays Initial_Load instead
    /// of becoming Loading.
    /// </summary>
    void GameLoadingScreen_OnLoadSceneStarted() {
        currentGarden = null;
        currentMemory = null;

        if (state != State.Initial_Load) {
            state = State.Loading;
        }
    }

    /// <summary>
    /// Only a load that includes the intro scene changes state here, clearing garden and memory and
    /// returning to Menu_Start; this handler leaves other loads' state alone.
    /// </summary>
    void GameLoadingScreen_OnLoadSceneFinished(SceneReference[] loadedScenes) {

        LevelSequenceList sequenceList = LevelSequenceList.instance;
        if (loadedScenes.Contains(sequenceList.IntroScene.sceneRef)) {
            currentGarden = null;
            currentMemory = null;
            state = State.Menu_Start;
        }
    }
}
