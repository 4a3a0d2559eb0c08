/*
 * Tests the overworld map for the first memory, where Marker finds a garden's map marker through
 * GameLevelsManager. With garden 0 complete and last played, the map opens with stage time at that
 * island's arrival time, the boat at the island and garden 0's marker selected. Moving up then
 * selects garden 1, and submit fades out, loads it and makes it the last played. On a first visit
 * the map's PlayMaker machine sails to garden 0 and discovers it, while gardens 1 and 2 stay
 * locked, so submitting garden 1 keeps the map open. If stage time is moved, it eases back to the
 * selected marker no faster than the input controller's top speed.
 */
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.GardenPlay;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The overworld map eases its clock to the selected island; submitting an open garden enters it.</summary>
    public class MapTests {
        static GardenReferenceObject Marker(int index) {
            return GameLevelsManager.instance.GetGardenWithData(Garden(index));
        }

        [Fact]
        public void TheMapOpensAtTheLastGardensIslandAndSubmittingTheNextGardenEntersIt() {
            TestGame.Boot(4f);
            // Garden 0 is set complete and last played, so the map opens on its island and garden
            // 1 can be entered.
            Garden(0).IsComplete = true;
            Progression.activePlayerData.gameProgression.LastLevelPlayed = GardenID.S01G1_MovingIn_LanternIsland;
            GameLoadingScreen.LoadIntoOverworld(false);
            TestGame.Run(2.5f);
            Assert.Equal(GameStateManager.State.Map, GameStateManager.state);
            var island = GameLevelsManager.instance.memoryGroups[0];
            Assert.Equal(island.arrivalTime, StageTime, 2);   // the clock starts at the last garden's island
            Assert.Same(Marker(0).gameObject, EventSystem.current.currentSelectedGameObject);
            // The boat sails with the map clock: it lies at the island.
            Assert.Equal(island.splineZone.splineOffset, GameLevelsManager.instance.boat.splineOffset, 1);

            GardenReferenceObject from = null, to = null;
            System.Action<GardenReferenceObject, GardenReferenceObject> onSelected = (a, b) => { from = a; to = b; };
            GameLevelsInputController.OnSelectedNewLevelIndex += onSelected;
            // A 0.1 s push up on the UI vertical axis moves the selection one marker on. The
            // handler records the from and to markers of that move.
            Rewired.StandInInput.SetAxis(Player.GameScenes.UIVertical, 1f);
            TestGame.Run(0.1f);
            Rewired.StandInInput.SetAxis(Player.GameScenes.UIVertical, 0f);
            GameLevelsInputController.OnSelectedNewLevelIndex -= onSelected;
            Assert.Same(Marker(0), from);
            Assert.Same(Marker(1), to);

            Press(4);
            // Input is blocked as soon as submit starts the move to the garden.
            Assert.True(InputManager.IsInputBlocked());
            TestGame.Run(0.5f);
            Assert.True(SceneManager.GetSceneByName(Player.GameScenes.Map).isLoaded);   // the fade to black first
            TestGame.Run(4f);
            Assert.Equal(Garden(1).sceneRef.sceneName, SceneManager.GetActiveScene().name);
            Assert.Equal(GameStateManager.State.Garden, GameStateManager.state);
            Assert.Equal(GardenID.S01G2_MovingIn_FrontDoor, Progression.activePlayerData.gameProgression.LastLevelPlayed);
        }

        [Fact]
        public void AFirstVisitSailsToTheFirstGardenWhoseSuccessorIsLockedAndTheClockEasesToASelection() {
            TestGame.Boot(4f);
            GameLoadingScreen.LoadIntoOverworld(false);
            TestGame.Run(4f);
            // A first visit: the map's machine sails to the first garden, which is then discovered.
            Assert.Equal("FirstVisit", GameLevelsManager.instance.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName);
            Assert.True(Garden(0).IsDiscovered);
            Assert.True(Marker(0).selectable.interactable);
            Assert.False(Marker(1).selectable.interactable);
            Assert.False(Marker(2).selectable.interactable);

            Rewired.StandInInput.SetAxis(Player.GameScenes.UIVertical, 1f);
            TestGame.Run(0.1f);
            Rewired.StandInInput.SetAxis(Player.GameScenes.UIVertical, 0f);
            Assert.Same(Marker(1).gameObject, EventSystem.current.currentSelectedGameObject);
            // Garden 1's marker is not interactable, so submitting it leaves input free and the
            // map in place.
            Press(4);
            TestGame.Run(2f);
            Assert.False(InputManager.IsInputBlocked());
            Assert.Equal(GameStateManager.State.Map, GameStateManager.state);

            // Moved off its island, the clock eases back no faster than the controller's top speed.
            var input = GameLevelsManager.instance.inputController;
            // Setting stage time to 0 moves the clock off the selected island, so the easing back
            // can be measured.
            StageTimeManager.SetTime(TimeType.StageTime, 0f);
            TestGame.Run(TestGame.Frame);
            float step = StageTime;
            // One frame's step must be above zero and at most MaxSpeed times the frame length,
            // plus a 0.001 tolerance.
            Assert.InRange(step, 0.001f, input.MaxSpeed * TestGame.Frame + 0.001f);
            TestGame.Run(3f);
            // After 3 s the clock has reached marker 1's arrival time, to one decimal place.
            Assert.Equal(Marker(1).arrivalTime, StageTime, 1);
        }
    }
}
