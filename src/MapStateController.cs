/*
 * Coordinates the map scene's entry sequence and camera focus. Start reads the save data and
 * either runs the intro for newly unlocked or snapshot progress, or selects the last garden and
 * snaps the finale or snapshot camera fully in. Garden events then blend camera shot weights in
 * coroutines. Entering a garden blocks input, blends the enter camera and loads the garden after a
 * fade delay. Outcomes go to a PlayMaker state machine as named events. cameraCoroutine and
 * finaleCameraCoroutine track the running blends, so starting a new blend stops the old one.
 */
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class MapStateController : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public GameLevelsInputController inputController;

    [Header("Snapshot Focus")]
    [DefaultSelf(PropertyFlags.DISABLED)]
    public CameraShotData snapshotFocusCamera;

    /// <summary>
    /// Each CompactInEditor line groups an ease with hidden duration and delay fields shown beside
    /// it.
    /// </summary>
    [SerializeField, CompactInEditor("Cam In Ease/Duration/Delay", "camEaseIn", "durationIn", "delayIn")]
    public EasingType camEaseIn;

    [SerializeField, HideInInspector] float durationIn = 0.5f;

    [SerializeField, HideInInspector] float delayIn;

    [SerializeField, CompactInEditor("Cam Out Ease/Duration/Delay ", "camEaseOut", "durationOut", "delayOut")]
    public EasingType camEaseOut;

    [SerializeField, HideInInspector] float durationOut = 0.5f;

    [SerializeField, HideInInspector] float delayOut;

    [Header("Finale Focus")]
    [DefaultSelf(PropertyFlags.DISABLED)]
    public CameraShotData finaleFocusCamera;

    [SerializeField, CompactInEditor("Cam In Ease/Duration/Delay", "finaleCamEaseIn", "finaleDurationIn", "finaleDelayIn")]
    public EasingType finaleCamEaseIn;

    [SerializeField, HideInInspector] float finaleDurationIn = 0.5f;

    [SerializeField, HideInInspector] float finaleDelayIn;

    [SerializeField, CompactInEditor("Cam Out Ease/Duration/Delay ", "finaleCamEaseOut", "finaleDurationOut", "finaleDelayOut")]
    public EasingType finaleCamEaseOut;

    [SerializeField, HideInInspector] float finaleDurationOut = 0.5f;

    [SerializeField, HideInInspector] float finaleDelayOut;


    [Header("Garden Selection")]
    [DefaultSelf(PropertyFlags.DISABLED)]
    public CameraShotData enterGardenCamera;

    /// <summary>
    /// Seconds between entering a garden or snapshot and loading it.
    /// </summary>
    public float gardenFadeToBlackTime = .8f;
    public float snapshotFadeToBlackTime = .8f;

    [SerializeField, CompactInEditor("EnterGarden Ease/Duration/Delay ", "enterGardenEase", "enterGardenDuration", "enterGardenDelay")]
    public EasingType enterGardenEase;

    [SerializeField, HideInInspector] float enterGardenDuration;

    [SerializeField, HideInInspector] float enterGardenDelay;

    [DefaultSelf(PropertyFlags.DISABLED)]
    public CameraShotData enterSnapshotCamera;

    [SerializeField, CompactInEditor("EnterSnapshot Ease/Duration/Delay ", "enterSnapshotEase", "enterSnapshotDuration", "enterSnapshotDelay")]
    public EasingType enterSnapshotEase;

    [SerializeField, HideInInspector] float enterSnapshotDuration;

    [SerializeField, HideInInspector] float enterSnapshotDelay;

    /// <summary>
    /// Handles of running blends: cleared by the routine when it ends, or by the caller when it
    /// stops one.
    /// </summary>
    Coroutine cameraCoroutine;
    Coroutine finaleCameraCoroutine;

    [Header("Playmaker Events")]
    public PlayMakerFSM transitionStateMachine;
    /// <summary>
    /// Event names sent to transitionStateMachine when it is assigned.
    /// </summary>
    public string ResolveEvent = "GotoNewSequence";
    public string UnlockFinaleEvent = "GotoFinale";
    public string DiscoverMapEvent = "FinshLanternIsland";
    public string WillPlayMapIntro = "WillPlayMapIntro";
    /// <summary>
    /// Raised just before a snapshot garden starts resolving in RunMapIntro.
    /// </summary>
    public static event System.Action OnMapIntroWillPlay;

    public void Start()
    {

        PlayerSaveData saveData = Progression.activePlayerData;

        GardenReferenceObject pastGarden = SingletonMonoBehaviour<GameLevelsManager>.instance.GetGardenWithId(saveData.gameProgression.LastLevelPlayed);
                
        // && binds tighter than ||, so the intro runs when discovery lags unlocking, or when all
        // three snapshot conditions hold. Example: discovered 3 and unlocked 4 run the intro
        // whatever the last garden was.
        if(saveData.gameProgression.HighestLevelDiscovered < saveData.gameProgression.HighestLevelUnlocked || GardenDataUtils.IsSnapshot(pastGarden.garden) && !(pastGarden.parentMemory.IsFinalMemory ()) && SingletonMonoBehaviour<GameStateManager>.instance.CanPlaySnapshotTransition()
            ){

            if(GardenDataUtils.IsSnapshot(pastGarden.garden)){
                
                // A snapshot is not selected directly; selection goes to its memory's last
                // non-snapshot garden.
                GardenReferenceObject nonSnapshot = pastGarden.parentMemory.LastGardenNotSnapshot();

                this.inputController.InitialiseSelectedGarden(nonSnapshot);
            }else{
                this.inputController.InitialiseSelectedGarden(pastGarden);
            }

            this.RunMapIntro(saveData,pastGarden);

            // The snappy transition setting is cleared once the intro has started.
            SingletonMonoBehaviour<GameStateManager>.instance.ClearSnappyTransitionSetting();
            
        }else{

            // All completed. Snap to garden. Lock inputs
            if(pastGarden.IsSnapshot()){
                pastGarden = pastGarden.parentMemory.LastGardenNotSnapshot();
            }

            this.inputController.InitialiseSelectedGarden(pastGarden);

            // With duration and delay 0 the routine's loops are skipped, so the weight is set to 1
            // before the first yield, within this Start call.
            if(pastGarden.parentMemory.IsFinalMemory())
                FocusFinaleCamera(1f, EasingType.linear, 0f, 0f);
            else if(GardenDataUtils.IsSnapshot(pastGarden.garden))
                FocusSnapshotCamera(1f, EasingType.linear, 0f, 0f);

        }

        // Subscribed after the initial selection, so these events raised earlier in this method do
        // not reach the handlers.
        GardenReferenceObject.OnBecameInteractable += GameLevelPrefab_OnBecameInteractable;
        GardenReferenceObject.OnBecameUninteractable += GameLevelPrefab_OnBecameUninteractable;

        GardenReferenceObject.OnEnteredGarden += GardenReferenceObject_OnEnteredGarden;
    }

    private void OnDestroy() {
        GardenReferenceObject.OnBecameInteractable -= GameLevelPrefab_OnBecameInteractable;
        GardenReferenceObject.OnBecameUninteractable -= GameLevelPrefab_OnBecameUninteractable;

        GardenReferenceObject.OnEnteredGarden -= GardenReferenceObject_OnEnteredGarden;
    }

    /// <summary>
    /// A snapshot garden raises OnMapIntroWillPlay, tells the state machine the intro will play,
    /// resolves the garden with OnFinishedResolve as callback, and returns. Otherwise, when nothing
    /// is yet discovered it sends DiscoverMapEvent; if something is, it selects the highest
    /// completed garden later. Both branches set HighestLevelDiscovered to HighestLevelCompleted.
    /// </summary>
    public void RunMapIntro(PlayerSaveData progress, GardenReferenceObject finishedGarden)
    {

        if(GardenDataUtils.IsSnapshot(finishedGarden.garden)){
            
            OnMapIntroWillPlay.CallSafe();

            if (transitionStateMachine != null) {
                transitionStateMachine.SendEvent(this.WillPlayMapIntro);
            }
            
            finishedGarden.Resolve( OnFinishedResolve );    

            return; 
        }


            if (progress.gameProgression.HighestLevelDiscovered == 0)              
            {
                if (transitionStateMachine != null) {
                    transitionStateMachine.SendEvent(this.DiscoverMapEvent);
                }
                progress.gameProgression.HighestLevelDiscovered = progress.gameProgression.HighestLevelCompleted;
            }
            else {
                // Deferred through CoroutineRunner, with the selection made before the discovered
                // level is recorded; the lambda captures progress, so the record changes when it
                // runs.
                CoroutineRunner.CallbackThisFrame(
                    () =>
                    {
                        SingletonMonoBehaviour<GameLevelsManager>.instance.GetGardenWithId (progress.gameProgression.HighestLevelCompleted ).Select();
                        progress.gameProgression.HighestLevelDiscovered = progress.gameProgression.HighestLevelCompleted;
                    }

                );
            }
    }

    /// <summary>
    /// Callback for a snapshot's resolve. Looks up the garden after the highest completed one; in
    /// demo builds an incomplete next garden has its selection broken. Sends UnlockFinaleEvent when
    /// that garden belongs to the final memory with completion within 0.00001 of 0, and
    /// ResolveEvent otherwise.
    /// </summary>
    void OnFinishedResolve()
    {
        PlayerSaveData progress = Progression.activePlayerData;

        GardenID lastCompleted = progress.gameProgression.HighestLevelCompleted;
        GardenID nextGardenToUnlock = lastCompleted.GetNextGarden();

        GardenReferenceObject nextGeneratedGarden = SingletonMonoBehaviour<GameLevelsManager>.instance.GetGardenWithId(nextGardenToUnlock);

        if(DemoBuildData.IsDemoBuild && !nextGeneratedGarden.IsComplete())
        {
            nextGeneratedGarden.selectable.BreakSelection();            
        }

        if (transitionStateMachine != null) {

            if(nextGeneratedGarden.parentMemory.IsFinalMemory() && nextGeneratedGarden.parentMemory.GetCompletionPercent(true).Almost (0, 0.00001f) ) {
                transitionStateMachine.SendEvent(this.UnlockFinaleEvent);
            } else {
                transitionStateMachine.SendEvent(this.ResolveEvent);
            }
        }
    }

    private void GardenReferenceObject_OnEnteredGarden(GardenReferenceObject garden)
    {
        // Input and interaction are blocked first, so no other selection happens during the
        // transition.
        SingletonMonoBehaviour<InputManager>.instance.BlockInput(InputManager.BlockReason.FOCUS);
        SelectableInteractiveObject.BlockInteraction();

        // Any running blend held in cameraCoroutine is stopped so the enter blend replaces it.
        if(cameraCoroutine != null)
        {
            StopCoroutine(this.cameraCoroutine);
            this.cameraCoroutine = null;
        }
        
        float waitTimeForFadeOut;
        
        if(GardenDataUtils.IsSnapshot(garden.garden))
        {
            // finaleRoutine defaults to false, so this routine clears cameraCoroutine when it
            // finishes.
            cameraCoroutine = StartCoroutine(FocusSnapshotCameraRoutine(enterSnapshotCamera, 1f, enterSnapshotEase, enterSnapshotDuration, enterSnapshotDelay));

            waitTimeForFadeOut = snapshotFadeToBlackTime;
        }
        else
        {
            cameraCoroutine = StartCoroutine(FocusSnapshotCameraRoutine(enterGardenCamera, 1f, enterGardenEase, enterGardenDuration, enterGardenDelay));


            waitTimeForFadeOut = gardenFadeToBlackTime;
        }

        // The load waits on the fade time alone, not on the camera blend's duration.
        CoroutineRunner.DoAfterDelay(waitTimeForFadeOut,
            ()=>{
                LevelSequenceList.instance.GotoGarden(garden.garden);
            }
        );
    }

    private void FocusSnapshotCamera(float target, EasingType ease, float duration, float delay)
    {
        if(this.snapshotFocusCamera != null)
            FocusCamera(ref cameraCoroutine, this.snapshotFocusCamera, target, ease, duration, delay);
    }

    private void FocusFinaleCamera(float target, EasingType ease, float duration, float delay)
    {
        if(this.finaleFocusCamera != null)
            FocusCamera(ref finaleCameraCoroutine, this.finaleFocusCamera, target, ease, duration, delay, true);
    }

    /// <summary>
    /// routine is passed by ref so the matching field is stopped and replaced. Any running blend is
    /// stopped even when the weight already equals target, in which case none starts; the
    /// comparison is exact.
    /// </summary>
    private void FocusCamera(ref Coroutine routine, CameraShotData shotData, float target, EasingType ease, float duration, float delay, bool finaleRoutine = false)
    {

        if(routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }

        if(shotData.weight != target)
        {
            routine = StartCoroutine(FocusSnapshotCameraRoutine(shotData, target, ease, duration, delay, finaleRoutine));
        }
    }

    /// <summary>
    /// Example: delay 0.2 and duration 0.5 start time at -0.2; once time passes 0 the overshoot
    /// carries into easing, and at time 0.25 the weight is Ease(start, target, 0.5). start is read
    /// before the delay. A duration of 0 skips the easing loop, so no division by zero occurs.
    /// </summary>
    IEnumerator FocusSnapshotCameraRoutine(CameraShotData snapshotFocusCamera, float target, EasingType ease, float duration, float delay, bool finaleRoutine = false)
    {
        float time = -delay;

        float start = snapshotFocusCamera.weight;

        while(time < 0)
        {
            time += Time.deltaTime;
            yield return null;
        }


        while(time < duration)
        {
            time += Time.deltaTime;

            snapshotFocusCamera.weight = Easing.Ease(start, target, Mathf.Clamp01(time/duration), ease );
            yield return null;
        }

        snapshotFocusCamera.weight = target;

        // Clears only the field for this routine's kind; a stopped routine never reaches here, so
        // callers null the field themselves.
        if(finaleRoutine)
            finaleCameraCoroutine = null;
        else
            cameraCoroutine = null;
    }

    void GameLevelPrefab_OnBecameInteractable (GardenReferenceObject level)
    {
        // Finale and snapshot cameras blend independently: each goes in for a matching garden and
        // out for any other.
        if(level.parentMemory.IsFinalMemory())
            FocusFinaleCamera(1f, finaleCamEaseIn, finaleDurationIn, finaleDelayIn);
        else
            FocusFinaleCamera(0f, finaleCamEaseOut, finaleDurationOut, finaleDelayOut);

        if(GardenDataUtils.IsSnapshot(level.garden))
            FocusSnapshotCamera(1f, camEaseIn, durationIn, delayIn);
        else
            FocusSnapshotCamera(0f, camEaseOut, durationOut, delayOut);
    }

    void GameLevelPrefab_OnBecameUninteractable (GardenReferenceObject level)
    {

    }
}
