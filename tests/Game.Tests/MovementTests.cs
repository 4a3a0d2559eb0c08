using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>The characters' places are a function of stage time along the splines, branching at the path's end.</summary>
    public class MovementTests {
        [Fact]
        public void ScrubbingWalksBothCharactersAlongThePathAndRewindingBringsThemBack() {
            Load(0);
            Vector3 arinaStart = Arina.transform.position, frendtStart = Frendt.transform.position;
            ScrubTo(3f);
            // Both walk 2 units a stage second from where they spawned (Arina at 0, Frendt at 2).
            Assert.Equal(2f * StageTime, Arina.transform.position.x, 2);
            Assert.Equal(2f + 2f * StageTime, Frendt.transform.position.x, 2);
            Assert.Equal(Arina.transform.position.x, Arina.splineObject.splineOffset, 3);
            Vector3 there = Arina.transform.position;
            float thereTime = StageTime;

            Scrub(-1f, 3f);
            Assert.Equal(0f, StageTime, 3);
            Assert.Equal(arinaStart, Arina.transform.position);
            Assert.Equal(frendtStart, Frendt.transform.position);

            StageTimeManager.SetTime(TimeType.StageTime, thereTime);
            TestGame.Run(TestGame.Frame);
            Assert.True(Vector3.Distance(there, Arina.transform.position) < 0.05f);
        }

        [Fact]
        public void AtThePathsEndTheFilterSendsThemOntoTheBridgeAndBackOffIt() {
            Load(0);
            UseTheKeyObject();   // the chime (its interaction plays out over 2.2 s)
            var bridge = GameObject.Find("Bridge").GetComponent<Spline>();
            var path = GameObject.Find("Path").GetComponent<Spline>();
            int changed = 0;
            System.Action<StageTimeObjectController> onChanged = c => changed++;
            Arina.controller.OnChangedFuturePath += onChanged;

            // Arina reaches the junction (offset 18) at stage time 9; by 10 she is 2 units along the bridge.
            StageTimeManager.SetTime(TimeType.StageTime, 10f);
            TestGame.Run(TestGame.Frame);
            Assert.Same(bridge, Arina.splineObject.spline);
            Assert.True(Vector3.Distance(new Vector3(18f, 0f, 2f), Arina.transform.position) < 0.05f);
            Assert.Equal(1, changed);
            // Past the bridge's end they stay at it.
            StageTimeManager.SetTime(TimeType.StageTime, 30f);
            TestGame.Run(TestGame.Frame);
            Assert.True(Vector3.Distance(new Vector3(18f, 0f, 6f), Frendt.transform.position) < 0.05f);

            StageTimeManager.SetTime(TimeType.StageTime, 5f);
            TestGame.Run(TestGame.Frame);
            Assert.Same(path, Arina.splineObject.spline);
            Assert.Equal(10f, Arina.transform.position.x, 1);
            Arina.controller.OnChangedFuturePath -= onChanged;
        }
    }
}
