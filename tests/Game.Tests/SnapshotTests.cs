/*
 * Plays the snapshot loaded by Load(2), whose stage time has bounds. Scrubbing past a bound is
 * pushed back, and holding button 4 fills a resolution fraction reported through
 * GardenConstellation's static events. A short hold drains back to zero and restores the music. A
 * long enough hold resolves once, completes garden 2, unloads the memory and leaves the map's
 * transition state machine in SailOn. The second test shows the same hold in an ordinary garden
 * does nothing while the resolve button is not interactable.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>A memory's snapshot scrubs within its bounds and is resolved by holding submit, which ends the memory.</summary>
    public class SnapshotTests {
        [Fact]
        public void TheSnapshotScrubsWithinItsBoundsAndHoldingSubmitResolvesItToTheMap() {
            Load(2);
            Assert.Equal(GameStateManager.State.Snapshot, GameStateManager.state);
            // Four seconds of full forward input would pass 2, yet stage time stays within 1.5–2
            // with pushingBack set, so the upper bound pushes back.
            Scrub(1f, 4f);
            Assert.InRange(StageTime, 1.5f, 2f);
            Assert.True(SnapshotInputManager.instance.pushingBack);
            // Three seconds without input draw stage time back from the upper bound to between 0.9
            // and 1.5.
            TestGame.Run(3f);
            Assert.InRange(StageTime, 0.9f, 1.5f);   // drawn back towards the middle
            // Four seconds of full backward input stop at or just above zero, the lower bound.
            Scrub(-1f, 4f);
            Assert.InRange(StageTime, 0f, 0.5f);

            var fractions = new List<float>();
            int resolved = 0;
            System.Action<float> onChanged = f => fractions.Add(f);
            System.Action onResolve = () => resolved++;
            GardenConstellation.OnSnapshotResolutionChanged += onChanged;
            GardenConstellation.OnSnapshotResolve += onResolve;
            try {
                // A short hold drains once released: the music comes back and the rising sound stops.
                Rewired.StandInInput.SetButton(4, true);
                TestGame.Run(1f);
                Rewired.StandInInput.SetButton(4, false);
                TestGame.Run(1.5f);
                Assert.Equal(1f, PlaylistController.InstanceByName("PlaylistControllerConstellationMusic")._playlistVolume);
                Assert.False(StageTimeSoundTests.Voice(Player.GameScenes.SnapshotResolve).IsPlaying);
                Assert.Equal(0f, fractions[fractions.Count - 1]);
                Assert.Equal(0, resolved);
                // Cleared so that the checks after the long hold see only that hold's fractions.
                fractions.Clear();

                // A fresh hold of 2.5 s in all (1 s, then 1.5 s) resolves the snapshot: the end
                // sound is already playing when the button is released.
                Rewired.StandInInput.SetButton(4, true);
                TestGame.Run(1f);
                // Half held: the rising sound plays and the constellation's music is ducked.
                Assert.True(StageTimeSoundTests.Voice(Player.GameScenes.SnapshotResolve).IsPlaying);
                Assert.InRange(PlaylistController.InstanceByName("PlaylistControllerConstellationMusic")._playlistVolume, 0.2f, 0.4f);
                Assert.False(StageTimeSoundTests.Voice(Player.GameScenes.SnapshotResolveEnd).IsPlaying);
                TestGame.Run(1.5f);
                Rewired.StandInInput.SetButton(4, false);
                Assert.True(StageTimeSoundTests.Voice(Player.GameScenes.SnapshotResolveEnd).IsPlaying);
            } finally {
                // The events are static, so the handlers come off in finally even if an assertion
                // failed.
                GardenConstellation.OnSnapshotResolutionChanged -= onChanged;
                GardenConstellation.OnSnapshotResolve -= onResolve;
            }
            // The long hold resolves exactly once and reports more than ten fractions, rising from
            // below 0.1 to at least 1.
            Assert.Equal(1, resolved);
            Assert.True(fractions.Count > 10);
            Assert.True(fractions[0] < 0.1f && fractions[fractions.Count - 1] >= 1f);
            Assert.True(Garden(2).IsComplete);

            // Four more seconds let the map load and the memory scene unload before the state is
            // checked.
            TestGame.Run(4f);
            Assert.Equal(GameStateManager.State.Map, GameStateManager.state);
            Assert.True(SceneManager.GetSceneByName(Player.GameScenes.Map).isLoaded);
            Assert.False(SceneManager.GetSceneByName(Player.GameData.Memory).isLoaded);
            // The map plays the memory's resolve, then sails on to the garden to play next.
            var map = GameLevelsManager.instance.GetComponent<MapStateController>();
            Assert.Equal("SailOn", map.transitionStateMachine.Fsm.ActiveStateName);
        }

        [Fact]
        public void InAGardenTheResolveButtonIsOff() {
            int resolved = 0;
            System.Action onResolve = () => resolved++;
            // Attached before Load, so a resolve fired while the garden loads would be counted
            // too.
            GardenConstellation.OnSnapshotResolve += onResolve;
            try {
                Load(0);
                Assert.False(GardenConstellation.instance.resolveConstellationButton.interactable);
                Rewired.StandInInput.SetButton(4, true);
                // The same 2.5 s as the hold that resolved the snapshot in the first test, yet
                // here it must resolve nothing.
                TestGame.Run(2.5f);
                Rewired.StandInInput.SetButton(4, false);
                Assert.Equal(0, resolved);
                Assert.Equal(GameStateManager.State.Garden, GameStateManager.state);
            } finally {
                GardenConstellation.OnSnapshotResolve -= onResolve;
            }
        }
    }
}
