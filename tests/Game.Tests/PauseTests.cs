using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>Job 10: the menu button pauses and resumes a garden.</summary>
    public class PauseTests {
        static void InFirstGarden() {
            TestGame.Boot(8f);
            GameLoadingScreen.LoadIntoFirstGarden();
            TestGame.Run(5f);
            Assert.Equal(GameStateManager.State.Garden, GameStateManager.state);
        }

        static TimePauseDistortEffect DistortEffect() {
            var camera = new GameObject("EffectCamera");
            camera.AddComponent<Camera>();
            camera.SetActive(false);
            var effect = camera.AddComponent<TimePauseDistortEffect>();
            effect.targetCam = camera;
            effect.offData.material = new Material((Shader)null);
            effect.pauseData.material = new Material((Shader)null);
            effect.gamePauseMenuTime = 0.25f;
            camera.SetActive(true);
            return effect;
        }

        [Fact]
        public void TheMenuButtonPausesTheGardenAndPressedAgainResumesIt() {
            InFirstGarden();
            var fsm = Listener("GAME_PAUSED", "GAME_RESUMED");
            var effect = DistortEffect();
            var pausePanel = Object.FindObjectOfType<PauseMenu>().pausePanel;

            Press(Menu);
            Assert.True(GameStateManager.IsPaused);
            Assert.Equal("GAME_PAUSED", fsm.Fsm.ActiveStateName);
            Assert.True(pausePanel.IsShowing);
            Assert.True(InputManager.IsInputBlocked());
            Assert.Equal(1f, effect.pauseAmountEep);

            Press(Menu);
            Assert.False(GameStateManager.IsPaused);
            Assert.Equal("GAME_RESUMED", fsm.Fsm.ActiveStateName);
            Assert.False(pausePanel.IsShowing);
            Assert.False(InputManager.IsInputBlocked());
            Assert.Equal(0f, effect.pauseAmountEep);
        }

        [Fact]
        public void AMachineWaitingOutThePauseGoesBackAndTheStartMenuCannotBePaused() {
            InFirstGarden();
            var fsm = new GameObject("Machine").AddComponent<PlayMakerFSM>();
            fsm.Fsm.AddState("Walking");
            fsm.Fsm.AddState("Paused", new GotoPreviousStateWhenUnpaused());
            fsm.Fsm.AddGlobalTransition("GAME_PAUSED", "Paused");
            fsm.Fsm.StartState = "Walking";
            TestGame.Run(TestGame.Frame);
            Press(Menu);
            Assert.Equal("Paused", fsm.Fsm.ActiveStateName);
            Press(Menu);
            Assert.Equal("Walking", fsm.Fsm.ActiveStateName);

            var menu = StartMenu();
            Press(Menu);
            Assert.False(GameStateManager.IsPaused);
            Assert.Equal(menu.startButton.gameObject, Selected);
        }
    }
}
