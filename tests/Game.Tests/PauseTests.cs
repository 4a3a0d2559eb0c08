/*
 * Pauses a loaded garden with the menu button and checks the pause state, the broadcast events
 * seen by a MenuInput listener FSM, the pause panel, input blocking and the camera's pause effect,
 * then resumes. The second test builds an FSM whose Paused state goes back to the previous state
 * on unpause and switches to a snapshot made in code. It ends by checking that the start menu
 * ignores the menu button.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Player;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The menu button pauses and resumes a garden; a machine waits out the pause.</summary>
    public class PauseTests {
        [Fact]
        public void TheMenuButtonPausesTheGardenAndPressedAgainResumesIt() {
            GardenPlay.Load(0);
            // The listener is created after loading, so it only sees the events from the presses
            // below.
            var fsm = Listener("GAME_PAUSED", "GAME_RESUMED");
            var effect = CameraController.instance.gameCamera.camera.GetComponent<TimePauseDistortEffect>();
            var pausePanel = Object.FindObjectOfType<PauseMenu>().pausePanel;
            // Kept so the test can check after resuming that pausing through the menu left the
            // effect's colour as it was.
            var timePause = effect.pauseData.colour;

            Press(Menu);
            Assert.True(GameStateManager.IsPaused);
            Assert.Equal("GAME_PAUSED", fsm.Fsm.ActiveStateName);
            Assert.True(pausePanel.IsShowing);
            Assert.True(InputManager.IsInputBlocked());
            Assert.Equal(1f, effect.pauseAmountEep);
            var options = Row<AddOptionsShowHideButton>(pausePanel, "Options");
            Assert.Equal(options.button.gameObject, Selected);   // the panel's first row
            Press(Submit);
            Assert.True(options.panelsToShow[0].IsShowing);

            // Resuming from inside the options sub-panel closes the sub-panel as well as the pause
            // panel.
            Press(Menu);
            Assert.False(GameStateManager.IsPaused);
            Assert.Equal("GAME_RESUMED", fsm.Fsm.ActiveStateName);
            Assert.False(pausePanel.IsShowing);
            Assert.False(options.panelsToShow[0].IsShowing);
            Assert.False(InputManager.IsInputBlocked());
            Assert.Equal(0f, effect.pauseAmountEep);
            Assert.Equal(timePause, effect.pauseData.colour);   // the menu's look did not overwrite time-pause's
            // A fresh pause reopens on the first row, not on the sub-panel that was open at the
            // resume.
            Press(Menu);   // paused again: on the pause panel's first row
            Assert.Equal(options.button.gameObject, Selected);
            Assert.False(options.panelsToShow[0].IsShowing);
        }

        [Fact]
        public void AMachineWaitingOutThePauseGoesBackAndTheStartMenuCannotBePaused() {
            GardenPlay.Load(0);
            // The snapshot is made in code so the test can check by identity that the Paused
            // state's transition targeted it.
            var paused = new AudioMixerSnapshot { name = "Paused" };
            var fsm = new GameObject("Machine").AddComponent<PlayMakerFSM>().Fsm;
            fsm.AddState("Walking");
            // The unpause action goes first: it keeps the mix from before the pause.
            fsm.AddState("Paused", new GotoPreviousStateWhenUnpaused(),
                new TransitionToSnapshot { audioSnapshot = paused, transitionTime = new FsmFloat(0f) });
            fsm.AddGlobalTransition("GAME_PAUSED", "Paused");
            fsm.StartState = "Walking";
            TestGame.Run(TestGame.Frame);
            Press(Menu);
            Assert.Equal("Paused", fsm.ActiveStateName);
            Assert.Same(paused, AudioManager.instance.targetSnapshot);
            // After the resume the garden snapshot is the target again, not the Paused one.
            Press(Menu);
            Assert.Equal("Walking", fsm.ActiveStateName);
            Assert.Same(GameScenes.GardenSnapshot, AudioManager.instance.targetSnapshot);

            // Booting to the start menu replaces the garden; there the menu button leaves the game
            // unpaused with the start button still selected.
            var menu = StartMenu();
            Press(Menu);
            Assert.False(GameStateManager.IsPaused);
            Assert.Equal(menu.startButton.gameObject, Selected);
        }
    }
}
