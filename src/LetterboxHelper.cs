using System.Collections;
using UnityEngine;

/// <summary>
/// Helper for the letterboxing used to limit visible play area, normally during in-game cutscenes but also used in other areas
/// NOTE: it expects there to be a canvas without pixel perfect or anything fancy like that.
/// </summary>
public class LetterboxHelper : SingletonMonoBehaviour<LetterboxHelper>
{
    /// <summary>
    /// Fraction of the screen height each bar covers when fully shown.
    /// </summary>
    public const float LETTERBOX_HEIGHT_PERCENTAGE = 0.04f;

    public RectTransform topBar;			// Top bar gets hidden when the game is Off
    public RectTransform bottomBar;			// Bottom bar gets hidden when the game is Off
    public Canvas letterboxCanvas;			// Full canvas reference
    private Coroutine lerpRoutine;			// Keep track of the coroutine, so we can cancel if needed

    public CanvasGroup DEMO_fullscreenFadeOut;
    public AnimationCurve fadeCurve = new AnimationCurve(
        new Keyframe(0.0f, 0.0f),
        new Keyframe(0.3333f, 1.0f),
        new Keyframe(0.6670f, 1.0f),
        new Keyframe(1.0f, 0.0f));
    public float fadeTotalDuration = 2.0f;
    public float fadeInDuration = 1.0f; // This is a magic number based off some rough timings - should be relative to the fadeTotalDuration

    /// <summary>
    /// Block reasons in this mask never cause letterboxing on their own.
    /// </summary>
    public const InputManager.BlockReason DONT_LETTERBOX = (InputManager.BlockReason)65552;

    /// <summary>
    /// Global state description
    /// NOTE: the values here have no real meaning and are now just used for the state machine (numbers are not serialized into prefabs)
    /// </summary>
    public enum LetterboxState : int
    {
        Off = 0,
        In = 1,
        On = 2,
        Out = 3
    }
    /// <summary>
    /// Off and On are at rest; In and Out mean a coroutine is animating the bars.
    /// </summary>
    private LetterboxState state = LetterboxState.Off;

    // Lerp support
    private float letterboxTime = 0f; // Current time on the lerp

    // Cache last know state
    [System.NonSerialized]
    private InputManager.BlockReason _blockReason = 0;
    [System.NonSerialized]
    private GameStateManager.State _gameState;
    [System.NonSerialized]
    private Act _act;
    [System.NonSerialized]
    private float _letterboxPercent = 0f;

    void InternalUpdatePercent(float value)
    {
        // At 1 each bar spans the outer 4% of the screen, for example top anchorMin.y 0.96 and
        // bottom anchorMax.y 0.04.
        _letterboxPercent = Mathf.Clamp01(value);
        float heightPercent = _letterboxPercent * LetterboxHelper.LETTERBOX_HEIGHT_PERCENTAGE;
        topBar.anchorMin = new Vector2(0f, 1f - heightPercent);
        bottomBar.anchorMax = new Vector2(1f, heightPercent);
    }

    protected override void Awake()
    {
        // Only cached values from these events drive the state, so the bars stay off until one of
        // them fires.
        ActManager.OnActChanged += HandleOnActChanged;
        GameStateManager.OnStateChanged += HandleOnGameStateChanged;
        InputManager.OnBlockingChanged += HandleOnBlockingChanged;
        GameCamera.OnGameCameraAdded += HandleOnGameCameraAdded;
        GameLoadingScreen.OnGameLoadingScreenShown += HandleOnGameLoadingScreenShown;
        // NOTE: at startup we want to check if the act is valid, so start is deliberately omitted

        base.Awake();
    }

    protected override void OnDestroy()
    {
        ActManager.OnActChanged -= HandleOnActChanged;
        GameStateManager.OnStateChanged -= HandleOnGameStateChanged;
        InputManager.OnBlockingChanged -= HandleOnBlockingChanged;
        GameCamera.OnGameCameraAdded -= HandleOnGameCameraAdded;
        GameLoadingScreen.OnGameLoadingScreenShown -= HandleOnGameLoadingScreenShown;

        base.OnDestroy();
    }

    void HandleOnGameStateChanged(GameStateManager.State gameState)
    {
        _gameState = gameState;
        SwitchToNewStateIfNeeded();
    }

    // Update Letterboxing based off what level activated
    void HandleOnActChanged(Act act)
    {
        _act = act;
        SwitchToNewStateIfNeeded();
    }

    void HandleOnBlockingChanged(InputManager.BlockReason blockReason)
    {
        _blockReason = blockReason;
        SwitchToNewStateIfNeeded();
    }

    void HandleOnGameCameraAdded(GameCamera gameCamera)
    {
        UICamera uiCam = gameCamera.GetComponentInChildren<UICamera>();
        // An overlay canvas takes no camera, so only camera-based canvases are pointed at the UI
        // camera.
        if (uiCam != null && letterboxCanvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            letterboxCanvas.worldCamera = uiCam.Camera;
        }
    }

    void HandleOnGameLoadingScreenShown(GameLoadingScreen loadingScreen)
    {
        if (loadingScreen.loadingCamera != null)
        {
            letterboxCanvas.worldCamera = loadingScreen.loadingCamera;
        }
    }

