/*
 * Tests the end of a garden. After the key object is used and Arina walks to the beacon with the
 * lantern lit, pressing interact (button 8) lights the beacon and takes the lantern's light. The
 * same press switches the game to the constellation state and the level outro, marks garden 0
 * complete and records it as the highest level completed. Within a few seconds the constellation
 * unloads garden 0 and makes garden 1 the active scene, while the memory scene stays loaded. The
 * second test checks that an unlit lantern is refused, and that an extra AllowUnloadLevel call
 * still leaves exactly one swap.
 */
using UnityEngine.SceneManagement;
using Xunit;
using Player;
using static Game.Tests.GardenPlay;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The lantern's light lights the end beacon, the constellation plays and the memory's next garden is swapped in.</summary>
    public class GardenEndTests {
        [Fact]
        public void LightingTheBeaconCompletesTheGardenAndTheConstellationSwapsInTheNextOne() {
            Load(0);
            // loaded and how capture the arguments of the last OnLoadedNewGarden raising. how
            // starts at Direct, so the later InSequence assertion shows the event really fired
            // with that value.
            GardenData loaded = null;
            GardenConstellation.LoadState how = GardenConstellation.LoadState.Direct;
            System.Action<GardenData, GardenConstellation.LoadState> onLoaded = (g, s) => { loaded = g; how = s; };
            // OnLoadedNewGarden is a static event, so the handler is removed in finally; otherwise
            // it would go on capturing in later tests.
            GardenConstellation.OnLoadedNewGarden += onLoaded;
            try {
                WalkToTheBeacon();
                var beacon = EndBeacon.GetActiveBeacon();
                Press(8);
                Assert.True(beacon.IsLit());
                Assert.False(GameStateManager.IsLanternLit());   // the light has gone into the beacon
                Assert.Equal(GameStateManager.State.Constellation, GameStateManager.state);
                Assert.Equal(Act.LevelOuttro, ActManager.instance.currentAct);
                Assert.True(Garden(0).IsComplete);
                Assert.Equal(GardenID.S01G1_MovingIn_LanternIsland, Progression.activePlayerData.gameProgression.HighestLevelCompleted);

                // Four seconds of run time is enough for the constellation to swap garden 0 for
                // garden 1 and return the game to the garden state with stage time back at zero.
                TestGame.Run(4f);
                Assert.Same(Garden(1), loaded);
                Assert.Equal(GardenConstellation.LoadState.InSequence, how);
                Assert.False(SceneManager.GetSceneByName(Garden(0).sceneRef.sceneName).isLoaded);
                Assert.Equal(Garden(1).sceneRef.sceneName, SceneManager.GetActiveScene().name);
                Assert.True(SceneManager.GetSceneByName(GameData.Memory).isLoaded);
                Assert.Equal(GameStateManager.State.Garden, GameStateManager.state);
                Assert.Equal(0f, StageTime, 3);
            } finally {
                GardenConstellation.OnLoadedNewGarden -= onLoaded;
            }
        }

        [Fact]
        public void TheBeaconTakesOnlyALitLanternAndASecondUnloadRequestIsIgnored() {
            Load(0);
            WalkToTheBeacon();
            var beacon = EndBeacon.GetActiveBeacon();
            // The lantern is put out before the first press, so that press must leave the beacon
            // dark and the garden incomplete.
            GameStateManager.UnlightLantern();
            Press(8);
            Assert.False(beacon.IsLit());
            Assert.False(Garden(0).IsComplete);

            // The lantern is lit again, and 1.5 s passes before the second press, which this time
            // lights the beacon.
            GameStateManager.LightLantern();
            TestGame.Run(1.5f);
            Press(8);
            Assert.True(beacon.IsLit());
            // The transition's unload is asked for again before the clip's own request: one swap only.
            GardenConstellation.instance.AllowUnloadLevel();
            TestGame.Run(4f);
            Assert.Equal(Garden(1).sceneRef.sceneName, SceneManager.GetActiveScene().name);
            Assert.Equal(3, SceneManager.sceneCount);   // Globals, the memory and the new garden
        }
    }
}
