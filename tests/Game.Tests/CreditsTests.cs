using DarkTonic.MasterAudio;
using Facepunch.Steamworks;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The start menu's Credits row and the outro with its credits roll.</summary>
    public class CreditsTests {
        [Fact]
        public void TheCreditsRowIsSkippedUntilTheFinaleIsCompleteThenReplaysItOnToTheOutroAndTheAchievement() {
            var menu = StartMenu();
            Press(Submit);
            Down();
            Down();
            var credits = Row<AddStartMenuCreditsButton>(menu, "Credits");
            Assert.False(credits.GetSelectable().interactable);
            Down();
            Assert.Equal(Row<AddOptionsShowHideButton>(menu, "Options").button.gameObject, Selected);

            TestGame.Boot(1f);
            LevelSequenceList.instance.HackCompleteAllLevels();
            TestGame.Run(4.5f);
            menu = Object.FindObjectOfType<IntroStartMenu>();
            Press(Submit);
            Down();
            Down();
            Down();
            credits = Row<AddStartMenuCreditsButton>(menu, "Credits");
            Assert.Equal(credits.button.gameObject, Selected);
            Press(Submit);
            Assert.True(GameLoadingScreen.IsLoading());
            Assert.Same(GameScenes.FinaleGarden, GameLoadingScreen.lastGardenRequested);

            // The finale's beacon goes on through its cutscene to the outro, whose credits hand out the achievement.
            TestGame.Run(3f);
            GardenPlay.WalkToTheBeacon();
            using (var steam = new Client()) {
                Press(8);
                TestGame.Run(4f);
                // The storm clears to the map's outro music; then the outro plays its own.
                Assert.True(SceneManager.GetSceneByName(GameData.FinaleScenes[1]).isLoaded);
                var music = PlaylistController.InstanceByName(OutroMapMusicAndAmbience.MUSIC_PLAYLIST_CONTROLLER_NAME);
                Assert.Equal(OutroMapMusicAndAmbience.MUSIC_PLAYLIST_NAME, music.PlaylistName);
                Assert.Equal(OutroMapMusicAndAmbience.OUTRO_MUSIC, music.GetCurrentTrackName());
                TestGame.Run(GameScenes.FinaleCutsceneLength);
                Assert.Equal(OutroMusicAndAmbience.OUTRO_MUSIC, music.GetCurrentTrackName());
                Assert.Equal(GameStateManager.State.Cine_Outro, GameStateManager.state);
                TestGame.Run(GameScenes.CreditsStart + GameScenes.CreditsDuration + 3f);
                Assert.Equal(new[] { "FinishGame" }, steam.Achievements.Triggered);
            }
        }

        [Fact]
        public void TheOutroRollsTheCreditsToTheirOwnTrackHandsOutThePendingAchievementAndReturnsToTheStart() {
            TestGame.Boot(8f);
            var fsm = Listener("State_Cine_Outro");
            GameLoadingScreen.LoadOutroScene();
            TestGame.Run(2.5f);
            Assert.True(SceneManager.GetSceneByName(GameScenes.Outro).isLoaded);
            Assert.Equal(GameStateManager.State.Cine_Outro, GameStateManager.state);
            Assert.Equal("State_Cine_Outro", fsm.Fsm.ActiveStateName);
            var music = PlaylistController.InstanceByName(OutroMusicAndAmbience.MUSIC_PLAYLIST_CONTROLLER_NAME);
            Assert.Equal(OutroMusicAndAmbience.MUSIC_PLAYLIST_NAME, music.PlaylistName);
            Assert.Equal(OutroMusicAndAmbience.OUTRO_MUSIC, music.GetCurrentTrackName());

            TestGame.Run(GameScenes.CreditsStart);
            Assert.Equal(OutroMusicAndAmbience.CREDITS_MUSIC, music.GetCurrentTrackName());
            TestGame.Run(GameScenes.CreditsDuration);
            Assert.InRange(music._playlistVolume, 0.01f, 0.99f);   // fading as the credits stop

            UnlockFinishGameAchievement.IsFinishGameAchievementPending = true;   // the finale's beacon was lit
            using (var steam = new Client()) {
                TestGame.Run(3f);
                Assert.Equal(new[] { "FinishGame" }, steam.Achievements.Triggered);
            }
            TestGame.Run(4f);
            Assert.Equal(GameStateManager.State.Menu_Start, GameStateManager.state);
            Assert.False(SceneManager.GetSceneByName(GameScenes.Outro).isLoaded);
        }
    }
}
