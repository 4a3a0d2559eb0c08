/*
 * Checks the game's PlayMaker actions by running them in FSM states. It uses the garden's own
 * audio FSM when the chime is struck, and FSMs built in each test through Machine, which adds the
 * states and transitions and then runs one frame. Tests move stage time with ScrubTo and Scrub,
 * then read back the FSM's active state, input blocking, stage time, the audio target and the
 * playlists. Handlers added to static shake events are removed in finally blocks so they do not
 * carry over into later tests.
 */
using System;
using DarkTonic.MasterAudio;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The game's PlayMaker actions in the states of FSMs, the garden's own and ones built here.</summary>
    public class PlayMakerActionTests {
        /// <summary>A designer's FSM on a new object of the active scene, started on the next frame.</summary>
        static Fsm Machine(Action<Fsm> build) {
            // The object goes into whichever scene is active, so it is unloaded with that scene,
            // unlike MenuInput.Listener, which is kept across loads.
            var fsm = new GameObject("TestFsm").AddComponent<PlayMakerFSM>();
            build(fsm.Fsm);
            // One frame lets the component start the FSM that build set up before the test reads
            // it.
            TestGame.Run(TestGame.Frame);
            return fsm.Fsm;
        }

        [Fact]
        public void StrikingTheChimeTakesTheGardensAudioFsmToItsStingShakeAndMix() {
            Load(0);
            var audio = GameObject.Find("AudioSequence").GetComponent<PlayMakerFSM>().Fsm;
            Assert.Equal("Garden", audio.ActiveStateName);
            // Counts shakes started and ended through the static events, so one strike of the
            // chime must show up as exactly one of each.
            int shakes = 0, ended = 0;
            Action<ShakeCameraSettings> onShake = s => shakes++, onEnded = s => ended++;
            ShakeCameraSettings.OnShakeStarted += onShake;
            ShakeCameraSettings.OnShakeEnded += onEnded;
            try {
                ScrubTo(3f);
                Press(8);
                Assert.Equal("Struck", audio.ActiveStateName);
                Assert.True(MasterAudio.FindGroupTransform(GameScenes.ChimeSting).GetComponentInChildren<SoundGroupVariation>().IsPlaying);
                Assert.Same(GameScenes.StruckSnapshot, AudioManager.instance.targetSnapshot);
                Assert.Equal(1, shakes);
                // 0.6 s is long enough for the shake started by the strike to end.
                TestGame.Run(0.6f);
                Assert.Equal(1, ended);
            } finally {
                ShakeCameraSettings.OnShakeStarted -= onShake;
                ShakeCameraSettings.OnShakeEnded -= onEnded;
            }
        }

        [Fact]
        public void ACinematicStateBlocksInputEasesTimeToItsEndAndThenTheActIsTested() {
            Load(0);
            // Stage time 1 is still Act1, the act the Check state compares against.
            ScrubTo(1f);   // Act1
            var fsm = Machine(f => {
                f.AddState("Cinematic",
                    new InputBlocking { blocks = new FsmBool(true), resetOnExit = true },
                    GameScenes.Action<CinematicToTime>(a => {
                        a.endTime = new FsmFloat(3f);
                        a.onFinishedEvent = FsmEvent.GetFsmEvent("DONE");
                    }));
                // The same FsmEnum is written by GetCurrentAct and read by TestAct, so the current
                // act passes between the two actions through it.
                var act = new FsmEnum();
                f.AddState("Check", new GetCurrentAct { actValue = act },
                    new TestAct { actValue = new FsmEnum { Value = Act.Act1 }, testValue = act, actEqual = FsmEvent.GetFsmEvent("SAME"), actDifferent = FsmEvent.GetFsmEvent("OTHER") });
                f.AddState("Same");
                f.AddState("Other");
                // CinematicToTime raises DONE when stage time reaches 3, moving to Check, which
                // raises SAME or OTHER.
                f.AddTransition("Cinematic", "DONE", "Check");
                f.AddTransition("Check", "SAME", "Same");
                f.AddTransition("Check", "OTHER", "Other");
            });
            // The block is already on after the single frame Machine runs in Cinematic.
            Assert.True(InputManager.IsInputBlocked());

            // The backward scrub is ignored while input is blocked, so stage time keeps easing
            // forward into the 1.5 to 2.9 range.
            Scrub(-1f, 1f);   // the controller is not heard
            Assert.InRange(StageTime, 1.5f, 2.9f);
            TestGame.Run(1.5f);
            Assert.Equal(3f, StageTime, 2);
            Assert.Equal("Same", fsm.ActiveStateName);
            // resetOnExit lifts the block once the FSM leaves Cinematic.
            Assert.False(InputManager.IsInputBlocked());
        }

        [Fact]
        public void ABlockTimeStateHoldsTheScrubUntilAnotherRemovesItsBlock() {
            Load(0);
            var fsm = Machine(f => {
                f.AddState("Blocked", GameScenes.Action<BlockTime>(a => {
                    // Blocks forward time at stage time 2 under the ID that the Open state's
                    // unblock also uses.
                    a.timeOfBock = new FsmFloat(2f);
                    a.blockForwards = new FsmBool(true);
                    a.blockID = new FsmString("PlayMakerTestGate");
                }));
                f.AddState("Open", GameScenes.Action<BlockTime>(a => {
                    a.type = BlockTime.Type.UnblockTime;
                    a.blockID = new FsmString("PlayMakerTestGate");
                }));
                f.AddTransition("Blocked", "OPEN", "Open");
            });
            // A 3 s forward scrub stops near 2 instead of reaching 3.
            Scrub(1f, 3f);
            Assert.InRange(StageTime, 1.5f, 2.5f);

            // OPEN moves the FSM to the state that removes the block with the same ID, after which
            // a 1 s forward scrub gets past 2.6.
            fsm.Event("OPEN");
            Scrub(1f, 1f);
            Assert.True(StageTime > 2.6f);
        }

        [Fact]
        public void OutsideAGardenInputBlockingAndAnUnnamedPlaylistChangeOnlyWarnAndFinish() {
            // 4 s of boot reaches the start menu, where there is no input manager.
            TestGame.Boot(4f);   // the start menu: no input manager
            var before = PlaylistController.InstanceByName("PlaylistControllerGardenMusic").PlaylistName;
            var fsm = Machine(f => {
                // Blocking with no input manager and a playlist change that names no playlist only
                // warn, so Start still finishes and the FSM reaches End through Music by the time
                // Machine returns.
                f.AddState("Start", new InputBlocking { blocks = new FsmBool(true) },
                    GameScenes.Action<MasterAudioPlaylistChangePlaylist>(a => a.playlistControllerName = "PlaylistControllerGardenMusic"));
                f.AddState("Music", GameScenes.Action<MasterAudioPlaylistChangePlaylist>(a => {
                    a.playlistControllerName = "PlaylistControllerGardenMusic";
                    a.playlistName = "GardenMusic";
                }));
                f.AddState("End");
                f.AddTransition("Start", "FINISHED", "Music");
                f.AddTransition("Music", "FINISHED", "End");
            });
            Assert.Equal("End", fsm.ActiveStateName);
            Assert.False(InputManager.IsInputBlocked());
            // The controller was not on GardenMusic before, so the last assert shows that the
            // Music state's change took effect.
            Assert.NotEqual("GardenMusic", before);
            Assert.Equal("GardenMusic", PlaylistController.InstanceByName("PlaylistControllerGardenMusic").PlaylistName);
        }
    }
}
