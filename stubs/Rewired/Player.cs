// Stand-in for Rewired's Rewired.Player (one player's actions by id and the controllers it holds).
using System.Collections.Generic;

namespace Rewired {
    // Reads the action values the host set through StandInInput; a player that is not playing reads nothing.
    public class Player {
        public class ControllerHelper {
            internal readonly List<Joystick> joysticks = new List<Joystick>();
            readonly Player owner;

            internal ControllerHelper(Player owner) {
                this.owner = owner;
            }

            public int joystickCount {
                get { return joysticks.Count; }
            }

            public IList<Joystick> Joysticks {
                get { return joysticks.AsReadOnly(); }
            }

            public Controller GetController(ControllerType controllerType, int controllerId) {
                return joysticks.Find(j => j.type == controllerType && j.id == controllerId);
            }

            // Only connected joysticks can be assigned.
            public void AddController(ControllerType controllerType, int controllerId, bool removeFromOtherPlayers) {
                if (controllerType != ControllerType.Joystick) return;
                Joystick joystick = StandInInput.joysticks.Find(j => j.id == controllerId);
                if (joystick == null) return;
                if (removeFromOtherPlayers) {
                    foreach (Player player in StandInInput.players.Values) {
                        if (player != owner) player.controllers.joysticks.Remove(joystick);
                    }
                }
                if (!joysticks.Contains(joystick)) joysticks.Add(joystick);
            }

            public void ClearAllControllers() {
                joysticks.Clear();
            }
        }

        internal Player() {
            controllers = new ControllerHelper(this);
        }

        public bool isPlaying { get; set; } = true;

        public ControllerHelper controllers { get; private set; }

        /// <summary>
        /// Every player reads the same host-set action values, whatever controllers it holds,
        /// unlike Rewired, where a player's input comes from the controllers assigned to it.
        /// </summary>
        public float GetAxis(int actionId) {
            return isPlaying ? StandInInput.Axis(actionId) : 0f;
        }

        public bool GetButton(int actionId) {
            return isPlaying && StandInInput.Button(actionId);
        }

        public bool GetButtonDown(int actionId) {
            return isPlaying && StandInInput.ButtonDown(actionId);
        }

        public bool GetButtonUp(int actionId) {
            return isPlaying && StandInInput.ButtonUp(actionId);
        }

        public float GetButtonTimePressed(int actionId) {
            return isPlaying ? StandInInput.ButtonTimePressed(actionId) : 0f;
        }

        public bool GetAnyButton() {
            return isPlaying && StandInInput.AnyButton();
        }
    }
}
