using Player;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tests {
    /// <summary>The controller as the menus see it, and a boot to the start menu ready for input.</summary>
    public static class MenuInput {
        public const int Submit = 4, Cancel = 5, Menu = 6;

        /// <summary>Boots until the start menu has faded in and selected its start button.</summary>
        public static IntroStartMenu StartMenu() {
            TestGame.Boot(5.5f);
            return Object.FindObjectOfType<IntroStartMenu>();
        }

        /// <summary>One press, then time for a panel to fade.</summary>
        public static void Press(int button) {
            Rewired.StandInInput.SetButton(button, true);
            TestGame.Run(TestGame.Frame);
            Rewired.StandInInput.SetButton(button, false);
            TestGame.Run(0.4f);
        }

        public static void Hold(int button, float seconds) {
            Rewired.StandInInput.SetButton(button, true);
            TestGame.Run(seconds);
            Rewired.StandInInput.SetButton(button, false);
            TestGame.Run(TestGame.Frame);
        }

        /// <summary>
        /// From the start menu: opens the title menu, its Options row, and the options panel's row
        /// that many steps down from Back (1 Audio, 2 Graphics, 3 Controls, 4 Cheats).
        /// </summary>
        public static void OpenOptions(int row) {
            Press(Submit);
            Down();
            Down();
            Press(Submit);
            for (int i = 0; i < row; i++) {
                Down();
            }
            Press(Submit);
        }

        public static void Down() { Push(GameScenes.UIVertical, -1f); }
        public static void Up() { Push(GameScenes.UIVertical, 1f); }
        public static void Left() { Push(GameScenes.UIHorizontal, -1f); }

        static void Push(int axis, float value) {
            Rewired.StandInInput.SetAxis(axis, value);
            TestGame.Run(TestGame.Frame * 2);
            Rewired.StandInInput.SetAxis(axis, 0f);
            TestGame.Run(TestGame.Frame * 2);
        }

        public static GameObject Selected {
            get { return EventSystem.current.currentSelectedGameObject; }
        }

        /// <summary>The row of that name under the root (a scene's menu holds one of each).</summary>
        public static T Row<T>(Component root, string name) where T : Component {
            foreach (var row in root.GetComponentsInChildren<T>(true)) {
                if (row.name == name) {
                    return row;
                }
            }
            return null;
        }

        /// <summary>An FSM with one state per event, entered whenever that event is broadcast; it outlives scenes.</summary>
        public static PlayMakerFSM Listener(params string[] events) {
            var fsm = new GameObject("Listener").AddComponent<PlayMakerFSM>();
            Object.DontDestroyOnLoad(fsm.gameObject);
            fsm.Fsm.AddState("Idle");
            foreach (var name in events) {
                fsm.Fsm.AddState(name);
                fsm.Fsm.AddGlobalTransition(name, name);
            }
            fsm.Fsm.StartState = "Idle";
            TestGame.Run(TestGame.Frame);
            return fsm;
        }
    }
}
