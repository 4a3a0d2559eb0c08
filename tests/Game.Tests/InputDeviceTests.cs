/*
 * Tests how ActiveControllerUI picks the control style and when the mouse cursor is hidden. A
 * keyboard key gives the Keyboard style. Connecting a DualShock 4 switches to PS4_Control, raises
 * OnPrimaryPlayerGotController once and installs that style's axis sensitivity curve. A second pad
 * leaves the style as it is, and removing both pads falls back to Keyboard. A cursor moved only
 * under the threshold is hidden after five seconds and stops mouse input to the UI module; a real
 * move shows it again, and a pad button hides it at once.
 */
using System;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    /// <summary>Joysticks, the control style, the idle mouse cursor and press-and-hold.</summary>
    public class InputDeviceTests {
        [Fact]
        public void PluggingInAPadSwitchesTheControlStyleAndUnpluggingFallsBackToTheKeyboard() {
            TestGame.Boot(3.5f);   // the start menu is up
            // got counts OnPrimaryPlayerGotController raisings, so the one expected after the
            // first pad connects proves it was raised exactly once.
            int got = 0;
            Action onGot = () => got++;
            RewiredInput.OnPrimaryPlayerGotController += onGot;
            try {
                StandInInput.SetButton(4, true);   // a key on the keyboard
                TestGame.Run(3 * TestGame.Frame);
                Assert.Equal(InputStyle.Keyboard, ActiveControllerUI.activeInputStyle);

                var pad = StandInInput.ConnectJoystick("Sony DualShock 4");
                TestGame.Run(2 * TestGame.Frame);
                Assert.Equal(InputStyle.PS4_Control, ActiveControllerUI.activeInputStyle);
                Assert.Equal(1, got);
                var second = StandInInput.ConnectJoystick("XBox One For Windows");   // a second pad is not looked at
                TestGame.Run(2 * TestGame.Frame);
                Assert.Equal(InputStyle.PS4_Control, ActiveControllerUI.activeInputStyle);
                var ui = UnityEngine.Object.FindObjectOfType<ActiveControllerUI>();
                // Assert.Same requires the input manager to use the very curve object that the UI
                // holds for the PS4 style, not an equal copy.
                Assert.Same(ui.GetAxisSensitivityCurve(InputStyle.PS4_Control), InputManager.axisSentivityCurve);

                StandInInput.DisconnectJoystick(second);
                StandInInput.DisconnectJoystick(pad);
                TestGame.Run(2 * TestGame.Frame);
                Assert.Equal(InputStyle.Keyboard, ActiveControllerUI.activeInputStyle);
            } finally {
                RewiredInput.OnPrimaryPlayerGotController -= onGot;
            }
        }

        [Fact]
        public void AnIdleMouseCursorHidesAfterFiveSecondsAndAPadPressHidesItAtOnce() {
            TestGame.Boot(3.5f);   // the start menu is up
            var module = UnityEngine.Object.FindObjectOfType<RewiredStandaloneInputModule>();
            StandInPlayer.SetMousePosition(new Vector3(100f, 100f, 0f));
            TestGame.Run(2 * TestGame.Frame);
            Assert.True(Cursor.visible);
            Assert.True(module.allowMouseInput);

            // This move is too small to count, so the five-second idle time keeps running from the
            // previous move.
            StandInPlayer.SetMousePosition(new Vector3(100.05f, 100f, 0f));   // under the move threshold
            // 4.8 s leaves the cursor shown; 0.3 s more passes the five seconds, which hides it
            // and turns off mouse input.
            TestGame.Run(4.8f);
            Assert.True(Cursor.visible);
            TestGame.Run(0.3f);
            Assert.False(Cursor.visible);
            Assert.False(module.allowMouseInput);

            StandInPlayer.SetMousePosition(new Vector3(300f, 100f, 0f));
            TestGame.Run(2 * TestGame.Frame);
            Assert.True(Cursor.visible);

            StandInInput.ConnectJoystick("XBox One For Windows");
            StandInInput.SetButton(5, true);
            TestGame.Run(2 * TestGame.Frame);
            Assert.False(Cursor.visible);
        }
    }
}
