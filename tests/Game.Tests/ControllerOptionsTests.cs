using Rewired;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The vibration and controller-sound rows of the Controls panel.</summary>
    public class ControllerOptionsTests {
        [Fact]
        public void ThePadsVibrationIsSwitchedOffAndOnFromTheMenuAndTheChoiceIsSaved() {
            var menu = StartMenu();
            var pad = StandInInput.ConnectJoystick("Pad");
            OpenOptions(3);   // Controls
            Assert.True(Row<AddOptionsShowHideButton>(menu, "Controls").panelsToShow[0].IsShowing);
            var vibration = Row<AddOptionsVibrationToggle>(menu, "Vibration").toggle;
            Assert.True(vibration.gameObject.activeSelf);
            Down();
            Assert.Equal(vibration.gameObject, Selected);

            Press(Submit);
            Assert.Equal(1, vibration.selected);
            Assert.False(RumbleManager.RumbleEnabled);
            Assert.False(Progression.activePlayerData.gamePreferences.VibrationEnabled);

            Rewired.StandInInput.SetButton(Submit, true);
            TestGame.Run(TestGame.Frame * 2);
            Rewired.StandInInput.SetButton(Submit, false);
            Assert.True(RumbleManager.RumbleEnabled);
            Assert.True(Progression.activePlayerData.gamePreferences.VibrationEnabled);
            Assert.True(pad.vibrationLeftMotor > 0f);   // the pulse that confirms it
        }

        [Fact]
        public void RowsHideWithoutAPadOrPlatformSupportAndTheControllerSoundChoiceIsStored() {
            var menu = StartMenu();
            var sounds = Row<AddOptionsControllerSoundsToggle>(menu, "ControllerSounds").toggle;
            sounds.button.onClick.Invoke();
            Assert.False(Progression.activePlayerData.gamePreferences.ControllerSoundsEnabled);

            OpenOptions(3);
            var vibration = Row<AddOptionsVibrationToggle>(menu, "Vibration").toggle;
            Assert.False(vibration.gameObject.activeSelf);
            Assert.False(sounds.gameObject.activeSelf);   // no controller speaker on this platform

            StandInInput.ConnectJoystick("Pad");
            Press(Submit);   // Back
            Press(Submit);   // Controls again: the row is checked as the panel shows
            Assert.True(vibration.gameObject.activeSelf);
            Assert.Equal(0, vibration.selected);
        }
    }
}
