using UnityEngine;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The cheats panel opens after the finale; Big Head mode and the speed runner's time boost.</summary>
    public class CheatsTests {
        /// <summary>Opens the Cheats panel from the start menu; its cheat rows sit in the CheatPanel's canvas.</summary>
        static CanvasGroup OpenCheats() {
            OpenOptions(4);
            return Object.FindObjectOfType<IntroStartMenu>().GetComponentInChildren<CheatPanel>().canvas;
        }

        [Fact]
        public void AfterTheFinaleBigHeadModeFromTheMenuEnlargesTheCharactersHeadsUntilItIsTurnedOff() {
            TestGame.Boot(1f);
            LevelSequenceList.instance.HackCompleteAllLevels();
            TestGame.Run(4.5f);
            var cheats = OpenCheats();
            Assert.True(cheats.gameObject.activeSelf);

            Down();
            Press(Submit);
            Assert.True(BigHairCheat.EnableMassiveHair);
            GameLoadingScreen.LoadIntoGarden(GardenPlay.Garden(0));
            TestGame.Run(3f);
            var heads = new[] { GardenPlay.Arina.transform.Find("Head"), GardenPlay.Frendt.transform.Find("Head") };
            Assert.All(heads, head => Assert.Equal(new Vector3(2f, 2f, 2f), head.localScale));

            Press(Menu);   // off from the pause menu's own Options
            Press(Submit);
            for (int i = 0; i < 4; i++) {
                Down();
            }
            Press(Submit);
            Down();
            Press(Submit);
            Assert.False(BigHairCheat.EnableMassiveHair);
            Assert.All(heads, head => Assert.Equal(Vector3.one, head.localScale));
        }

        [Fact]
        public void TheCheatsShowOnceTheFinaleIsDoneAndTheSpeedRunnerBoostsTimeOnlyWhileShiftIsHeld() {
            var menu = StartMenu();
            var cheats = OpenCheats();
            Assert.False(cheats.gameObject.activeSelf);
            LevelSequenceList.instance.HackCompleteAllLevels();
            Press(Submit);   // Back
            Press(Submit);   // Cheats again: checked as the panel shows
            Assert.True(cheats.gameObject.activeSelf);
            var speedRunner = Row<AddOptionsCheatsToggle>(menu, "SpeedRunner");
            Assert.Equal("Shift Hold to speed up time", speedRunner.toggle.subtitle.text.text);

            Rewired.StandInInput.SetButton(14, true);
            TestGame.Run(TestGame.Frame * 2);
            Assert.Equal(1f, InputManager.EditorHackTimeSpeed);
            speedRunner.toggle.button.onClick.Invoke();
            Assert.True(InputManager.EnableSpeedHacks);
            Assert.Equal(GlobalGameSettings.instance.HACK_TIME_SPEED, InputManager.EditorHackTimeSpeed);
            Rewired.StandInInput.SetButton(14, false);
            TestGame.Run(TestGame.Frame * 2);
            Assert.Equal(1f, InputManager.EditorHackTimeSpeed);
        }
    }
}
