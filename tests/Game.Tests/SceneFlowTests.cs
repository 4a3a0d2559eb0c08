/*
 * Drives the boot and the loading screen through TestGame and Unity's SceneManager. Boot is
 * checked twice: half a second in, when globals, the boot audio and the intro ambience are up, and
 * eight seconds in, when the start menu shows and the boot audio is gone. A China flag set on the
 * registered demo data changes the starting language, the completion and how long the first scene
 * waits. The garden-loading tests record the loading screen's events, check that a second request
 * during a load only logs a message, and check which scenes stay loaded and which becomes active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DarkTonic.MasterAudio;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests {
    /// <summary>Jobs 1 and 2: the boot to the start menu with its ambience and the China wait, and the loading screen's scene swaps.</summary>
    public class SceneFlowTests {
        [Fact]
        public void BootReachesTheStartMenuThroughGlobalsAndTheLoadingScreenWithTheIntroAmbienceMeanwhile() {
            // Half a second is early enough to see the boot audio and the intro ambience before
            // the first load has finished.
            TestGame.Boot(0.5f);
            Assert.NotNull(LevelSequenceList.instance);
            Assert.True(SceneManager.GetSceneByName(GameScenes.Globals).isLoaded);
            Assert.NotNull(GameObject.Find("BootAudio"));
            var ambience = PlaylistController.InstanceByName("PlaylistControllerAmbience");
            Assert.Equal("IntroAmbience", ambience.PlaylistName);
            Assert.Equal("Intro_Loop", ambience.GetCurrentTrackName());

            // Eight seconds in all since boot: by now the Intro scene is loaded and the Loading
            // scene has been unloaded again.
            TestGame.Run(7.5f);
            Assert.True(SceneManager.GetSceneByName(GameScenes.Intro).isLoaded);
            Assert.False(SceneManager.GetSceneByName(GameScenes.Loading).isLoaded);
            Assert.False(GameLoadingScreen.IsLoading());
            Assert.Equal(GameStateManager.State.Menu_Start, GameStateManager.state);
            Assert.True(UnityEngine.Object.FindObjectOfType<IntroStartMenu>().canvas.IsShowing);
            Assert.Null(GameObject.Find("BootAudio"));   // gone once the first load has finished
        }

        [Fact]
        public void TheChinaBuildWaitsLongerAndStartsInChineseWithEveryLevelComplete() {
            // Reset and Register are called directly instead of Boot, so the China flag can be set
            // on the registered demo data before the first scene starts.
            TestGame.Reset();
            GameScenes.Register();
            var demo = GameScenes.levels.demoBuildData;
            demo.ChinaMOCBuild = true;
            // The flag sits on shared level data and the language would carry on, so finally
            // restores both for later tests even when an assertion fails.
            try {
                StandInPlayer.Start(GameScenes.FirstScene);
                TestGame.Run(5f);
                Assert.False(GameLoadingScreen.IsLoading());
                Assert.Equal(GameLanguage.ChineseSimplified, Localisation.GetLanguage());
                Assert.Equal(GardenID.S20G3_Finale_G3, Progression.activePlayerData.gameProgression.HighestLevelCompleted);
                // At five seconds no load had begun; two seconds more and one has, so this build
                // stays longer on the first scene.
                TestGame.Run(2f);
                Assert.True(GameLoadingScreen.IsLoading());
            } finally {
                demo.ChinaMOCBuild = false;
                Localisation.instance.SetLang(GameLanguage.English);
            }
        }

        [Fact]
        public void LoadingAGardenFadesSwapsTheScenesAndDropsASecondRequestMeanwhile() {
            TestGame.Boot(8f);
            var events = new List<string>();
            // Each handler appends a tag, and the finished handler adds how many scenes it
            // received, so order and count compare as one list.
            Action started = () => events.Add("started");
            Action<SceneReference[]> finished = scenes => events.Add("finished " + scenes.Length);
            Action done = () => events.Add("done");
            GameLoadingScreen.OnLoadSceneStarted += started;
            GameLoadingScreen.OnLoadSceneFinished += finished;
            GameLoadingScreen.OnLoadingCompletelyFinished += done;
            var log = new StringWriter();
            var console = Console.Out;
            try {
                var memory = GameScenes.levels.memories[0];
                // The expected "finished 2" matches the two scenes checked at the end: memory 0's
                // constellation scene and the garden, which becomes the active scene.
                GameLoadingScreen.LoadIntoGarden(memory.gardens[0]);
                Assert.True(GameLoadingScreen.IsLoading());
                TestGame.Run(0.3f);
                var fade = UnityEngine.Object.FindObjectOfType<GameLoadingScreen>().fadeGroup;
                // At 0.3 s the fade is partway, so alpha is only required to lie between 0.2 and
                // 0.9 rather than at either end.
                Assert.InRange(fade.alpha, 0.2f, 0.9f);

                // Console output is captured just around the second request; finally restores it
                // as well in case LoadIntoOverworld throws first.
                Console.SetOut(log);
                GameLoadingScreen.LoadIntoOverworld();
                Console.SetOut(console);
                Assert.Contains("Already loading levels", log.ToString());

                TestGame.Run(4f);
                Assert.False(GameLoadingScreen.IsLoading());
                Assert.Equal(new[] { "started", "finished 2", "done" }, events);
                Assert.False(SceneManager.GetSceneByName(GameScenes.Intro).isLoaded);
                Assert.False(SceneManager.GetSceneByName(GameScenes.Loading).isLoaded);
                Assert.False(SceneManager.GetSceneByName(GameScenes.Map).isLoaded);
                Assert.True(SceneManager.GetSceneByName(memory.constellationSceneRef.sceneName).isLoaded);
                Assert.Equal(memory.gardens[0].sceneRef.sceneName, SceneManager.GetActiveScene().name);
            } finally {
                Console.SetOut(console);
                // The events are static, so the handlers are removed here or they would keep
                // recording in later tests.
                GameLoadingScreen.OnLoadSceneStarted -= started;
                GameLoadingScreen.OnLoadSceneFinished -= finished;
                GameLoadingScreen.OnLoadingCompletelyFinished -= done;
            }
        }

        [Fact]
        public void AGardenOutsideAMemoryLoadsAloneAndBecomesTheActiveScene() {
            TestGame.Boot(8f);
            // FinaleGarden is loaded on its own: it becomes the active scene while memory 0's
            // constellation scene stays unloaded.
            GameLoadingScreen.LoadIntoGarden(GameScenes.FinaleGarden);
            TestGame.Run(4f);
            Assert.Equal(GameScenes.FinaleGarden.sceneRef.sceneName, SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName(GameScenes.levels.memories[0].constellationSceneRef.sceneName).isLoaded);
        }
    }
}
