using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests {
    public class BootTests {
        [Fact]
        public void BootReachesTheStartMenuThroughGlobalsAndTheLoadingScreen() {
            TestGame.Boot(8f);

            Assert.NotNull(LevelSequenceList.instance);
            Assert.True(SceneManager.GetSceneByName("Globals").isLoaded);
            Assert.True(SceneManager.GetSceneByName(GameScenes.Intro).isLoaded);
            Assert.False(SceneManager.GetSceneByName("LoadingScreen").isLoaded);
            Assert.False(GameLoadingScreen.IsLoading());
            Assert.Equal(GameStateManager.State.Menu_Start, GameStateManager.state);
            Assert.True(Object.FindObjectOfType<IntroStartMenu>().canvas.IsShowing);
        }
    }
}
