/*
 * Drives world-map level selection by acting as the stage-time controller. Each frame
 * GetTargetStageTime either advances a scripted tween toward one garden's arrival time or eases
 * stage time toward the selected garden's arrival time, capped by MaxSpeed. Selection changes
 * arrive through GardenReferenceObject interactability events, which swap selectedGarden and raise
 * OnSelectedNewLevelIndex. While stage time is away from its target, interaction is blocked, and
 * the flip and arrive events fire once per change of that state. InitialiseSelectedGarden
 * registers this controller with StageTimeManager, and OnDestroy stores the selected garden as the
 * last level played.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(GameLevelsManager))]
public class GameLevelsInputController : MonoBehaviour, IStageTimeController {

    [DefaultSelf(PropertyFlags.DISABLED)]
    public GameLevelsManager manager;

    /// <summary>
    /// Upper bound on stage-time change per second in the easing path; 5 with a deltaTime of 0.02
    /// limits one step to 0.1.
    /// </summary>
    public float MaxSpeed = 5f;
    /// <summary>
    /// Multiplied by deltaTime to form the Lerp factor, so the easing covers about this fraction of
    /// the remaining distance per second before MaxSpeed clamps it.
    /// </summary>
    public float lerpStrength = 3f;

    [NonSerialized]
    private GardenReferenceObject _selectedGarden;
    /// <summary>
    /// Non-null while a SelectNewGarden transition runs; while set, GetTargetStageTime follows it
    /// and ignores selectedGarden.
    /// </summary>
    private InputTweenData customTween;

    /// <summary>
    /// Third argument to MathUtils.Almost when comparing the selected garden's arrival time with
    /// current stage time; the result decides whether a transition is in progress.
    /// </summary>
    public float timeToAllowSelection = 0.4f;
    /// <summary>
    /// Last state given to SetIsTransitioningBetweenSequences, so blocking and the flip and arrive
    /// events happen only when the state changes.
    /// </summary>
    private bool _wasMoving;

    public static event Action<GardenReferenceObject, GardenReferenceObject> OnSelectedNewLevelIndex;
    public static event Action<GardenReferenceObject> OnFlipToNewSequence;
    public static event Action<GardenReferenceObject> OnArrivedAtNewSequence;
    public static event Action<GardenReferenceObject, float, float> OnBeginCustomTransition;
    public static event Action OnEnteredWorldMap;

    public bool isFocused { get; set; }

    public GardenReferenceObject selectedGarden {
        get {
            return _selectedGarden;
        }
        set {
            _selectedGarden = value;
        }
    }

    private void Start() {
        _wasMoving = false;
        SelectableInteractiveObject.UnblockInteraction();
        InputManager.instance.ResetInputBlock();
        // Unsubscribed in OnDestroy, so these static events hold no handler of a destroyed
        // instance.
        GardenReferenceObject.OnBecameInteractable += GameLevelPrefab_OnBecameInteractable;
        GardenReferenceObject.OnBecameUninteractable += GameLevelPrefab_OnBecameUninteractable;
        OnEnteredWorldMap.CallSafe();
    }

    private void OnDestroy() {
        GardenReferenceObject.OnBecameInteractable -= GameLevelPrefab_OnBecameInteractable;
        GardenReferenceObject.OnBecameUninteractable -= GameLevelPrefab_OnBecameUninteractable;

        if (selectedGarden != null)
        {
            if(GardenDataUtils.IsSnapshot(selectedGarden.garden))
            {
                // For a snapshot, the id saved belongs to the second garden of the same memory, so
                // that memory needs at least two gardens.
                Progression.activePlayerData.gameProgression.LastLevelPlayed = selectedGarden.parentMemory.gardens[1].garden.gardenId;
            }
            else
            {
                Progression.activePlayerData.gameProgression.LastLevelPlayed = selectedGarden.garden.gardenId;
            }
        }
    }

    public void InitialiseSelectedGarden(GardenReferenceObject garden) {
        // A garden in the final memory is replaced by that memory's first garden before selection.
        if (garden.parentMemory.IsFinalMemory()) {
            garden = garden.parentMemory.gardens[0];
        }
        selectedGarden = garden;
        selectedGarden.selectable.Select();
        selectedGarden.SnapSelect();
        StageTimeManager.instance.SetDefaultTimeController(this);
        // Sets stage time straight to the arrival time so the map opens on the garden without
        // easing.
        StageTimeManager.instance.time[0].SetTime(selectedGarden.arrivalTime, 0);
    }

    public void SelectNewGarden(GardenReferenceObject garden, AnimationCurve curve, float duration) {
        // The tween runs from the current stage time to the garden's arrival time; garden.Select()
        // runs only when GetTargetStageTime sees it finish. A second call replaces a running
        // tween, whose callback is then never invoked.
        customTween = new InputTweenData(garden, TimeTypeUtils.GetTime(TimeType.StageTime), garden.arrivalTime, curve, duration, () => { garden.Select(); });
        OnBeginCustomTransition.CallSafe(garden, duration, 1f);
    }

    private void GameLevelPrefab_OnBecameInteractable(GardenReferenceObject level) {
        var lastSelectedGarden = selectedGarden;
        // The newly interactable garden becomes the selection; listeners get the previous one,
        // which may be null, and the new one.
        selectedGarden = level;
        OnSelectedNewLevelIndex.CallSafe(lastSelectedGarden, selectedGarden);
    }

    private void GameLevelPrefab_OnBecameUninteractable(GardenReferenceObject level) {
    }

    private void Update() {
        UpdateInput();

        var eventSystem = EventSystem.current;
        // Restores UI focus to the selected garden when the EventSystem has no selection, except
        // while paused.
        if (eventSystem.currentSelectedGameObject == null && selectedGarden != null && !GameStateManager.IsPaused) {
            var selectable = selectedGarden.GetSelectable();
            if (selectable != null) {
                selectable.Select();
            }
        }
    }

    private float GetSelectedGardenTimePosition() {
        if (selectedGarden != null) {
            return selectedGarden.arrivalTime;
        }
        // Only reached if nothing is selected.
        return 0f;
    }

    public void UpdateInput() {
        // Submit and cancel input is handled only while the input manager is neither focused nor
        // blocked.
        if (!InputManager.instance.isFocused && !InputManager.instance.IsBlocked()) {
            InputManager.instance.HandleStandardSubmitCancelMenuInput();
        }
    }

    private void SetIsTransitioningBetweenSequences(bool isMoving) {
        if (_wasMoving != isMoving) {
            _wasMoving = isMoving;
            if (isMoving) {
                SelectableInteractiveObject.BlockInteraction();
                OnFlipToNewSequence.CallSafe(selectedGarden);
            }
            else {
                SelectableInteractiveObject.UnblockInteraction();
                OnArrivedAtNewSequence.CallSafe(selectedGarden);
            }
        }
    }

    public bool IsCustomTweening()
    {
        return customTween != null;
    }

    public float GetCustomTweenRatio()
    {
        // Throws when no tween is running; callers check IsCustomTweening first, as with
        // GetCustomTweenTarget.
        return customTween.GetCurrentRatio();
    }

    public GardenReferenceObject GetCustomTweenTarget()
    {
        return customTween.GetTargetGarden();
    }

    /// <summary>
    /// One scripted move of stage time from fromTime to toTime over duration seconds, shaped by
    /// curve; time is advanced only by Tick.
    /// </summary>
    public class InputTweenData {
        public InputTweenData(GardenReferenceObject garden, float fromTime, float toTime, AnimationCurve curve, float duration, Action OnFinished) {
            this.garden = garden;
            this.target = new FloatRange(fromTime, toTime);
            this.curve = curve;
            this.duration = duration;
            this.time = 0;
            this.OnFinished = OnFinished;
        }

        public GardenReferenceObject garden {
            get; private set;
        }

        public FloatRange target {
            get;private set;
        }

        public AnimationCurve curve {
            get; private set;
        }

        public float duration {
            get; private set;
        }

        public float time {
            get; set;
        }

        public Action OnFinished {
            get; private set;
        }

        public GardenReferenceObject GetTargetGarden()
        {
            return garden;
        }

        public float GetCurrentRatio() {
            // Elapsed time over duration, clamped to 0..1, then passed through the curve; time
            // 0.25 over duration 1 gives curve.Evaluate(0.25).
            return curve.Evaluate(Mathf.Clamp01(time / duration));
        }

        /// <summary>
        /// The frame that reaches duration still outputs the stage time at the clamped end of the
        /// curve before returning false, so the last step lands on the target.
        /// </summary>
        public bool Tick(float deltaTime, out float stageTime) {
            time += deltaTime;
            stageTime = target.GetValue(GetCurrentRatio());

            return time < duration;
        }
    }


    // IStageTimeController implementation

    public float GetTargetStageTime(TimeType timetype, float currentStageTime, FloatRange stageTimeLimits) {
        if (customTween != null) {
            float targetTime;
            bool tweening = customTween.Tick(Time.deltaTime, out targetTime);
            if (!tweening) {
                // The callback runs before the tween is cleared, and the next frame falls through
                // to easing toward selectedGarden.
                customTween.OnFinished.CallSafe();
                customTween = null;
            }
            SetIsTransitioningBetweenSequences(tweening);
            return targetTime;
        }
        else if (selectedGarden != null) {
            var l = GetSelectedGardenTimePosition();
            var matchSelected = MathUtils.Almost(l, currentStageTime, timeToAllowSelection);
            SetIsTransitioningBetweenSequences(!matchSelected);

            // With current 10, target 20, lerpStrength 3 and deltaTime 0.02, lerp is 10.6 and the
            // cap 0.1, so the result is 10.1; near the target the lerp step is below the cap and
            // motion eases in.
            var lerp = Mathf.Lerp(currentStageTime, l, lerpStrength * Time.deltaTime);
            var maxSpeedAmount = MaxSpeed * Time.deltaTime;
            var delta = Mathf.Clamp(lerp - currentStageTime, -maxSpeedAmount, maxSpeedAmount);
            return currentStageTime + delta;
        }
        // With no tween and no selection, stage time stays where it is.
        return currentStageTime;
    }

    public void CleanUp() {
    }

    public void OnPostUpdate(float currentStageTime) {
    }
}
