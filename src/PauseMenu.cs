using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pauses a garden or the overworld map when the menu button reaches the InputManager, and resumes
/// on the next menu press. While paused the game's input is blocked (BlockReason.MENU) and the
/// pause panel shows with its first row selected; resuming hides every panel under this object's
/// ShowHideCanvasManager. Listeners hear OnGamePaused and OnGameUnpaused.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public static event Action OnGamePaused;
    public static event Action OnGameUnpaused;

    public CanvasGroupShowHideAnimator pausePanel;

    bool isPaused;
    // The menu press that pauses or resumes is seen both here and by the input manager in the same
    // frame, so the state changes at most once a frame.
    int lastChangeFrame = -1;

    void Awake()
    {
        InputManager.OnGlobalActionButton += HandleOnGlobalActionButton;
    }

    void OnDestroy()
    {
        InputManager.OnGlobalActionButton -= HandleOnGlobalActionButton;
    }

    bool HandleOnGlobalActionButton(InputManager.Interaction interaction)
    {
        if (interaction == InputManager.Interaction.MENU && !isPaused && Time.frameCount != lastChangeFrame && CanPause())
        {
            Pause();
            return true;
        }
        return false;
    }

    static bool CanPause()
    {
        return GameStateManager.IsInGarden() || GameStateManager.IsInSnapshot() || GameStateManager.IsInOverworld();
    }

    void Update()
    {
        // The input manager is blocked while paused, so the press that resumes is read here.
        if (isPaused && Time.frameCount != lastChangeFrame && RewiredInput.HasInstance() && RewiredInput.instance.GetUIOptionsDown())
        {
            Unpause();
        }
    }

    void Pause()
    {
        isPaused = true;
        lastChangeFrame = Time.frameCount;
        if (InputManager.HasInstance())
        {
            InputManager.instance.BlockInput(InputManager.BlockReason.MENU);
        }
        if (pausePanel != null)
        {
            pausePanel.Show("Pause");
            Selectable firstRow = pausePanel.GetComponentInChildren<Selectable>();
            if (firstRow != null)
            {
                firstRow.Select();
            }
        }
        OnGamePaused.CallSafe();
    }

    void Unpause()
    {
        isPaused = false;
        lastChangeFrame = Time.frameCount;
        if (InputManager.HasInstance())
        {
            InputManager.instance.UnblockInput(InputManager.BlockReason.MENU);
        }
        // The pause panel and any options panel opened from it.
        GetComponent<ShowHideCanvasManager>().HideAll();
        OnGameUnpaused.CallSafe();
    }
}
