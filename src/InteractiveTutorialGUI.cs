/*
 * Drives a tutorial prompt through Animator bools. Each instance registers in a static list,
 * announces itself on Start, and listens to tutorial-zone and pause events. IsShowing stores the
 * requested visibility, while the animator's showing bool is also held false during a pause. The
 * pause and unpause handlers resync that bool.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class InteractiveTutorialGUI : MonoBehaviour {

    public enum TutorialToShow {
        NONE,
        Interact,
        MoveForwards,
        MoveBackwards,
        MoveBoth
    }

    /// <summary>
    /// Instances are added in Start and removed in OnDestroy.
    /// </summary>
    public static List<InteractiveTutorialGUI> instances = new List<InteractiveTutorialGUI>();
    public static event Action<InteractiveTutorialGUI> OnNewTutorialGUICreated;

    [DefaultSelf(PropertyFlags.DISABLED)]
    public Animator animator;
    [AnimatorParamater(AnimatorControllerParameterType.Bool, "")]
    public int boolShowing;
    [AnimatorParamater(AnimatorControllerParameterType.Bool, "")]
    public int boolPress;
    [AnimatorParamater(AnimatorControllerParameterType.Bool, "")]
    public int boolShowForwards;
    [AnimatorParamater(AnimatorControllerParameterType.Bool, "")]
    public int boolShowBackwards;
    [AnimatorParamater(AnimatorControllerParameterType.Bool, "")]
    public int boolNoLantern;

    public bool IsShowing {
        get {
            return _isShowing;
        }
        set {
            _isShowing = value;
            // The animator sees showing only when it is requested and the game is not paused; the
            // stored flag keeps the request.
            AnimationUtils.SafeSetBool(animator, boolShowing, _isShowing && !GameStateManager.IsPaused);
        }
    }
    private bool _isShowing = false;

    public void Show(TutorialToShow toShow) {
        // NONE sets every bool false. Interact sets only press. MoveBoth sets both direction
        // bools.
        IsShowing = toShow != TutorialToShow.NONE;
        AnimationUtils.SafeSetBool(animator, boolPress, toShow == TutorialToShow.Interact);
        AnimationUtils.SafeSetBool(animator, boolShowForwards, toShow == TutorialToShow.MoveForwards || toShow == TutorialToShow.MoveBoth);
        AnimationUtils.SafeSetBool(animator, boolShowBackwards, toShow == TutorialToShow.MoveBackwards || toShow == TutorialToShow.MoveBoth);
    }
    public void Hide() {
        IsShowing = false;
        AnimationUtils.SafeSetBool(animator, boolPress, false);
        AnimationUtils.SafeSetBool(animator, boolShowForwards, false);
        AnimationUtils.SafeSetBool(animator, boolShowBackwards, false);
    }

    private void Start() {
        InteractionZoneTutorial.OnBecameInteractive += InteractionZoneTutorial_OnBecameInteractive;
        InteractionZoneTutorial.OnLanternMovedNearby += InteractionZoneTutorial_OnLanternMovedNearby;
        instances.Add(this);
        OnNewTutorialGUICreated.CallSafe(this);
        PauseMenu.OnGamePaused += PauseMenu_OnGamePaused;
        PauseMenu.OnGameUnpaused += PauseMenu_OnGameUnpaused;
    }

    protected void OnDestroy() {
        InteractionZoneTutorial.OnBecameInteractive -= InteractionZoneTutorial_OnBecameInteractive;
        InteractionZoneTutorial.OnLanternMovedNearby -= InteractionZoneTutorial_OnLanternMovedNearby;
        instances.Remove(this);
        PauseMenu.OnGamePaused -= PauseMenu_OnGamePaused;
        PauseMenu.OnGameUnpaused -= PauseMenu_OnGameUnpaused;
    }

    private void InteractionZoneTutorial_OnBecameInteractive(bool interactive) {
        // Becoming interactive sets showing and press together; the direction bools are left as
        // they were.
        IsShowing = interactive;
        AnimationUtils.SafeSetBool(animator, boolPress, interactive);
    }

    private void PauseMenu_OnGameUnpaused() {
        // On unpause, the stored request is restored.
        AnimationUtils.SafeSetBool(animator, boolShowing, IsShowing);
    }

    private void PauseMenu_OnGamePaused() {
        AnimationUtils.SafeSetBool(animator, boolShowing, false);
    }

    void InteractionZoneTutorial_OnLanternMovedNearby(StageTimeObjectController controller, bool near) {
    }
}
