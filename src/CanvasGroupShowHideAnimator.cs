using System;
using UnityEngine;

/// <summary>
/// A menu panel that fades its CanvasGroup in and out over time. The object stays active while
/// hidden: a hidden panel is transparent and takes no input. Fades run on unscaled time, so panels
/// work while the game is paused.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupShowHideAnimator : MonoBehaviour
{
    const float FadeDuration = 0.25f;

    /// <summary>
    /// Raised at the start of every Show, before the fade, so rows can refresh their values.
    /// </summary>
    public event Action OnWillShow;

    CanvasGroup _canvasGroup;
    bool _isShowing;
    bool stateRequested;
    bool fading;
    Action onFadeFinished;

    public bool IsShowing
    {
        get { return _isShowing; }
    }

    CanvasGroup canvasGroup
    {
        get
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }
            return _canvasGroup;
        }
    }

    void Awake()
    {
        // A panel nobody has shown or hidden yet starts as the scene left it.
        if (!stateRequested)
        {
            _isShowing = canvasGroup.alpha > 0f;
        }
    }

    /// <summary>
    /// Fades the panel in; onFinished runs once it is fully shown. The context only names who asked.
    /// </summary>
    public void Show(string context = null, Action onFinished = null)
    {
        OnWillShow.CallSafe();
        SetShowing(true, onFinished);
    }

    /// <summary>
    /// Fades the panel out; onFinished runs once it is fully hidden.
    /// </summary>
    public void Hide(Action onFinished = null)
    {
        SetShowing(false, onFinished);
    }

    /// <summary>
    /// Hides at once, dropping any fade in progress and its callback.
    /// </summary>
    public void SnapHide()
    {
        SetShowing(false, null);
        canvasGroup.alpha = 0f;
        fading = false;
    }

    void SetShowing(bool show, Action onFinished)
    {
        stateRequested = true;
        _isShowing = show;
        canvasGroup.interactable = show;
        canvasGroup.blocksRaycasts = show;
        onFadeFinished = onFinished;
        fading = true;
    }

    void Update()
    {
        if (!fading)
        {
            return;
        }
        float target = _isShowing ? 1f : 0f;
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, target, Time.unscaledDeltaTime / FadeDuration);

        if (canvasGroup.alpha == target)
        {
            fading = false;
            Action finished = onFadeFinished;
            onFadeFinished = null;
            finished.CallSafe();
        }
    }
}
