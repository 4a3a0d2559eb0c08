using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>The scrub axis moves the garden's stage time, smoothed, and a blocker holds and pushes it back.</summary>
    public class ScrubbingTests {
        [Fact]
        public void TheScrubAxisMovesStageTimeForwardsAndBackAndGlobalTimeCountsBoth() {
            Load(0);
            int began = 0, finished = 0;
            System.Action onBegin = () => began++, onFinish = () => finished++;
            InputManager.OnInputBegin += onBegin;
            InputManager.OnInputFinish += onFinish;
            try {
                Scrub(1f, 2f);
                TestGame.Run(1f);
                float forwards = StageTime;
                // Full forward input is 1 stage second a second; the smoothing (0.15 s) lags at the start
                // and runs out after the release.
                Assert.InRange(forwards, 1.9f, 2.1f);
                Assert.Equal(forwards, StageTimeManager.GetTime(TimeType.GlobalTime), 3);

                Scrub(-1f, 0.5f);
                TestGame.Run(1f);
                float back = forwards - StageTime;
                // Backwards runs at 1.5 a second: about 0.75 for half a second.
                Assert.InRange(back, 0.65f, 0.85f);
                Assert.Equal(forwards + back, StageTimeManager.GetTime(TimeType.GlobalTime), 2);
                Assert.Equal(2, began);
                Assert.Equal(2, finished);
            } finally {
                InputManager.OnInputBegin -= onBegin;
                InputManager.OnInputFinish -= onFinish;
            }
        }

        [Fact]
        public void TheBlockerHoldsStageTimeAtItsLimitAndPushesItBackWhenLetGo() {
            Load(0);
            // Frendt, two units ahead, reaches the blocker (offset 10) at stage time 4: the hard limit;
            // the soft limit lies its block time (0.5) before.
            Scrub(1f, 8f);
            Assert.InRange(StageTime, 3.7f, 4f);
            Assert.True(GardenInputManager.GetElasticStrength() < 0f);
            TestGame.Run(3f);
            Assert.InRange(StageTime, 3.49f, 3.52f);
        }

        [Fact]
        public void ScrubbingBeforeTheStartOrWhileInputIsBlockedLeavesStageTimeAlone() {
            Load(0);
            Scrub(-1f, 1f);
            Assert.Equal(0f, StageTime, 3);

            GardenInputManager.instance.BlockInput(InputManager.BlockReason.CINEMATIC);
            Scrub(1f, 1f);
            Assert.Equal(0f, StageTime, 3);
            Assert.Equal(0f, GardenInputManager.instance.currentInputSpeed);

            GardenInputManager.instance.UnblockInput(InputManager.BlockReason.CINEMATIC);
            Scrub(1f, 1f);
            Assert.True(StageTime > 0.7f);
        }
    }
}
