/*
 * Checks sounds tied to stage time in garden 0. A wind event plays its forwards or backwards group
 * while a scrub crosses its window fast enough. A bell one-shot plays when its time mark is
 * crossed either way. Voice gives each test a group's variation so it can ask whether that group
 * is playing.
 */
using DarkTonic.MasterAudio;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>Sounds that follow the scrub: forwards/backwards groups, and one-shots at a time mark.</summary>
    public class StageTimeSoundTests {
        /// <summary>
        /// Returns the first SoundGroupVariation under the MasterAudio group's transform; internal
        /// because SnapshotTests uses it too.
        /// </summary>
        internal static SoundGroupVariation Voice(string group) {
            return MasterAudio.FindGroupTransform(group).GetComponentInChildren<SoundGroupVariation>();
        }

        [Fact]
        public void ScrubbingThroughTheWindowPlaysTheWindForwardsThenBackwardsAndTheBellRingsEachWay() {
            Load(0);
            var bell = GameObject.Find("Bell").GetComponent<AudioSource>();
            Assert.False(Voice(GameScenes.WindForwards).IsPlaying);

            // ScrubTo lands 0.2 s inside the wind's window at full speed, so only the forwards
            // group plays and the bell's mark is still ahead.
            ScrubTo(GameScenes.WindStartTime + 0.2f);
            Assert.True(Voice(GameScenes.WindForwards).IsPlaying);
            Assert.False(Voice(GameScenes.WindBackwards).IsPlaying);
            Assert.False(Voice(GameScenes.Bell).IsPlaying);

            ScrubTo(GameScenes.BellTime + 0.2f);
            Assert.True(Voice(GameScenes.Bell).IsPlaying);
            Assert.True(bell.isPlaying);
            TestGame.Run(1.5f);   // the bell's one second is over
            Assert.False(Voice(GameScenes.Bell).IsPlaying);

            Scrub(-1f, 0.4f);   // back over the bell's mark, inside the wind's window
            Assert.True(Voice(GameScenes.WindBackwards).IsPlaying);
            Assert.False(Voice(GameScenes.WindForwards).IsPlaying);
            Assert.True(Voice(GameScenes.WindBackwards).VarAudio.timeSamples > 0);   // seeked into the clip
            Assert.True(Voice(GameScenes.Bell).IsPlaying);
        }

        [Fact]
        public void AScrubSlowerThanTheThresholdLeavesTheWindSilent() {
            Load(0);
            Scrub(0.5f, 3f);   // half speed, right through the window
            // The range confirms stage time really went through the window, so the silence comes
            // from the slow speed alone.
            Assert.InRange(StageTime, GameScenes.WindStartTime + 0.2f, GameScenes.WindStartTime + 2f);
            Assert.False(Voice(GameScenes.WindForwards).IsPlaying);

            // The same window crossed at full speed for a fifth of a second is enough to start the
            // forwards group.
            Scrub(1f, 0.2f);   // full speed inside the window
            Assert.True(Voice(GameScenes.WindForwards).IsPlaying);
        }

        [Fact]
        public void AnUnknownGroupPlaysNothingWhileTheEventsOtherGroupStillPlays() {
            Load(0);
            var wind = GameObject.Find("Wind").GetComponent<StageTimeAudioEvent>();
            // Renaming the forwards group leaves clipDuration at 0 and silences forward play,
            // while the untouched backwards group still plays when scrubbing back.
            wind.forwardsSoundGroup = "NoSuchGroup";
            Assert.Equal(0f, wind.clipDuration);
            ScrubTo(GameScenes.WindStartTime + 1f);
            Assert.False(Voice(GameScenes.WindForwards).IsPlaying);

            Scrub(-1f, 0.4f);
            Assert.True(Voice(GameScenes.WindBackwards).IsPlaying);
        }
    }
}
