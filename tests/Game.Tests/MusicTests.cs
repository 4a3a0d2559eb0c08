/*
 * Loads the first garden and checks what music, ambience and mixer snapshot each act and event
 * produces. It reads two playlist controllers looked up by name and the audio manager's snapshot
 * transitions. Each test starts from Load(0), moves stage time with ScrubTo or sets the act
 * directly, and presses through MenuInput. It then reads track names, playlist volumes and
 * snapshot weights after a fixed run of game time.
 */
using DarkTonic.MasterAudio;
using Player;
using Xunit;
using static Game.Tests.GardenPlay;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The garden's music and ambience follow the act, and the audio FSM blends the mixer snapshots.</summary>
    public class MusicTests {
        /// <summary>
        /// A getter, so the controller is looked up by name on every read and a test sees whichever
        /// one has that name after a scene change.
        /// </summary>
        static PlaylistController Music {
            get { return PlaylistController.InstanceByName("PlaylistControllerGardenMusic"); }
        }

        static PlaylistController Ambience {
            get { return PlaylistController.InstanceByName("PlaylistControllerGardenAmbience"); }
        }

        /// <summary>
        /// Takes the weight of the first transition in the audio manager's list whose snapshot is
        /// this one.
        /// </summary>
        static float Weight(UnityEngine.Audio.AudioMixerSnapshot snapshot) {
            return AudioManager.instance.transitions.Find(t => t.snapshot == snapshot).weight;
        }

        [Fact]
        public void TheGardenPlaysItsActsSongAndStrikingTheChimeChangesSongAndMix() {
            Load(0);
            Assert.Equal("GardenMusic", Music.PlaylistName);
            Assert.Equal(GameScenes.IntroSong, Music.GetCurrentTrackName());
            Assert.Equal("Ambience_Loop", Ambience.GetCurrentTrackName());
            Assert.Same(GameScenes.GardenSnapshot, AudioManager.instance.targetSnapshot);
            // Six seconds gives the ambience time to finish fading in from silence before its
            // volume is read.
            TestGame.Run(6f);
            Assert.Equal(1f, Ambience._playlistVolume);   // faded in from silence

            ScrubTo(3f);
            Press(8);   // the chime: Act2
            Assert.Equal(GameScenes.Act2Song, Music.GetCurrentTrackName());
            Assert.Same(GameScenes.StruckSnapshot, AudioManager.instance.targetSnapshot);
            // 1.5 s lets the blend to the struck snapshot complete, so its weight reads 1 and the
            // garden's reads 0.
            TestGame.Run(1.5f);
            Assert.Equal(1f, Weight(GameScenes.StruckSnapshot));
            Assert.Equal(0f, Weight(GameScenes.GardenSnapshot));
        }

        [Fact]
        public void AnActWithoutASongStopsTheMusicButNotTheAmbienceAndLeavingEmptiesThePlaylists() {
            Load(0);
            // Setting the act directly, with no frame run, changes the music track at once, as the
            // asserts right after it show.
            ActManager.instance.currentAct = Act.Act3;
            Assert.Equal(string.Empty, Music.GetCurrentTrackName());
            Assert.Equal("Ambience_Loop", Ambience.GetCurrentTrackName());

            ActManager.instance.currentAct = Act.Act1;   // back to a song: it plays again
            Assert.Equal(GameScenes.IntroSong, Music.GetCurrentTrackName());

            // Four seconds covers the load into the overworld, after which both garden controllers
            // hold no playlist.
            GameLoadingScreen.LoadIntoOverworld();
            TestGame.Run(4f);
            Assert.False(Music.HasPlaylist);
            Assert.False(Ambience.HasPlaylist);
        }

        [Fact]
        public void TheEndBeaconFadesTheMusicAndAmbienceOutAndThenActsChangeNothing() {
            Load(0);
            WalkToTheBeacon();
            Press(8);   // the lantern lights the beacon: the outro act keeps the song
            var constellation = PlaylistController.InstanceByName("PlaylistControllerConstellationMusic");
            Assert.Equal(("Constellation", "Transition"), (constellation.PlaylistName, constellation.GetCurrentTrackName()));

            TestGame.Run(0.35f);   // with the press's 0.4 s, a quarter of the 3 s fade
            Assert.InRange(Music._playlistVolume, 0.7f, 0.8f);
            Assert.InRange(Ambience._playlistVolume, 0.7f, 0.8f);
            // The same act assignment that brought the intro song back in the previous test now
            // leaves the Act2 song playing.
            ActManager.instance.currentAct = Act.Act1;
            Assert.Equal(GameScenes.Act2Song, Music.GetCurrentTrackName());
        }
    }
}
