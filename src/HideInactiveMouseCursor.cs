/*
 * Shows the mouse cursor only while the mouse is the last active controller and has moved
 * recently, and hides it after hideAfterInactivitySeconds without movement. The CursorVisible
 * setter acts only on a change, updating Cursor.visible and whether the UI input module accepts
 * mouse input. The component subscribes to controller changes and scene loads in Awake and
 * unsubscribes in OnDestroy.
 */
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;

public class HideInactiveMouseCursor : MonoBehaviour
{
	public RewiredStandaloneInputModule inputModule;

	public float hideAfterInactivitySeconds = 5f;

	public float moveSensitivity = 0.1f;

	private bool _cursorVisible = true;

	/// <summary>
	/// Magnitude of the latest mouse delta, written every frame while the mouse is active.
	/// </summary>
	public float DELTA;

	private Vector2 lastMousePos;

	private float inactiveTimer;

	private bool _controllerIsMouse;

	private bool CursorVisible
	{
		get
		{
			return _cursorVisible;
		}
		set
		{
			if (_cursorVisible != value)
			{
				_cursorVisible = value;
				Cursor.visible = value;
				if (inputModule != null)
				{
					inputModule.allowMouseInput = value;
				}
			}
		}
	}

	public void Awake()
	{
		ReInput.controllers.AddLastActiveControllerChangedDelegate(HandleActiveControllerChanged);
		GameLoadingScreen.OnLoadSceneFinished += HandleOnLoadSceneFinished;
		PreventPlayMakerFromControllingMouse();
	}

	public void OnDestroy()
	{
		// Rewired may already be shut down during teardown, so removal is guarded.
		if (ReInput.isReady && ReInput.controllers != null)
		{
			ReInput.controllers.RemoveLastActiveControllerChangedDelegate(HandleActiveControllerChanged);
		}
		GameLoadingScreen.OnLoadSceneFinished -= HandleOnLoadSceneFinished;
	}

	private void HandleActiveControllerChanged(Controller controller)
	{
		_controllerIsMouse = controller.type == ControllerType.Mouse;
		CursorVisible = _controllerIsMouse;
	}

	private void HandleOnLoadSceneFinished(SceneReference[] sceneReferences)
	{
		// A newly loaded scene may bring its own PlayMakerGUI, so cursor control is turned off
		// again.
		PreventPlayMakerFromControllingMouse();
	}

	private void PreventPlayMakerFromControllingMouse()
	{
		PlayMakerGUI playMakerGUI = UnityEngine.Object.FindObjectOfType<PlayMakerGUI>();
		if (playMakerGUI != null)
		{
			playMakerGUI.controlMouseCursor = false;
		}
	}

	private void Update()
	{
		if (_controllerIsMouse)
		{
			Vector2 mouseDelta = Input.mousePosition.XY() - lastMousePos;
			DELTA = mouseDelta.magnitude;
			// lastMousePos moves only when the threshold is passed, so slow drift builds up
			// against the old position until it counts as movement.
			if (mouseDelta.magnitude > moveSensitivity)
			{
				lastMousePos = Input.mousePosition.XY();
				inactiveTimer = 0f;
				CursorVisible = true;
			}
			else
			{
				inactiveTimer += Time.deltaTime;
				CursorVisible = inactiveTimer < hideAfterInactivitySeconds;
			}
		}
		else
		{
			CursorVisible = false;
		}
	}
}
