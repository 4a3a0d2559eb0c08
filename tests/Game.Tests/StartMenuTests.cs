/*
 * Drives the title menu through MenuInput and direct button clicks. New Game from the controller
 * opens the title panel, starts the intro cinematic and changes the music track. The cinematic's
 * end then requests memory 0's first garden. The cinematic is skipped only by a hold that starts
 * after the skip button is up and lasts its holdDuration. Holding V, O and X for five seconds
 * leads to the thank-you scene and back to Intro. Clicks before the menu shows are ignored, and
 * Continue appears once LastLevelPlayed is set, loading the overworld.
 */
using DarkTonic.MasterAudio;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The title menu, New Game and the intro cinematic, hold-to-skip, Continue.</summary>
    public class StartMenuTests {
        [Fact]
        public void NewGameFromTheControllerPlaysTheCinematicWhoseEndLoadsTheFirstGarden() {
            // StartMenu, from MenuInput, returns the menu ready for input with its start button
            // selected.
            var menu = StartMenu();
            Assert.Equal(GameStateManager.State.Menu_Start, GameStateManager.state);
            Assert.Equal(menu.startButton.gameObject, Selected);
            Assert.Equal("New Game", menu.startButtonText.text.text);
            var music = PlaylistController.InstanceByName(IntroMusicAndAmbience.MUSIC_PLAYLIST_CONTROLLER_NAME);
            var ambience = PlaylistController.InstanceByName(IntroMusicAndAmbience.AMBIENCE_PLAYLIST_CONTROLLER_NAME);
            Assert.Equal((IntroMusicAndAmbience.MUSIC_PLAYLIST_NAME, "Intro_Loop"), (music.PlaylistName, music.GetCurrentTrackName()));

            // The first Submit only opens the title panel and hides the start canvas; Down then
            // moves the selection to New Game.
            Press(Submit);
            Assert.True(menu.titleMenuPanel.IsShowing);
            Assert.False(menu.canvas.IsShowing);
            Down();
            Assert.Equal(menu.newGameButton.gameObject, Selected);
            Press(Submit);

            Assert.Equal(GameStateManager.State.Cine_Intro, GameStateManager.state);
            Assert.Equal(1f, menu.mainAnimator.speed);
            Assert.False(menu.titleMenuPanel.IsShowing);
            Assert.Equal(IntroMusicAndAmbience.INTRO_MUSIC_CUTSCENE, music.GetCurrentTrackName());
            // Stopping one second before IntroCinematicLength catches the clip's events: part two
            // plays and both playlists are mid-fade, with no load yet.
            TestGame.Run(GameScenes.IntroCinematicLength - 1f);
            Assert.False(GameLoadingScreen.IsLoading());
            Assert.Equal(GameScenes.IntroCutscenePart2, music.GetCurrentTrackName());   // the clip's events: the next part, then both fade
            Assert.InRange(music._playlistVolume, 0.1f, 0.9f);
            Assert.InRange(ambience._playlistVolume, 0.1f, 0.9f);
            // The last second lets the cinematic end, which starts loading memory 0's first
            // garden.
            TestGame.Run(1f);
            Assert.True(GameLoadingScreen.IsLoading());
            Assert.Same(GameScenes.levels.memories[0].gardens[0], GameLoadingScreen.lastGardenRequested);
        }

        [Fact]
        public void OnlyAFreshHoldAsLongAsTheSkipButtonAsksSkipsTheCinematic() {
            var menu = StartMenu();
            menu.startButton.onClick.Invoke();
            TestGame.Run(0.3f);
            // Submit goes down before New Game is clicked and stays down past holdDuration, so
            // this hold began before the skip button and must not skip.
            Rewired.StandInInput.SetButton(Submit, true);   // New Game, still held when the skip button comes up
            TestGame.Run(TestGame.Frame);
            menu.newGameButton.onClick.Invoke();
            TestGame.Run(menu.skipButton.holdDuration + 0.2f);
            Rewired.StandInInput.SetButton(Submit, false);
            TestGame.Run(TestGame.Frame);
            Assert.Equal(menu.skipButton.gameObject, Selected);
            Assert.False(GameLoadingScreen.IsLoading());

            // Half of holdDuration, then half a second released, leaves the cinematic running.
            Hold(Submit, menu.skipButton.holdDuration / 2f);
            TestGame.Run(0.5f);
            Assert.False(GameLoadingScreen.IsLoading());

            // A fresh hold just over holdDuration skips straight to loading the first garden.
            Hold(Submit, menu.skipButton.holdDuration + 0.1f);
            Assert.True(GameLoadingScreen.IsLoading());
            Assert.Same(GameScenes.levels.memories[0].gardens[0], GameLoadingScreen.lastGardenRequested);
        }

        [Fact]
        public void HoldingVOAndXForFiveSecondsShowsTheThankYouCardWhichGoesBackToTheStart() {
            StartMenu();
            var combo = new[] { KeyCode.V, KeyCode.O, KeyCode.X };
            foreach (var key in combo) {
                StandInPlayer.SetKey(key, true);
            }
            // 4.9 s is short of the five-second combo and nothing loads; 0.2 s more crosses it
            // while all three keys are still down.
            TestGame.Run(4.9f);
            Assert.False(GameLoadingScreen.IsLoading());
            TestGame.Run(0.2f);
            foreach (var key in combo) {
                StandInPlayer.SetKey(key, false);
            }
            // After release the thank-you scene is active within three seconds, and once
            // ThankYouLength has passed the game is back in Intro.
            TestGame.Run(3f);
            Assert.Equal(GameScenes.levels.demoBuildData.thankyouScene.sceneName, SceneManager.GetActiveScene().name);
            TestGame.Run(GameScenes.ThankYouLength + 3f);
            Assert.Equal(GameScenes.Intro, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheMenuTakesNoClickUntilItHasShownAndOffersContinueOnlyWithProgress() {
            // At 3.5 s the menu exists but has not shown yet, so the New Game click below must not
            // start the cinematic.
            TestGame.Boot(3.5f);
            var menu = Object.FindObjectOfType<IntroStartMenu>();
            menu.newGameButton.onClick.Invoke();   // the menu is not up yet
            Assert.NotEqual(GameStateManager.State.Cine_Intro, GameStateManager.state);

            // With LastLevelPlayed set, the start button reads Continue two seconds later.
            Progression.activePlayerData.gameProgression.LastLevelPlayed = GardenID.S01G1_MovingIn_LanternIsland;
            TestGame.Run(2f);
            Assert.Equal("Continue", menu.startButtonText.text.text);
            var continueRow = Row<AddContinueGameButton>(menu, "Continue");
            Press(Submit);
            Assert.True(continueRow.button.gameObject.activeSelf);
            // Down then Up brings the selection back onto the Continue row before it is submitted.
            Down();
            Up();
            Assert.Equal(continueRow.button.gameObject, Selected);
            Press(Submit);
            Assert.True(GameLoadingScreen.IsLoadingIntoOverworld());
            Assert.False(menu.titleMenuPanel.IsShowing);
        }
    }
}
