using System;
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The global game state with its FSM broadcasts, and the acts of a garden.</summary>
    public class GameStateTests {
        [Fact]
        public void TheStateFollowsTheGameFromBootThroughTheCinematicIntoTheFirstGarden() {
            TestGame.Boot(1.5f);
            Assert.Equal(GameStateManager.State.Initial_Load, GameStateManager.state);   // the first load is not "Loading"
            var states = new List<GameStateManager.State>();
            Action<GameStateManager.State> record = states.Add;
            // The handler is added only after boot, so Initial_Load is never recorded. The finally
            // takes it off the static event so a failing assert leaves no handler behind for later
            // tests.
            GameStateManager.OnStateChanged += record;
            try {
                TestGame.Run(4f);
                // The names are the FSM states the broadcasts should drive. Right after the
                // new-game press, the machine must already be in State_Cine_Intro.
                var fsm = Listener("State_Menu", "State_Cine_Intro", "State_Loading", "State_Garden");
                var menu = UnityEngine.Object.FindObjectOfType<IntroStartMenu>();
                menu.startButton.onClick.Invoke();
                menu.newGameButton.onClick.Invoke();
                Assert.Equal("State_Cine_Intro", fsm.Fsm.ActiveStateName);
                // Five seconds beyond the cinematic's length leave room for the loading screen to
                // bring the first garden in.
                TestGame.Run(GameScenes.IntroCinematicLength + 5f);

                var first = GameScenes.levels.memories[0].gardens[0];
                // Exactly these four states, in this order: a repeated or skipped state between
                // the menu and the garden fails the test.
                Assert.Equal(new[] { GameStateManager.State.Menu_Start, GameStateManager.State.Cine_Intro,
                                     GameStateManager.State.Loading, GameStateManager.State.Garden }, states);
                Assert.Same(first, GameStateManager.currentGarden);
                Assert.Same(first.memory, GameStateManager.currentMemory);
                Assert.Equal(first.gardenId, Progression.activePlayerData.gameProgression.LastLevelPlayed);
            } finally {
                GameStateManager.OnStateChanged -= record;
            }
        }

        [Fact]
        public void AnActChangeSwitchesObjectsAndMachinesAndIsAnnouncedOnlyWhenItChanges() {
            TestGame.Boot(0.5f);
            var acts = new List<Act>();
            Action<Act> record = acts.Add;
            ActManager.OnActChanged += record;
            try {
                var fsm = Listener("LevelIntro", "Act2", "Act6");
                // The manager is created after subscribing, so its announcement at start is
                // recorded.
                var manager = new GameObject("ActManager").AddComponent<ActManager>();
                var prop = new GameObject("Prop").AddComponent<EnableGameObjectInAct>();
                prop.actsEnabledIn = new[] { Act.Act2 };
                var machine = fsm.gameObject.AddComponent<DisableStateMachineInAct>();
                machine.stateMachine = fsm;
                // One frame lets the new components start in LevelIntro. The prop is off there,
                // since only Act2 enables it.
                TestGame.Run(TestGame.Frame);
                Assert.Equal(new[] { Act.LevelIntro }, acts);   // announced once at start
                Assert.False(prop.gameObject.activeSelf);

                manager.currentAct = Act.Act2;
                // The second identical set must not announce again, or the list would hold three
                // entries.
                manager.currentAct = Act.Act2;
                Assert.Equal(new[] { Act.LevelIntro, Act.Act2 }, acts);
                Assert.Equal(Act.Act2, GameStateManager.currentAct);
                Assert.Equal("Act2", fsm.Fsm.ActiveStateName);
                Assert.True(prop.gameObject.activeSelf);

                // Act6 is not in actsEnabledIn, so the prop turns off. The machine's component
                // turns the FSM off in this act.
                manager.currentAct = Act.Act6;
                Assert.False(prop.gameObject.activeSelf);
                Assert.False(fsm.enabled);
            } finally {
                ActManager.OnActChanged -= record;
            }
        }
    
        [Fact]
        public void TheDebugKeyCombosWorkOnlyWithTheDebuggerOn() {
            TestGame.Boot(0.5f);
            var blocker = new GameObject("Gate").AddComponent<StageTimeBlocker>();
            blocker.isActivated = true;
            StandInPlayer.SetKey(KeyCode.LeftControl, true);
            StandInPlayer.SetKey(KeyCode.LeftAlt, true);
            StandInPlayer.SetKey(KeyCode.B, true);
            TestGame.Run(TestGame.Frame * 2);
            Assert.False(blocker.isActivated);   // the player's Globals have the debugger on, as a development build

            SRDebugger.Settings.Instance.IsEnabled = false;   // the next boot turns it on again
            blocker.isActivated = true;
            // The keys are still held, so the blocker stays activated only because the debugger is
            // now off.
            TestGame.Run(TestGame.Frame * 2);
            Assert.True(blocker.isActivated);
        }
    }
}
