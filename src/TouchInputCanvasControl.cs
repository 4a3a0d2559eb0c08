/*
 * Shows or hides the on-screen touch input through static methods that toggle the singleton's
 * GameObject. While active, it keeps its CanvasGroup interactive only when input is not blocked,
 * no loading is in progress, and the current game state is in validStates. That check runs in
 * Start and OnEnable, and again on input blocking changes, game state changes and loading
 * finishing.
 */
using UnityEngine;

public class TouchInputCanvasControl : SingletonMonoBehaviour<TouchInputCanvasControl>
{
	public CanvasGroup canvasGroup;

	public GameStateManager.State[] validStates = new GameStateManager.State[3]
	{
		GameStateManager.State.Garden,
		GameStateManager.State.Map,
		GameStateManager.State.Snapshot
	};

	public static void EnableOnScreenInput()
	{
		if (SingletonMonoBehaviour<TouchInputCanvasControl>.HasInstance())
		{
			// If no instance exists, the call does nothing.
			SingletonMonoBehaviour<TouchInputCanvasControl>.instance.gameObject.SetActive(value: true);
		}
	}

	public static void DisableOnScreenInput()
	{
		if (SingletonMonoBehaviour<TouchInputCanvasControl>.HasInstance())
		{
			SingletonMonoBehaviour<TouchInputCanvasControl>.instance.gameObject.SetActive(value: false);
		}
	}

	private void SetInteractive(bool interactive)
	{
		if (canvasGroup != null)
		{
			canvasGroup.interactable = interactive;
			// Turning off blocksRaycasts as well lets touches reach whatever lies beneath the
			// canvas.
			canvasGroup.blocksRaycasts = interactive;
		}
	}

	private bool ShouldBeInteractive()
	{
		if (!InputManager.IsInputBlocked() && !GameLoadingScreen.IsLoading())
		{
			return ListUtils.Contains(validStates, GameStateManager.state);
		}
		return false;
	}

	private void Start()
	{
		SetInteractive(ShouldBeInteractive());
	}

	private void OnEnable()
	{
		// The handlers are attached only while the object is enabled, so changes made while it was
		// disabled are caught by the re-evaluation below.
		InputManager.OnBlockingChanged += InputManager_OnBlockingChanged;
		GameStateManager.OnStateChanged += GameStateManager_OnStateChanged;
		GameLoadingScreen.OnLoadingCompletelyFinished += GameLoadingScreen_OnLoadingCompletelyFinished;
		SetInteractive(ShouldBeInteractive());
	}

	private void OnDisable()
	{
		InputManager.OnBlockingChanged -= InputManager_OnBlockingChanged;
		GameStateManager.OnStateChanged -= GameStateManager_OnStateChanged;
		GameLoadingScreen.OnLoadingCompletelyFinished -= GameLoadingScreen_OnLoadingCompletelyFinished;
	}

	private void InputManager_OnBlockingChanged(InputManager.BlockReason reason)
	{
		SetInteractive(ShouldBeInteractive());
	}

	private void GameStateManager_OnStateChanged(GameStateManager.State gameState)
	{
		SetInteractive(ShouldBeInteractive());
	}

	private void GameLoadingScreen_OnLoadingCompletelyFinished()
	{
		SetInteractive(ShouldBeInteractive());
	}
}
