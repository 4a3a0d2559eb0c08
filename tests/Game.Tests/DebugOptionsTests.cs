using System.Collections.Generic;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests {
    /// <summary>The debug panel's options (SROptions) reach the game's systems.</summary>
    public class DebugOptionsTests {
        [Fact]
        public void ThePanelMarksEveryLevelCompleteAndResetsProgress() {
            TestGame.Boot(3.5f);   // the start menu is up
            var progression = Progression.activePlayerData.gameProgression;

            SROptions.Current.MarkAllLevelsComplete();
            Assert.Equal(GardenID.S20G3_Finale_G3, progression.HighestLevelCompleted);
            Assert.Equal(GardenID.S20G3_Finale_G3, progression.HighestLevelDiscovered);

            SROptions.Current.ClearAndResetProgress();
            Assert.Equal(GardenID.NONE, Progression.activePlayerData.gameProgression.HighestLevelCompleted);
        }

        [Fact]
        public void ALevelButtonLoadsItsGardenEndingTheMemorysLastGardenGoesToTheMapAndAnUnknownNameLoadsThatScene() {
            TestGame.Boot(3.5f);
            SROptions.Current.Garden_MovingIn_S_Snapshot_3();
            Assert.True(GameLoadingScreen.IsLoading());
            TestGame.Run(5f);
            Assert.True(SceneManager.GetSceneByName(GameData.Gardens[2]).isLoaded);
            Assert.False(SceneManager.GetSceneByName(GameScenes.Intro).isLoaded);

            SROptions.Current.EndCurrentLevel();   // no next garden: finished, and on to the map
            TestGame.Run(4f);
            Assert.True(GardenPlay.Garden(2).IsComplete);
            Assert.Equal(GameStateManager.State.Map, GameStateManager.state);

            SROptions.Current.Test_PrefabVilliage_0();   // in no garden list: the scene itself, alone
            TestGame.Run(TestGame.Frame);
            Assert.Equal("Test_PrefabVilliage", SceneManager.GetActiveScene().name);
            Assert.Equal(1, SceneManager.sceneCount);
        }

        [Fact]
        public void PanelValuesReachPostEffectsScreenAndAudioAndTellThePanel() {
            GardenPlay.Load(0);
            var postEffect = CameraController.instance.gameCamera.camera.GetComponent<PostProcessingEffect>();
            Assert.True(postEffect.enabled);
            var options = SROptions.Current;
            var changed = new List<string>();
            SROptionsPropertyChanged onChanged = (sender, name) => changed.Add(name);
            options.PropertyChanged += onChanged;
            try {
                options.DoPostProcessing = false;
                Assert.Equal(0, PlayerPrefs.GetInt("postFXEnabled", 1));
                Assert.False(postEffect.enabled);   // the garden camera's effect is switched off

                options.screenResolution = SROptions.ScreenResolution.FiftyPercent;
                Assert.Equal((960, 540), (Screen.width, Screen.height));
                options.screenResolution = SROptions.ScreenResolution.Normal;
                Assert.Equal((1920, 1080), (Screen.width, Screen.height));

                options.SFXVolume = 0.5f;
                Assert.Equal(0.5f, AudioManager.instance.sfxVolume, 3);
                options.MuteMusic();
                Assert.Equal(0f, AudioManager.instance.musicVolume, 3);
                Assert.Equal(new[] { "MusicVolume" }, changed);

                // Without the trailer's time display the panel reads its default and a set is dropped.
                options.ShowTimeDisplay = true;
                Assert.False(options.ShowTimeDisplay);

                options.ShowSafeArea();
                options.SafeArea = 0.8f;
                TestGame.Run(TestGame.Frame);
                var frame = DebugSafeArea.instance.modifyTransform;
                Assert.Equal(0.1f, frame.anchorMin.x, 3);
                Assert.Equal(0.9f, frame.anchorMax.y, 3);
            } finally {
                options.PropertyChanged -= onChanged;
            }
        }

        [Fact]
        public void InTheTrailerSceneRealTimePlaysOnTheStickTakesOverAndThePanelShowsTheClock() {
            TestGame.Boot(3.5f);
            SceneManager.LoadScene(GameScenes.Trailer, LoadSceneMode.Additive);   // opened beside Globals for recording
            TestGame.Run(0.5f);
            int manual = 0, released = 0;
            System.Action<float> onManual = t => manual++, onReleased = t => released++;
            TrailerInputManager.OnStageTimeStartManualControl += onManual;
            TrailerInputManager.OnStageTimeManuallyChanged += onReleased;
            try {
                float start = StageTimeManager.GetTime(TimeType.RealTime);
                TestGame.Run(1f);
                Assert.Equal(start + 1f, StageTimeManager.GetTime(TimeType.RealTime), 2);   // at the playback speed
                Assert.Equal(0f, StageTimeManager.GetTime(TimeType.StageTime));

                Rewired.StandInInput.SetAxis(7, -0.2f);
                TestGame.Run(1f);
                Assert.Equal(start + 1f - 1f, StageTimeManager.GetTime(TimeType.RealTime), 1);   // a fifth of the -5 limit
                Rewired.StandInInput.SetAxis(7, 0f);
                TestGame.Run(0.5f);
                Assert.Equal((1, 1), (manual, released));

                SROptions.Current.ShowTimeDisplay = true;
                Assert.True(TrailerTimeManager.instance.showTrailerTime);
            } finally {
                TrailerInputManager.OnStageTimeStartManualControl -= onManual;
                TrailerInputManager.OnStageTimeManuallyChanged -= onReleased;
            }
        }

        [Fact]
        public void ToggleParticleSystemsSwitchesOffTheActiveOnesAndBackOnlyThose() {
            TestGame.Boot(3.5f);
            var smoke = Host.Add<ParticleSystem>("Smoke");
            var off = Host.Add<ParticleSystem>("Off");
            off.gameObject.SetActive(false);

            SROptions.Current.ToggleParticleSystem = false;
            Assert.False(smoke.gameObject.activeSelf);
            Assert.False(SROptions.Current.ToggleParticleSystem);

            SROptions.Current.ToggleParticleSystem = false;   // any value flips it back
            Assert.True(smoke.gameObject.activeSelf);
            Assert.False(off.gameObject.activeSelf);
            Assert.True(SROptions.Current.ToggleParticleSystem);
        }
    }
}
