// Stand-in for Rewired's Rewired.ReInput (entry point: players, controllers, connection events).
using System;
using System.Collections.Generic;

namespace Rewired {
    // Always ready. The devices and the players' input come from the host through StandInInput; the frame's
    // input (mouse activity, the last active controller) is taken up on the first access in each frame.
    public static class ReInput {
        public class PlayerHelper {
            internal PlayerHelper() {
            }

            // Players are made on first request and live until the host's Reset.
            public Player GetPlayer(int playerId) {
                Player player;
                if (!StandInInput.players.TryGetValue(playerId, out player)) {
                    player = new Player();
                    StandInInput.players[playerId] = player;
                }
                return player;
            }
        }

        public class ControllerHelper {
            internal ControllerHelper() {
            }

            public IList<Joystick> Joysticks {
                get { return StandInInput.joysticks.AsReadOnly(); }
            }

            public int joystickCount {
                get { return StandInInput.joysticks.Count; }
            }

            public void AddLastActiveControllerChangedDelegate(Action<Controller> callback) {
                StandInInput.lastActiveChanged.Add(callback);
            }

            public void RemoveLastActiveControllerChangedDelegate(Action<Controller> callback) {
                StandInInput.lastActiveChanged.Remove(callback);
            }

            /// <summary>
            /// includeSystemPlayer is ignored: this stub has no system player, so every player made
            /// by GetPlayer drops the joystick.
            /// </summary>
            public void RemoveJoystickFromAllPlayers(Joystick joystick, bool includeSystemPlayer) {
                foreach (Player player in StandInInput.players.Values) player.controllers.joysticks.Remove(joystick);
            }
        }

        static readonly PlayerHelper playerHelper = new PlayerHelper();
        static readonly ControllerHelper controllerHelper = new ControllerHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        /// <summary>
        /// Always true in this stub, while Rewired reports false until it has initialized.
        /// </summary>
        public static bool isReady {
            get { return true; }
        }

        public static PlayerHelper players {
            get {
                StandInInput.Sync();
                return playerHelper;
            }
        }

        public static ControllerHelper controllers {
            get {
                StandInInput.Sync();
                return controllerHelper;
            }
        }

        /// <summary>
        /// The event args carry no details here, while Rewired's name the controller's id and type.
        /// </summary>
        internal static void RaiseConnected() {
            ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs());
        }

        internal static void RaiseDisconnected() {
            ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs());
        }

        internal static void ClearEvents() {
            ControllerConnectedEvent = null;
            ControllerDisconnectedEvent = null;
        }
    }
}