    void SwitchToNewStateIfNeeded()
    {
        bool shouldBeIn = false;

        // Any block reason outside the mask forces the bars in, ahead of any game-state check.
        if ((_blockReason & ~DONT_LETTERBOX) != 0)
        {
            shouldBeIn = true;
        }
        else if (_gameState == GameStateManager.State.Loading ||
            _gameState == GameStateManager.State.Constellation ||
            _gameState == GameStateManager.State.Cine_Intro ||
            _gameState == GameStateManager.State.Cine_Outro ||
            _gameState == GameStateManager.State.Initial_Load)
        {
            shouldBeIn = true;
        }
        else if (_gameState == GameStateManager.State.Garden)
        {
            // Gardens letterbox only in the level intro, the act a garden starts in.
            if (_act == Act.LevelIntro)
            {
                shouldBeIn = true;
            }
        }

        // Do the letterbox showing the blocking
        if (shouldBeIn)
        {
            // In and On are left alone, so repeated requests don't restart a running animation.
            if (state == LetterboxState.Off)
            {
                TurnOn();
                state = LetterboxState.In;
            }
            else if (state == LetterboxState.Out)
            {
                // end the other animation
                EndLerp();
                // letterboxTime is not reset, so the bars continue from their current height
                // instead of jumping.
                TurnOn();
                state = LetterboxState.In;
            }
        }
        else
        {
            // Do the letterbox hiding
            if (state == LetterboxState.On)
            {
                TurnOff();
                state = LetterboxState.Out;
            }
            else if (state == LetterboxState.In)
            {
                EndLerp();
                TurnOff();
                state = LetterboxState.Out;
            }
        }
    }

    /// <summary>
    /// End the current lerp
    /// NOTE: this does not change the current state and assumes that's it's handled elsewere
    /// </summary>
    void EndLerp()
    {
        // lerpRoutine is not cleared here; the next TurnOn or TurnOff call overwrites it.
        if (lerpRoutine != null)
        {
            StopCoroutine(lerpRoutine);
        }
    }

    /// <summary>
    /// Begin a Lerp to turn the helper on
    /// </summary>
    public void TurnOn()
    {
        lerpRoutine = StartCoroutine(TurnOn_Coroutine());
    }

    /// <summary>
    /// Begin a Lerp to turn the helper off
    /// </summary>
    public void TurnOff()
    {
        lerpRoutine = StartCoroutine(TurnOff_Coroutine());
    }

    /// <summary>
    /// Lerps the bars to the desired values
    /// NOTE: Finishes in 'On' state
    /// </summary>
    /// <returns>The on coroutine.</returns>
    IEnumerator TurnOn_Coroutine()
    {
        // A zero or negative duration skips the animation and snaps straight to fully on.
        if (letterboxDuration > 0f)
        {
            do
            {
                // letterboxTime is not clamped, so it can pass letterboxDuration; the ratio is
                // clamped instead.
                letterboxTime += Time.deltaTime * 1;
                float ratio = Mathf.Clamp01(letterboxTime / letterboxDuration);
                InternalUpdatePercent(ratio);
                yield return null;
            } while (letterboxTime < letterboxDuration);
        }

        // The final frame is forced to exactly 1 whatever the frame timing.
        InternalUpdatePercent(1f);
        state = LetterboxState.On;
        lerpRoutine = null;
    }

    /// <summary>
    /// Lerps the bars off
    /// NOTE: Finishes in the 'Off' state
    /// </summary>
    /// <returns>The off coroutine.</returns>
    IEnumerator TurnOff_Coroutine()
    {
        if (letterboxDuration > 0f)
        {
            do
            {
                // The reverse lerp counts down from wherever the previous lerp left letterboxTime.
                letterboxTime -= Time.deltaTime;
                float ratio = Mathf.Clamp01(letterboxTime / letterboxDuration);
                InternalUpdatePercent(ratio);
                yield return null;
            } while (letterboxTime > 0f);
        }

        InternalUpdatePercent(0f);
        state = LetterboxState.Off;
        lerpRoutine = null;
    }

    public float letterboxDuration = .333f;

    public float DoDemoFadeToBlack()
    {
        if (DEMO_fullscreenFadeOut != null)
        {
            StartCoroutine(DemoFadeToBlackRoutine());
            // Returns the caller's wait time, not the full duration; this is the point when the
            // default curve reaches full black.
            return fadeInDuration;
        }
        // Without a fade canvas nothing runs, and the caller is told to wait 0.
        return 0;

    }

    IEnumerator DemoFadeToBlackRoutine()
    {
        DEMO_fullscreenFadeOut.gameObject.SetActive(true);
        DEMO_fullscreenFadeOut.alpha = 0;

        // With the default curve, 2s total: fades in over 0–0.67s, holds black until about 1.33s,
        // then fades out.
        for (float time = 0f; time < fadeTotalDuration; time += Time.deltaTime)
        {
            float alpha = fadeCurve.Evaluate(time / fadeTotalDuration);
            DEMO_fullscreenFadeOut.alpha = alpha;

            yield return null;
        }
        // Reset after the loop because the last evaluated frame may fall short of the curve's end.
        DEMO_fullscreenFadeOut.alpha = 0;
        DEMO_fullscreenFadeOut.gameObject.SetActive(false);
    }
}
