/*
 * Tests the glitch panel in garden 1, which WalkToThePanel reaches by using the flower and
 * scrubbing stage time to 7. Interact toggles glitch time on and off. While it is on, the scrub
 * axis advances AltTime_Glitch and StageTime stays fixed, and glitch time is held between about 0
 * and 10. Turning it off raises OnDisabledGlitchTime with the end time and a ref value, and a
 * listener can set that value to move where glitch time settles.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The glitch panel hands the scrub axis to glitch time while stage time stands still, and takes it back.</summary>
    public class GlitchTimeTests {
        /// <summary>Lights the lantern at the flower (Act2 opens the way) and walks Arina to the glitch panel.</summary>
        static void WalkToThePanel() {
            Load(1);
            UseTheKeyObject();
            ScrubTo(7f);
        }

        [Fact]
        public void ThePanelTurnsGlitchTimeOnForTheScrubAndOffAgain() {
            WalkToThePanel();
            var camera = CameraController.instance;
            var world = GameObject.Find("GlitchWorld");
            // began counts OnEnabledGlitchTime raisings. The handler is removed right after the
            // press, so the expected count of 1 covers that press alone.
            int began = 0;
            System.Action onBegan = () => began++;
            AltTimeManager.OnEnabledGlitchTime += onBegan;
            try {
                Press(8);
            } finally {
                AltTimeManager.OnEnabledGlitchTime -= onBegan;
            }
            Assert.Equal(1, began);
            Assert.True(AltTimeManager.IsActive);
            Assert.True(InputManager.IsInputBlocked());   // while the camera blends in
            Assert.Equal(Player.GameScenes.GlitchLayer, world.transform.GetChild(0).gameObject.layer);
            // After 0.6 s the camera blend is over: input is free again and the AltTime camera
            // priority has reached 1.
            TestGame.Run(0.6f);
            Assert.False(InputManager.IsInputBlocked());
            Assert.Equal(1f, camera.priorities[CameraPriorityLayer.AltTime], 3);

            float stage = StageTime;
            float glitch = StageTimeManager.GetTime(TimeType.AltTime_Glitch);
            // Two seconds of full forward scrub must move glitch time by 1.5 to 2.1 s, about one
            // second per second with room for frame steps. Stage time must not move to four
            // places.
            Scrub(1f, 2f);
            Assert.Equal(stage, StageTime, 4);
            Assert.InRange(StageTimeManager.GetTime(TimeType.AltTime_Glitch) - glitch, 1.5f, 2.1f);

            float endedAt = -1f;
            // The delegate gets the end time and a ref fudge value. This listener only records the
            // time and leaves fudge untouched.
            AltTimeManager.OnEndedGlitchTimeDelegate onEnded = (float at, ref float fudge) => endedAt = at;
            AltTimeManager.OnDisabledGlitchTime += onEnded;
            try {
                Press(8);
            } finally {
                AltTimeManager.OnDisabledGlitchTime -= onEnded;
            }
            Assert.False(AltTimeManager.IsActive);
            // The end time must exceed the starting glitch time by at least the 1.5 s that the
            // scrub added.
            Assert.True(endedAt > glitch + 1.5f);
            Assert.Equal(0, world.transform.GetChild(0).gameObject.layer);
            TestGame.Run(0.6f);
            Assert.Equal(0f, camera.priorities[CameraPriorityLayer.AltTime], 3);
            // With glitch time off, the same scrub axis drives stage time again.
            Scrub(1f, 1f);
            Assert.True(StageTime > stage + 0.5f);
        }

        [Fact]
        public void GlitchTimeStaysInsideItsBlocksAndSettlesWhereAListenerMovesIt() {
            WalkToThePanel();
            Press(8);
            TestGame.Run(0.6f);
            // Two seconds of backward scrub from the start keeps glitch time near 0, and 15 s
            // forward stops it near 10. Either way it stays inside its block instead of running
            // past an end.
            Scrub(-1f, 2f);
            Assert.InRange(StageTimeManager.GetTime(TimeType.AltTime_Glitch), 0f, 0.15f);
            Scrub(1f, 15f);
            Assert.InRange(StageTimeManager.GetTime(TimeType.AltTime_Glitch), 9.5f, 10.1f);

            // This listener sets fudge to 4, so after the panel is turned off glitch time settles
            // at 4 instead of near 10, where the scrub left it.
            AltTimeManager.OnEndedGlitchTimeDelegate fudgeBack = (float at, ref float fudge) => fudge = 4f;
            AltTimeManager.OnDisabledGlitchTime += fudgeBack;
            try {
                Press(8);
            } finally {
                AltTimeManager.OnDisabledGlitchTime -= fudgeBack;
            }
            TestGame.Run(0.6f);
            Assert.Equal(4f, StageTimeManager.GetTime(TimeType.AltTime_Glitch), 2);
        }
    }
}
