/*
 * Drives the title start menu. Show opens the canvas with Init as a callback, pauses the main
 * animator when configured to, and disables on-screen touch input. Init makes the buttons
 * clickable, and ConfigureStartButton attaches their listeners. Starting a new game runs Hide,
 * which plays the start trigger and then either counts down to a forced skip in demo builds or
 * arms a hold-to-skip button. HoldKeyComboTimer times how long a set of keys is held together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IntroStartMenu : MonoBehaviour, ICancelHandler, IXboxSignOutHandler {
    [Header("Setup")]
    public Button startButton;
    public Button newGameButton;
    public ShowHideCanvasManager canvasManager;

    public CanvasGroupShowHideAnimator titleMenuPanel;
    [DefaultSelf]
    public CanvasGroupShowHideAnimator canvas;

    [Header("Progress")]
    [ShowToggleAsButton("Showing New Game (ON)", "Showing New Game (OFF)", "editorShowNewGame")]
    public bool _editorShowNewGame;
    /// <summary>
    /// Setting this reconfigures the start button, so the editor toggle updates the new game or
    /// continue label straight away in edit mode.
    /// </summary>
    public bool editorShowNewGame {
        get {
            return _editorShowNewGame;
        }
        set {
            _editorShowNewGame = value;
            ConfigureStartButton();
        }
    }

    public LocalisedUIText startButtonText;
    public Text profileNameText;
    public RawImage profilePictureImage;
    public LocalisedString startStringNewGame;
    public LocalisedString startStringContinue;
    public LocalisedString startStringSignIn;
    public LocalisedString startStringLoadingSave;
    public static event Action OnEnableStartMenu;
    public static event Action OnStartIntroCinematic;
    public bool stopPlaySpeedWhenShowing = true;

    [Header("Animation")]
    public Animator mainAnimator;

    [AnimatorParamater(AnimatorControllerParameterType.Trigger, "start")]
    public int triggerContinueAnimation;

    [Header("Skip Controls")]
    public PressAndHoldButton skipButton;
    public LoadToGarden gardenLoader;
    public bool continueButtonDoesQuickContinue;

    [Header("Debug")]
    [CompactInEditorChecked("Skip Demo Timer", "demo_SkipIntroEntirely", "timeToForceSkipIntro")]
    public bool demo_SkipIntroEntirely = true;
    [HideInInspector]
    [SerializeField]
    public float timeToForceSkipIntro = 3.0f;

    public HoldKeyComboTimer levelSelectKeyCombo;
    public HoldKeyComboTimer levelSelectKeyCombo2 = new HoldKeyComboTimer() {
        keyCombo = new KeyCode[] {
            KeyCode.V,
            KeyCode.O,
            KeyCode.X
        }
    };

    /// <summary>
    /// This is false until Init runs and false again after Hide; ConfigureStartButton attaches
    /// click listeners only while it is true.
    /// </summary>
    private bool CanClickButton {
        get;
        set;
    }

    public void Show() {
        canvasManager.ShowPanel(canvas, null, Init);
        if (stopPlaySpeedWhenShowing)
            mainAnimator.speed = 0f;

        OnEnableStartMenu.CallSafe();

        TouchInputCanvasControl.DisableOnScreenInput();
    }

    void AttemptIntroSkip() {
        // While either combo is held, the check repeats every 0.2 seconds, so the load waits until
        // the keys are released.
        if (levelSelectKeyCombo.IsDepressed() || levelSelectKeyCombo2.IsDepressed()) {
            CountdownToSkipIntro(0.2f);
        } else {
            if (gardenLoader != null)
                gardenLoader.GO();
            else
                GameLoadingScreen.LoadIntoFirstGarden();
        }
    }

    void CountdownToSkipIntro(float time) {
        CoroutineUtils.DoAfterDelay(this, time, AttemptIntroSkip);
    }

    public void Hide() {
        CanClickButton = false;
        canvasManager.HideAll();
        mainAnimator.SafeSetTrigger(triggerContinueAnimation);
        if (stopPlaySpeedWhenShowing)
            mainAnimator.speed = 1f;

        // Demo builds with the flag set skip on their own after timeToForceSkipIntro seconds, 3 by
        // default. Otherwise the skip button is reset, made interactable and selected after a 0.1
        // second delay.
        if (demo_SkipIntroEntirely && DemoBuildData.IsDemoBuild) {
            CountdownToSkipIntro(timeToForceSkipIntro);
        } else if (skipButton != null) {
            CoroutineUtils.DoAfterDelay(this, 0.1f, () =>
            {
                skipButton.ResetAndRequireDownPress();
                skipButton.interactable = true;
                skipButton.Select();
            });
        }
    }

    // Use this for initialization
    void Start() {
        canvasManager.SnapHideAll();

        // With all content unlocked, every level is marked complete; otherwise a demo build starts
        // from reset player data.
        if (LevelSequenceList.instance.ALL_CONTENT_UNLOCKED) {
            LevelSequenceList.instance.HackCompleteAllLevels();
        } else if (DemoBuildData.IsDemoBuild) {
            Progression.activePlayerData.Reset();
        }

        if (skipButton != null) {
            skipButton.onComplete.AddListener(OnSkipButton);
            skipButton.interactable = false;
        }

        // CanClickButton is still false here, so this only sets the label and leaves both buttons
        // without listeners.
        ConfigureStartButton();
    }

    void OnDestroy() {
        TouchInputCanvasControl.EnableOnScreenInput();
    }

    void Init() {
        startButton.interactable = true;
        startButton.Select();
        CanClickButton = true;

        // This runs after CanClickButton is set, so the listeners are attached now.
        ConfigureStartButton();
    }

    void OnUpCaretSelectionChange(ISelectableAccessor selectable, SelectionHelper.UISelectionState state) {
        if (selectable.IsSelected() && selectable.selectable.IsInteractable()) {
            canvasManager.ShowPanel(titleMenuPanel);
        }
    }

    void ConfigureStartButton() {
        // setup button
        bool isSignedIn = true;

        // Outside play mode no save is consulted and the editor toggle decides; for example,
        // editorShowNewGame true gives the new game text.
        bool isContinue = Progression.activePlayerData.HasProgress();

        if (!Application.isPlaying) {
            isContinue = !editorShowNewGame;
        }

        LocalisedString usedString = startStringNewGame;

        if (isContinue)
            usedString = startStringContinue;

        HideProfile();

        // Listeners are removed first, so repeated calls never register a handler twice.
        startButton.onClick.RemoveListener(OnClickedStart);
        newGameButton.onClick.RemoveListener(OnClickedNewGameButton);

        // isSignedIn is always true, so CanClickButton alone decides.
        if (isSignedIn && CanClickButton) {
            startButton.onClick.AddListener(OnClickedStart);
            newGameButton.onClick.AddListener(OnClickedNewGameButton);
        }

        if (startButtonText != null) {
            startButtonText.localisedString = usedString;
        }
    }

    void HideProfile() {
        if (profileNameText != null) {
            profileNameText.text = string.Empty;
            profileNameText.enabled = false;
        }

        if (profilePictureImage != null) {
            profilePictureImage.texture = null;
            profilePictureImage.enabled = false;
        }
    }

    void ShowProfile() {
        if (profileNameText != null) {
            profileNameText.enabled = true;
        }
    }

    #region On Clicked

    void OnClickedStart() {
        OpenTitleMenu();
    }

    void StartNewGame() {
        Hide();
        OnStartIntroCinematic.CallSafe();
    }

    void OpenTitleMenu() {
        canvasManager.ShowPanel(titleMenuPanel);
    }

    /// <summary>
    /// Quick continue takes the same path as a new game and loads the overworld after
    /// timeToForceSkipIntro seconds; otherwise it opens the title menu.
    /// </summary>
    void ContinueGame() {
        if (continueButtonDoesQuickContinue) {
            Hide();
            OnStartIntroCinematic.CallSafe();
            CoroutineRunner.DoAfterDelay(timeToForceSkipIntro, () =>
            {
                GameLoadingScreen.LoadIntoOverworld();
            });
        } else {
            OpenTitleMenu();
        }
    }

    void OnClickedNewGameButton() {
        StartNewGame();
    }

    void OnSkipButton(PressAndHoldButton button, float holdDuration) {
        if (gardenLoader != null)
            gardenLoader.GO();
        else
            GameLoadingScreen.LoadIntoFirstGarden();
    }

    #endregion

    // Update is called once per frame
    void Update() {
        // Reselects the start button whenever the shown canvas has lost its selection, so
        // controller navigation keeps a target.
        if (canvas.IsShowing && EventSystem.current.currentSelectedGameObject == null) {
            startButton.Select();
        }

        // Holding either key combo past its duration loads the thank-you scene, but only when the
        // demo data enables it.
        if (DemoBuildData.instance.doThankyouAfterLastGarden) {
            if (levelSelectKeyCombo.UpdateAndCheckIfDone(Time.deltaTime)) {
                GameLoadingScreen.LoadIntoSceneViaWhite(DemoBuildData.instance.thankyouScene);
            }

            if (levelSelectKeyCombo2.UpdateAndCheckIfDone(Time.deltaTime)) {
                GameLoadingScreen.LoadIntoSceneViaWhite(DemoBuildData.instance.thankyouScene);
            }
        }
    }

    public void OnCancel(BaseEventData eventData) {
        if (canvas.IsShowing) {
            // Cancel is consumed and replayed as a submit on the start button, so backing out of
            // the shown menu acts like pressing start.
            eventData.Use();
            ExecuteEvents.Execute(startButton.gameObject, eventData, ExecuteEvents.submitHandler);
        }
    }
}

/// <summary>
/// Counts how long every key of keyCombo is held together; releasing any key resets the count.
/// </summary>
[Serializable]
public class HoldKeyComboTimer {
    float timer;

    public KeyCode[] keyCombo = new KeyCode[] {
        KeyCode.Joystick1Button4,
        KeyCode.Joystick1Button5,
        KeyCode.Joystick1Button6,
        KeyCode.Joystick1Button7,
        KeyCode.Joystick1Button8,
        KeyCode.Joystick1Button9
    };
    public float duration = 5.0f;

    public bool IsDepressed() {
        foreach (var key in keyCombo) {
            if (!Input.GetKey(key)) {
                return false;
            }
        }

        // An empty combo never counts as held.
        return keyCombo.Length > 0;
    }

    public bool UpdateAndCheckIfDone(float deltaTime) {
        if (IsDepressed()) {
            timer += deltaTime;
            // The test is strictly greater. With duration 5 and frames of 0.5 seconds, the
            // eleventh held frame reaches 5.5 and returns true, and it keeps returning true every
            // later frame until a key is released.
            return timer > duration;
        }

        timer = 0.0f;

        return false;
    }
}
