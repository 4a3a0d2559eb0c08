/*
 * Checks that garden progress and preferences written during play come back after
 * TestGame.Restart, which quits and boots again on the same save folder. The first test earns
 * progress by playing garden 0 up to its beacon and sets the music volume. After the restart it
 * checks the completion flags, the last level played and garden 1's overworld button. The second
 * test sets the progression fields directly to show they only move forwards, then restarts to show
 * the furthest values were kept.
 */
using Xunit;
using static Game.Tests.GardenPlay;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>Garden progress and preferences are saved as they change and are there after a restart.</summary>
    public class SaveTests {
        [Fact]
        public void AFinishedGardenAndTheVolumeAreStillThereAfterARestart() {
            Load(0);
            WalkToTheBeacon();
            Press(8);   // the beacon
            TestGame.Run(4f);
            Progression.activePlayerData.gamePreferences.MusicVolume = 0.25f;

            // Restart keeps the same Saves folder, so everything asserted below has to be read
            // back from that folder rather than carried over from the earlier run's objects.
            TestGame.Restart(4f);
            var progress = Progression.activePlayerData.gameProgression;
            Assert.True(Garden(0).IsComplete);
            Assert.False(Garden(1).IsComplete);
            Assert.Equal(GardenID.S01G2_MovingIn_FrontDoor, progress.LastLevelPlayed);
            Assert.True(Garden(1).IsDiscovered);
            Assert.True(Progression.activePlayerData.HasProgress());
            Assert.Equal(0.25f, Progression.activePlayerData.gamePreferences.MusicVolume);

            // The overworld gets four seconds to load so that garden 1's button exists before its
            // interactable flag is read.
            GameLoadingScreen.LoadIntoOverworld(false);
            TestGame.Run(4f);
            Assert.True(GameLevelsManager.instance.GetGardenWithData(Garden(1)).selectable.interactable);
        }

        [Fact]
        public void ProgressOnlyGrowsAndPlayingALevelDiscoversIt() {
            TestGame.Boot(4f);
            var progress = Progression.activePlayerData.gameProgression;
            // Marking garden 1 complete first also completes garden 0 (next assertion). Clearing
            // garden 1 and setting garden 0 again must still leave HighestLevelCompleted at
            // FrontDoor.
            Garden(1).IsComplete = true;
            Assert.True(Garden(0).IsComplete);   // gardens are finished in order
            Garden(1).IsComplete = false;        // a completed garden cannot be undone
            Garden(0).IsComplete = true;
            Assert.Equal(GardenID.S01G2_MovingIn_FrontDoor, progress.HighestLevelCompleted);

            // LastLevelPlayed follows the latest assignment while HighestLevelDiscovered keeps the
            // furthest. Snapshot then LanternIsland leaves last played at LanternIsland and
            // discovered at Snapshot.
            progress.LastLevelPlayed = GardenID.S01GX_MovingIn_Snapshot;
            progress.LastLevelPlayed = GardenID.S01G1_MovingIn_LanternIsland;
            Assert.Equal(GardenID.S01G1_MovingIn_LanternIsland, progress.LastLevelPlayed);
            Assert.Equal(GardenID.S01GX_MovingIn_Snapshot, progress.HighestLevelDiscovered);

            TestGame.Restart(4f);
            // Fetched again because the restart builds new player data; the old reference would
            // not show what was loaded.
            progress = Progression.activePlayerData.gameProgression;
            Assert.Equal(GardenID.S01G2_MovingIn_FrontDoor, progress.HighestLevelCompleted);
            Assert.Equal(GardenID.S01GX_MovingIn_Snapshot, progress.HighestLevelDiscovered);
            Assert.Equal(GardenID.S01G1_MovingIn_LanternIsland, progress.LastLevelPlayed);
        }
    }
}
