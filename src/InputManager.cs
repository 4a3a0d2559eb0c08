/*
 * Turns the player's Rewired input into global interaction events and a smoothed signed speed for
 * moving through time. Each PlayMode_Update, and only while no block reason is set and the manager
 * is focused, it dispatches submit, cancel, menu and interact presses, updates the movement speed
 * and runs the inaction timer. A press is offered to OnGlobalActionButton subscribers in order
 * until one returns true, which raises Handled; otherwise it raises NotHandled. Blocking is a bit
 * mask, so several systems can block independently and input resumes only once every reason is
 * cleared. Static helpers turn StageTimeBlockers overrun ratios into signed forces for subclasses.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public abstract class InputManager : SingletonMonoBehaviour<InputManager>, IPlayModeBehaviour
{
	public enum Interaction
	{
		SUBMIT = 0,
		CANCEL = 1,
		MENU = 2,
		INTERACT = 3
	}

	/// <summary>
	/// Each reason is a single bit, so several can be held in one value at once; NONE (zero) means
	/// nothing blocks.
	/// </summary>
	public enum BlockReason
	{
		NONE        = 0,
		KEYPAD      = 1 << 0,
		CINEMATIC   = 1 << 1,
		INTERACTION = 1 << 2,
		FOCUS       = 1 << 3,
		ALT_TIME    = 1 << 4,
		PLAYMAKER   = 1 << 5,
		MENU		= 1 << 16
	}

	public static event OnPressedInteractionButton OnGlobalActionButton;
	public static event Action<Interaction> OnGlobalActionButtonHandled;
	public static event Action<Interaction> OnGlobalActionButtonReleased;
	public static event Action<Interaction> OnGlobalActionButtonNotHandled;
	public static event Action              OnInputBegin;
	public static event Action              OnInputFinish;
	public static event Action<BlockReason> OnBlockingChanged;
	
	/// <summary>
	/// The default line runs from (-1,-1) to (1,1), so any axis value inside [-1,1] comes back
	/// unchanged.
	/// </summary>
	public static AnimationCurve axisSentivityCurve = AnimationCurve.Linear(-1f, -1.0f, 1f, 1f);

	public float currentInputSpeed { get; protected set; }
	protected bool wasInputting;
	private float inputSmoothingVelocity;

	/// <summary>
	/// Only one inaction callback exists at a time, shared by every instance.
	/// </summary>
	private static Action inactionCallback;
	private static float inactionDuration;
	private static float inactionTimer;

	/// <summary>
	/// Replaces any pending callback and restarts the count. Because firing resets the timer but
	/// keeps the callback, it fires again after each further idle stretch of the same length.
	/// </summary>
	public static void CallFunctionAfterTimeWithNoInput(Action func, float seconds)
	{
		inactionCallback = func;
		inactionDuration = seconds;
		inactionTimer = 0f;
	}

	/// <summary>
	/// Only drops the callback; the timer keeps its value until the next registration resets it.
	/// </summary>
	public static void ClearInactionTimer()
	{
		inactionCallback = null;
	}

	[NonSerialized] // Uninitialized values get serialised sometimes somehow.
	private bool _isFocused = false;
	public bool isFocused
	{
		get
		{
			return _isFocused;
		}
		set
		{
			// Runs only on an unfocused-to-focused change.
			if (!_isFocused && value)
			{
				wasInputting = false; // Dont want to count old key presses as new downs.
			}

			_isFocused = value;

			// With the speed zeroed, GetCurrentInputStrength reports 0 while unfocused.
			if (!_isFocused)
			{
				currentInputSpeed = 0f;
			}
		}
	}

	public static bool IsInputBlocked()
	{
		return
			instance != null &&
			instance.IsBlocked();
	}

	/// <summary>
	/// Bit mask of the active BlockReason flags.
	/// </summary>
	private BlockReason blocked = BlockReason.NONE;

	/// <summary>
	/// Clears every reason at once, whoever set it; OnDestroy calls it so listeners last see NONE.
	/// </summary>
	public void ResetInputBlock()
	{
		blocked = BlockReason.NONE;

		OnBlockingChanged.CallSafe(blocked);
	}

	protected override void OnDestroy()
	{
		ResetInputBlock();
		base.OnDestroy();
	}

	public bool IsBlocked()
	{
		return blocked != BlockReason.NONE;
	}

	public void BlockInput(BlockReason reason)
	{
		// Speed and inaction timer are reset only by the first block; blocks layered on top change
		// nothing else.
		if (blocked == BlockReason.NONE)
		{
			currentInputSpeed = 0f;
			inactionTimer = 0f;
		}

		// Not reference counted: blocking twice with one reason needs just one UnblockInput to
		// clear it.
		blocked |= (reason);

		OnBlockingChanged.CallSafe(blocked);
	}

	public void UnblockInput(BlockReason reason)
	{
		// Clearing a bit that isn't set is harmless; input stays blocked until the mask is back to
		// NONE.
		blocked &= ~(reason);

		OnBlockingChanged.CallSafe(blocked);
	}

	public virtual void PlayMode_Initialise()
	{
	}

	public void PlayMode_Link()
	{
	}

	private bool HadAnyInputThisFrame()
	{
		return RewiredInput.instance.HasAnyInput();
	}

	public void HandleStandardSubmitCancelMenuInput()
	{
		if (RewiredInput.instance.GetUISubmitDown())
		{
			SendGlobalActionEvent(Interaction.SUBMIT);
		}

		if (RewiredInput.instance.GetUICancelDown())
		{
			SendGlobalActionEvent(Interaction.CANCEL);
		}

		if (RewiredInput.instance.GetUIOptionsDown())
		{
			SendGlobalActionEvent(Interaction.MENU);
		}
	}

	public virtual void PlayMode_Update()
	{
		// The condition is checked again before each stage, so a submit, cancel or menu handler
		// that blocks input or drops focus also stops interact and movement in that frame.
		if (!IsBlocked() && isFocused)
		{
			HandleStandardSubmitCancelMenuInput();
		}

		if (!IsBlocked() && isFocused)
		{
			ProcessInteract();
		}

		if (!IsBlocked() && isFocused)
		{
			ProcessMovementInput();

			if (HadAnyInputThisFrame())
			{
				inactionTimer = 0f;
			}
			else
			{
				if (inactionCallback != null)
				{
					// Counts only idle frames with a callback set. With seconds = 5 at 60 fps, it
					// fires on the first frame where the total exceeds 5, about frame 301, then
					// starts again from zero.
					inactionTimer += Time.deltaTime;

					if (inactionTimer > inactionDuration)
					{
						inactionCallback.CallSafe();
						inactionTimer = 0f;
					}
				}
			}
		}
	}

	public delegate bool OnPressedInteractionButton(Interaction interaction);
	/// <summary>
	/// Goes through the invocation list in subscription order and stops at the first callback that
	/// returns true. NotHandled fires when none does or there are no subscribers.
	/// </summary>
	private static void SendGlobalActionEvent(Interaction action)
	{
		if (OnGlobalActionButton != null)
		{
			var callbacks = OnGlobalActionButton.GetInvocationList();

			foreach (var callback in callbacks)
			{
				var typed = callback as OnPressedInteractionButton;

				if (typed(action))
				{
					OnGlobalActionButtonHandled.CallSafe(action);
					return;
				}
			}
		}

		OnGlobalActionButtonNotHandled.CallSafe(action);
	}

	private static bool _enableSpeedHacks = false;
	public static bool EnableSpeedHacks
	{
		get
		{ 
			return _enableSpeedHacks;
		}
		set
		{
			_enableSpeedHacks = value;
		}
	}

	/// <summary>
	/// Returns HACK_TIME_SPEED only while the shift-speed button is held in the editor, in a debug
	/// build or with EnableSpeedHacks set; otherwise it returns 1.
	/// </summary>
	public static float EditorHackTimeSpeed
	{
		get
		{
			if (Application.isEditor || Debug.isDebugBuild || EnableSpeedHacks)
			{
				if (RewiredInput.instance.GetGardenShiftSpeed())
					return GlobalGameSettings.instance.HACK_TIME_SPEED;
			}

			return 1f;
		}
	}

	/// <summary>
	/// The move axis, which includes RewiredInput.magicInput, is shaped by the curve and scaled by
	/// the hack speed. GetInputSpeedForDirection then turns it into the raw speed used for
	/// movement.
	/// </summary>
	public float GetMultipliedHorizontalInput()
	{
		float sensitivity = axisSentivityCurve.Evaluate(RewiredInput.instance.GetMoveTimeInput());
		float mult = sensitivity * EditorHackTimeSpeed;

		return GlobalGameSettings.instance.GetInputSpeedForDirection(mult);
	}

	public float GetCurrentInputStrength()
	{
		return GetNormalisedInput(currentInputSpeed);
	}

	/// <summary>
	/// Negative speeds are divided by backInputSpeed and the rest by forwardInputSpeed. For
	/// example, with forwardInputSpeed 4, a speed of 2 gives 0.5 and 6 is capped to 1.
	/// </summary>
	public float GetNormalisedInput(float speed)
	{
		if (speed < 0f)
		{
			// Normalise to [-1.0, 0.0].
			return Mathf.Max(-1f, speed / GlobalGameSettings.instance.backInputSpeed);
		}
		else
		{
			// Normalise to [0.0, 1.0].
			return Mathf.Min(1f, speed / GlobalGameSettings.instance.forwardInputSpeed);
		}
	}
	
	/// <summary>
	/// A press goes through the handled/not-handled dispatch, but a release goes straight to
	/// OnGlobalActionButtonReleased.
	/// </summary>
	private void ProcessInteract()
	{
		// Interact Down
		if (RewiredInput.instance.GetGardenInteractDown())
		{
			SendGlobalActionEvent(Interaction.INTERACT);
		}

		// Interact Up
		if (RewiredInput.instance.GetGardenInteractUp())
		{
			OnGlobalActionButtonReleased.CallSafe(Interaction.INTERACT);
		}
	}
	
	private void ProcessMovementInput()
	{
		var rawInputSpeed = GetMultipliedHorizontalInput();
		// Begin and Finish fire only on the edges, comparing with wasInputting from the previous
		// frame.
		var inputPressed = !Mathf.Approximately(rawInputSpeed, 0f);

		if (inputPressed && !wasInputting)
		{
			OnInputBegin.CallSafe();
		}
		else if (!inputPressed && wasInputting)
		{
			OnInputFinish.CallSafe();
		}

		wasInputting = inputPressed;

		// Smoothing will blend the input smoothly without 'jolting'.
		currentInputSpeed = GetSmoothedInput(currentInputSpeed, rawInputSpeed); // 'Intelligently smooth out jerky input'.

		// Snapping to zero and clearing the SmoothDamp velocity ends the smoothing tail, so the
		// next press starts from rest.
		if (Mathf.Abs(currentInputSpeed) < 0.001f)
		{
			// Cut off data.
			currentInputSpeed = 0f;
			inputSmoothingVelocity = 0f;
		}
	}

	/// <summary>
	/// The parameter hides the property of the same name; the caller assigns the result.
	/// </summary>
	private float GetSmoothedInput(float currentInputSpeed, float rawInputSpeed)
	{
		var gameSettings = GlobalGameSettings.instance;

		GlobalGameSettings.SmoothingType type = gameSettings.smoothingType;

		// A near-zero smoothing time falls back to raw input, which keeps SmoothDamp and the
		// 1/timeSmoothing below away from a zero time.
		if (gameSettings.timeSmoothing < 0.0001f)
		{
			type = GlobalGameSettings.SmoothingType.NONE;
		}

		switch (type)
		{
			case GlobalGameSettings.SmoothingType.DampenedLerp:
			{
				return Mathf.SmoothDamp(currentInputSpeed, rawInputSpeed, ref inputSmoothingVelocity, gameSettings.timeSmoothing);
			}
			case GlobalGameSettings.SmoothingType.Lerp:
			{
				// Lerp T is meant to be treated as a 1 second normalised value.
				var lerpT = 1f / gameSettings.timeSmoothing;

				return Mathf.Lerp(currentInputSpeed, rawInputSpeed, Time.deltaTime * lerpT);
			}
			default:
			{
				return rawInputSpeed;
			}
		}
	}

	/// <summary>
	/// A positive forward ratio wins; otherwise the backward ratio comes back negated, so the sign
	/// gives the direction. Returns 0 when there is no instance or it is unfocused.
	/// </summary>
	private static float GetOverBlockRatio(float currentStageTime, TimeType timeType)
	{
		if (instance != null && instance.isFocused)
		{
			var over = StageTimeBlockers.instance.GetForwardsBlockRatio(timeType, currentStageTime);

			if (over > 0f)
			{
				return over;
			}

			return -1f * StageTimeBlockers.instance.GetBackwardsBlockRatio(timeType, currentStageTime);
		}
		else
		{
			return 0f;
		}
	}

	/// <summary>
	/// Takes the timeFadeout curve at the ratio's magnitude, negates it and reapplies the ratio's
	/// sign. Since Mathf.Sign(0) is 1, a ratio of 0 yields -timeFadeout(0).
	/// </summary>
	protected static float GetElasticForce(TimeType timeType, float currentStageTime)
	{
		var ratioed = GetOverBlockRatio(currentStageTime, timeType);
		var force = -GlobalGameSettings.instance.timeFadeout.Evaluate(Mathf.Abs(ratioed));

		return force * Mathf.Sign(ratioed);
	}

	/// <summary>
	/// Same shaping as GetElasticForce, but with the timePushBack curve.
	/// </summary>
	protected static float GetElasticPushBackForce(TimeType timeType, float currentStageTime)
	{
		var ratioed = GetOverBlockRatio(currentStageTime, timeType);
		var force = -GlobalGameSettings.instance.timePushBack.Evaluate(Mathf.Abs(ratioed));

		return force * Mathf.Sign(ratioed);
	}
}
