using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>A recorded fall is played back from stage time, so it rewinds and replays exactly.</summary>
    public class PhysicsRewindTests {
        static Vector3 Recorded(float stageTime) {
            return Player.GameData.CrateFall.CalculateAtTime(stageTime - Player.GameScenes.CrateFallsAt).pos;
        }

        [Fact]
        public void TheCrateFallsAsStageTimePassesItsStartAndRewindsToTheSamePlaces() {
            Load(0);
            var crate = GameObject.Find("Crate");
            var body = crate.GetComponent<Rigidbody>();
            Assert.Null(crate.GetComponent<Joint>());   // the joints go and the body no longer collides
            Assert.False(body.detectCollisions);
            Assert.Equal(Player.GameData.CrateFall.transformHistory[0].pos, crate.transform.position);

            ScrubTo(2.25f);   // about half way down, 0.4 s into the fall
            float t = StageTime;
            Assert.Equal(Recorded(t), crate.transform.position);
            Assert.True(crate.transform.position.y < 1.5f && crate.transform.position.y > 0.5f);
            Vector3 there = crate.transform.position;

            Scrub(-1f, 0.5f);
            TestGame.Run(0.5f);
            Assert.Equal(Recorded(StageTime), crate.transform.position);
            Assert.True(crate.transform.position.y > there.y);   // back up towards the ledge

            StageTimeManager.SetTime(TimeType.StageTime, t);
            TestGame.Run(TestGame.Frame);
            Assert.True(Vector3.Distance(there, crate.transform.position) < 0.01f);
        }

        [Fact]
        public void BeforeItsStartTheCrateWaitsOnTheLedgeAndAfterTheRecordingItRests() {
            Load(0);
            var crate = GameObject.Find("Crate");
            var fall = Player.GameData.CrateFall.transformHistory;
            ScrubTo(1.8f);
            Assert.Equal(fall[0].pos, crate.transform.position);
            ScrubTo(3.5f);   // the recording is 1.2 s long
            Assert.Equal(fall[fall.Length - 1].pos, crate.transform.position);
            Assert.Equal(0f, crate.transform.position.y, 3);
        }
    }
}
