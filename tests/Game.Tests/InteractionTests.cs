using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>In an interaction zone the object is outlined and prompted, and the interact button uses it.</summary>
    public class InteractionTests {
        [Fact]
        public void InTheChimesZoneTheInteractButtonStrikesItAndItsInteractionPlaysOutOverStageTime() {
            Load(0);
            var chime = Object.FindObjectOfType<InteractiveChime>();
            var prompt = Object.FindObjectOfType<InteractiveTutorialGUI>();
            ScrubTo(3f);   // Arina at the chime (offset 6)
            float before = StageTime;
            Assert.True(chime.isInteractive);
            Assert.True(prompt.IsShowing);
            Assert.True(chime.GetComponent<ObjectOutliner>().outlineColor.a > 0.5f);

            InputManager.Interaction handled = InputManager.Interaction.SUBMIT;
            System.Action<InputManager.Interaction> onHandled = i => handled = i;
            InputManager.OnGlobalActionButtonHandled += onHandled;
            Press(8);
            InputManager.OnGlobalActionButtonHandled -= onHandled;
            Assert.Equal(InputManager.Interaction.INTERACT, handled);
            Assert.True(chime.isInteracting);
            Assert.True(InputManager.IsInputBlocked());

            // The interaction plays stage time forward, holds and returns; meanwhile scrubbing is slowed.
            float furthest = before;
            float slowest = 1f;
            for (int i = 0; i < 150; i++) {
                TestGame.Run(TestGame.Frame);
                furthest = Mathf.Max(furthest, StageTime);
                slowest = Mathf.Min(slowest, GardenInputManager.instance.GetActiveSpeedMultiplier());
            }
            Assert.True(furthest > before + 0.5f);
            Assert.Equal(before, StageTime, 2);
            Assert.Equal(0.5f, slowest, 2);
            Assert.False(chime.isInteracting);
            Assert.False(InputManager.IsInputBlocked());
            Assert.Equal(Act.Act2, ActManager.instance.currentAct);
            TestGame.Run(0.5f);
            Assert.Equal(1f, GardenInputManager.instance.GetActiveSpeedMultiplier(), 2);
        }

        [Fact]
        public void OutOfReachNothingIsOfferedAndTheButtonGoesUnhandled() {
            Load(0);
            var chime = Object.FindObjectOfType<InteractiveChime>();
            var prompt = Object.FindObjectOfType<InteractiveTutorialGUI>();
            ScrubTo(1.5f);   // Arina at 3, Frendt at 5: the zone (5.5 to 6.5 at full strength) is ahead of both
            Assert.False(chime.isInteractive);
            Assert.False(prompt.IsShowing);

            InputManager.Interaction notHandled = InputManager.Interaction.SUBMIT;
            System.Action<InputManager.Interaction> onNotHandled = i => notHandled = i;
            InputManager.OnGlobalActionButtonNotHandled += onNotHandled;
            Press(8);
            InputManager.OnGlobalActionButtonNotHandled -= onNotHandled;
            Assert.Equal(InputManager.Interaction.INTERACT, notHandled);
            Assert.Equal(Act.Act1, ActManager.instance.currentAct);

            // Walked into the zone and out the far side, the offer and the prompt come and go.
            ScrubTo(3f);
            Assert.True(prompt.IsShowing);
            ScrubTo(3.5f);
            Assert.False(chime.isInteractive);
            Assert.False(prompt.IsShowing);
        }
    }
}
