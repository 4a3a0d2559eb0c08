/*
 * Tests the hold moment in garden 0. When Arina stands on its marker for three seconds,
 * OnFoundHoldMoment is raised and hasFound is set. The animator's found flag is set, the found
 * sound plays, and the TouchTheSky achievement is triggered through a Steam client. The hint
 * amount rises while she stands still, drops to zero when she walks off, and any time spent with
 * input blocked for a cinematic adds nothing toward the three seconds.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Facepunch.Steamworks;
using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>Standing still on a hold moment for its duration finds the garden's secret.</summary>
    public class HoldMomentTests {
        [Fact]
        public void StandingOnTheHoldMomentForThreeSecondsFindsItsSecret() {
            Load(0);
            var moment = Object.FindObjectOfType<HoldMomentSplineMarker>();
            // This is a sound variation under the found sound's MasterAudio group. onFound samples
            // IsPlaying at the moment of finding, so the later check reflects that moment.
            var sound = MasterAudio.FindGroupTransform(Player.GameScenes.HoldMomentFound).GetComponentInChildren<SoundGroupVariation>();
            HoldMomentSplineMarker found = null;
            bool chimed = false;   // the found sound, played by the hold moment's audio player
            System.Action<HoldMomentSplineMarker> onFound = m => { found = m; chimed = sound.IsPlaying; };
            HoldMomentSplineMarker.OnFoundHoldMoment += onFound;
            // A Steam client stays open through the finding, so the achievement it triggers can be
            // read back from steam.Achievements.
            using (var steam = new Client()) {
                try {
                    ScrubTo(1.5f);   // Arina at 3, on the marker
                    // After 2 s on the marker nothing is found yet; one more second makes the
                    // three.
                    TestGame.Run(2f);
                    Assert.Null(found);
                    TestGame.Run(1f);
                } finally {
                    HoldMomentSplineMarker.OnFoundHoldMoment -= onFound;
                }
                Assert.Same(moment, found);
                Assert.True(moment.hasFound);
                Assert.True(moment.targetHoldObjectAnimator.GetBool(Animator.StringToHash("found")));
                Assert.Equal(new[] { "TouchTheSky" }, steam.Achievements.Triggered);
            }
            Assert.True(chimed);
        }

        [Fact]
        public void TheHintRampsWhileStillFadesOnLeavingAndBlockedInputDoesNotCount() {
            Load(0);
            var moment = Object.FindObjectOfType<HoldMomentSplineMarker>();
            var hints = new List<float>();
            System.Action<float, float> onHint = (hint, fraction) => hints.Add(hint);
            HoldMomentSplineMarker.OnHoldMomentHintAmountChanged += onHint;
            try {
                ScrubTo(1.5f);
                float hint = hints[hints.Count - 1];
                TestGame.Run(0.5f);
                Assert.InRange(hints[hints.Count - 1] - hint, 0.15f, 0.18f);   // half a second of three
                Assert.False(moment.hasFound);
                ScrubTo(2.5f);   // off the marker before the three seconds
                TestGame.Run(0.5f);
                Assert.Equal(0f, hints[hints.Count - 1]);

                // Scrubbing back for 0.6 s puts Arina on the marker again. The test then blocks
                // input for 4 s, longer than the hold time, and nothing is found. After the block
                // is lifted, 3.2 s of standing finds it.
                Scrub(-1f, 0.6f);   // back on the marker, but the input is blocked
                TestGame.Run(0.5f);
                Assert.True(moment.IsInRange(Arina.splineObject));
                GardenInputManager.instance.BlockInput(InputManager.BlockReason.CINEMATIC);
                TestGame.Run(4f);
                Assert.False(moment.hasFound);
                GardenInputManager.instance.UnblockInput(InputManager.BlockReason.CINEMATIC);
                TestGame.Run(3.2f);
                Assert.True(moment.hasFound);
            } finally {
                HoldMomentSplineMarker.OnHoldMomentHintAmountChanged -= onHint;
            }
        }
    }
}
