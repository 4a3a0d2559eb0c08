/*
 * Wraps one Rewired player, taken as player 0 in Awake, behind named button and axis reads by
 * action id. Every read returns 0 or false when there is no primary player. Each Update rebinds
 * system joysticks to that player. It raises GotController for every joystick it adds and
 * LostAllJoysticks when the count falls from positive to zero; with no player it strips joysticks
 * from all players. The static magicInput is added to the move-time axis, letting other components
 * inject movement, and HasAnyInput drives InputManager's inaction timer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Rewired;

public class RewiredInput : SingletonMonoBehaviour<RewiredInput> 
{
    public static event Action OnPrimaryPlayerLostAllJoysticks;
    public static event Action OnPrimaryPlayerGotController;
	/// <summary>
	/// Additive offset on the move-time axis, written each frame by ScrollbarGardenInput.
	/// </summary>
	public static float magicInput;
    //=== LIFECYCLE ----------------------------------

    Rewired.Player primaryPlayer;
    /// <summary>
    /// Joystick count at the end of the previous rebind, used to spot the drop to zero.
    /// </summary>
    int lastPrimaryJoystickCount;

    protected override void Awake()
    {
		base.Awake();
		SetPrimaryPlayer (0);
    }
    
    /// <summary>
    /// Afterwards every getter returns its neutral value and Update removes joysticks from all
    /// players.
    /// </summary>
    public void ClearPrimaryPlayer()
    {
        if (primaryPlayer != null)
        {
            primaryPlayer.controllers.ClearAllControllers();
            primaryPlayer.isPlaying = false;
        }

        primaryPlayer = null;
    }

    /// <summary>
    /// Starts holding player data for given index specified in Rewired Config. 
    /// Assigns all available joysticks to that player on every update.
    /// </summary>
    public void SetPrimaryPlayer(int playerId)
    {
        primaryPlayer = ReInput.players.GetPlayer(playerId);
        primaryPlayer.isPlaying = true;
    }
		
	public float GetCameraPitchInput()
    {
        if (primaryPlayer == null) return 0f;

        return primaryPlayer.GetAxis(9);
    }

    public float GetCameraPanInput()
    {
        if (primaryPlayer == null) return 0f;

        return primaryPlayer.GetAxis(10);
    }

    public float GetMoveTimeInput()
    {
        if (primaryPlayer == null) return 0f;
		// The offset is added without clamping, so the sum can exceed 1 in magnitude before
		// InputManager's curve sees it.
		return magicInput + primaryPlayer.GetAxis(7);
    }
	public float GetUISubmitTimePressed()
	{
		if (primaryPlayer == null) return 0f;
		
		return primaryPlayer.GetButtonTimePressed(4);
	}
    public bool GetUISubmitDown()
    {
        if (primaryPlayer == null) return false;

        return primaryPlayer.GetButtonDown(4);
    }

    public bool GetUICancelDown()
    {
        if (primaryPlayer == null) return false;

        return primaryPlayer.GetButtonDown(5);
    }
    public bool GetUIOptionsDown()
    {
        if (primaryPlayer == null) return false;

        return primaryPlayer.GetButtonDown(6);
    }

    public bool GetGardenInteractDown()
    {
        if (primaryPlayer == null) return false;

        return primaryPlayer.GetButtonDown(8);
    }

    public bool GetGardenInteractUp()
    {
        if (primaryPlayer == null) return false;

        return primaryPlayer.GetButtonUp(8);
    }

    public bool GetGardenShiftSpeed()
    {
        if (primaryPlayer == null) return false;

        return primaryPlayer.GetButton(14);
    }

    /// <summary>
    /// Uses a 0.01 dead zone, and returns false with no player even for a large value.
    /// </summary>
    public bool AxisIsGivingInput(float axisValue)
    {
        if (primaryPlayer == null) return false;

        return Mathf.Abs(axisValue) >= 0.01f;
    }

    public bool HasAnyInput()
    {
        if (primaryPlayer == null) return false;

        // Any button, either camera axis, the move axis (offset included) or the left mouse button
        // counts as input.
        return primaryPlayer.GetAnyButton() ||
               AxisIsGivingInput(GetCameraPitchInput()) ||
               AxisIsGivingInput(GetCameraPanInput()) ||
               AxisIsGivingInput(GetMoveTimeInput()) ||
               Input.GetMouseButton(0); // Navigation using mouse isn't counted by Rewired.
    }

    public bool AnyJoystickSupportsRumble()
    {
        if (primaryPlayer != null)
        {
            for (int i = 0; i < primaryPlayer.controllers.joystickCount; i++)
            {
                var joy = primaryPlayer.controllers.Joysticks[i];

                if (joy.supportsVibration)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void Update()
    {
        RebindJoysticksToPlayer();
    }

    public void RebindJoysticksToPlayer()
    {
        // If you want multiplayer, don't call this method on every update!

        //Getting the joysticks connected to the system
        IList<Joystick> sysJoy = ReInput.controllers.Joysticks;

        if (primaryPlayer != null)
        {
            // Snapshot taken before this pass adds joysticks, so a drop to zero is judged against
            // the previous frame.
            int joysAreConnectedToPlayer = lastPrimaryJoystickCount;

            for (int i = 0; i < sysJoy.Count; i++)
            {
                var joy = sysJoy[i];

                if (joy != null)
                {
                    //Joining a new joystick or rebinding it if it came back
                    Joystick myJoy = primaryPlayer.controllers.GetController(ControllerType.Joystick, joy.id) as Joystick;

                    // A mismatch means the player doesn't hold this joystick yet, whether new or
                    // reconnected. Each addition raises GotController, so two new pads in one
                    // frame raise it twice.
                    if (myJoy != joy)
                    {
                        primaryPlayer.controllers.AddController(ControllerType.Joystick, joy.id, true);
                        OnPrimaryPlayerGotController.CallSafe();
                    }
                }
            }

            // Fires once on the change from some joysticks to none, not on every frame with none.
            if (joysAreConnectedToPlayer > 0 && primaryPlayer.controllers.joystickCount <= 0)
            {
                OnPrimaryPlayerLostAllJoysticks.CallSafe();
            }

            lastPrimaryJoystickCount = primaryPlayer.controllers.joystickCount;
        }
        else
        {
            for (int i = 0; i < sysJoy.Count; i++)
            {
                var joy = sysJoy[i];
                ReInput.controllers.RemoveJoystickFromAllPlayers(joy, true);
            }
        }
    }

    /// <summary>
    /// Joysticks without vibration support are skipped; the rest all get the same left and right
    /// amplitudes.
    /// </summary>
    public void UpdateRumble(VibrationSample vibrationSample)
    {
        if (primaryPlayer != null)
        {
            for (int i = 0; i < primaryPlayer.controllers.joystickCount; i++)
            {
                var joy = primaryPlayer.controllers.Joysticks[i];

                if (joy.supportsVibration)
                {
                    float leftResult = vibrationSample.left.amp;
                    float rightResult = vibrationSample.right.amp;

                    joy.SetVibration(leftResult, rightResult);
                }
            }
        }
    }
}
