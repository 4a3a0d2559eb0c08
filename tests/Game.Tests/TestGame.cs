using System.IO;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {
    /// <summary>
    /// Starts the game as the player does, from a clean stand-in and with the game's own statics that
    /// survive scene changes put back as a new process would have them.
    /// </summary>
    public static class TestGame {
        public const float Frame = 1f / 60f;

        /// <summary>The save folder of the running game (a new one at each Reset, kept by Restart).</summary>
        public static string Saves { get; private set; }

        public static void Reset() {
            Reset(Directory.CreateTempSubdirectory("game-tests").FullName);
        }

        static void Reset(string saves) {
            StandInPlayer.Reset();
            Rewired.StandInInput.Reset();
            Saves = saves;
            StandInPlayer.SetPersistentDataPath(saves);
            SetStatic(typeof(GameStateManager), "_state", GameStateManager.State.Initial_Load);
            SetStatic(typeof(GameLoadingScreen), "scenesToLoad", null);
            SetStatic(typeof(LevelSequenceList), "hasLoadedGlobals", false);
            SetStatic(typeof(UnlockFinishGameAchievement), "IsFinishGameAchievementPending", false);   // set by a finale, never cleared
            SetStatic(typeof(BigHairCheat), "_enableMassiveHair", false);   // the cheats are static switches
            SetStatic(typeof(InputManager), "_enableSpeedHacks", false);
            foreach (var style in new[] { "_lastActiveInput", "_activeJoystick", "_activeInputStyle" }) {
                SetStatic(typeof(ActiveControllerUI), style, InputStyle.Unknown);   // the control style outlives its component
            }
            SetStatic(typeof(SROptions), "defaultWidth", 0);   // the debug panel's screen size, taken once
            SetStatic(typeof(SROptions), "defaultHeight", 0);
            SetStatic(typeof(SROptions), "res", SROptions.ScreenResolution.Normal);
        }

        /// <summary>Boots from the first scene and runs the given seconds of frames.</summary>
        public static void Boot(float seconds) {
            Reset();
            Start(seconds);
        }

        /// <summary>Quits (which saves the preferences) and boots again on the same saves, as a player on one machine.</summary>
        public static void Restart(float seconds) {
            StandInPlayer.Quit();
            Reset(Saves);
            Start(seconds);
        }

        static void Start(float seconds) {
            GameScenes.Register();
            StandInPlayer.Start(GameScenes.FirstScene);
            Run(seconds);
        }

        public static void Run(float seconds) {
            StandInPlayer.Run(seconds, Frame);
        }

        static void SetStatic(System.Type type, string field, object value) {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }
    }
}
