using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>Scenery whose state is a function of stage time, so it rewinds with the scrub.</summary>
    public class TimeDrivenObjectTests {
        [Fact]
        public void TheWindmillAndTheTreeFollowTheScrubBothWays() {
            Load(0);
            var windmill = GameObject.Find("Windmill").transform;
            var tree = Object.FindObjectOfType<SimpleStageTimeAnimator>();
            ScrubTo(1.5f);
            float t = StageTime;
            Assert.True(Quaternion.Angle(Quaternion.AngleAxis(30f * t, Vector3.forward), windmill.localRotation) < 0.5f);
            Assert.Equal(t - 1f, tree.normalisedTime, 2);   // a one-second sway from stage time 1

            Scrub(-1f, 0.6f);
            TestGame.Run(0.5f);
            t = StageTime;
            Assert.InRange(t, 0.2f, 0.9f);
            Assert.True(Quaternion.Angle(Quaternion.AngleAxis(30f * t, Vector3.forward), windmill.localRotation) < 0.5f);
            Assert.Equal(0f, tree.normalisedTime);   // held at its start before stage time 1
        }

        [Fact]
        public void TheClockCountsOnlyTheTimeTravelledInsideItsRange() {
            Load(0);
            var clock = Object.FindObjectOfType<TimeAccumulator>();
            float lastDelta = 0f;
            int changes = 0;
            clock.OnChanged += (total, delta) => { changes++; lastDelta = delta; };
            ScrubTo(0.8f);
            TestGame.Run(1f);   // a still clock counts nothing
            Assert.Equal(0, changes);
            Assert.Equal(0f, clock.accumulated);

            ScrubTo(3.5f);       // through 1 to 3 and beyond (the frame that leaves the range is not counted)
            Assert.InRange(clock.accumulated, 1.95f, 2f);
            float there = clock.accumulated;
            Scrub(-1f, 0.4f);    // back to about 2.5: from 3 down to there
            TestGame.Run(0.5f);
            Assert.True(lastDelta < 0f);
            Assert.Equal(there + (3f - StageTime), clock.accumulated, 2);
        }
    }
}
