// Host-side input for the Rewired stand-in (not Rewired's own API): used by the player program and the tests only.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired {
    // The host sets action values and connects joysticks here; every Rewired player reads them.
    // Frames are UnityEngine.Time.frameCount: a button change made during frame N (or between frames N and
    // N+1) shows from frame N+1 on, so a press reads as down (and a release as up) during that one frame.
    // Axis values show at once. Host input counts as coming from the first connected joystick, else from the
    // keyboard; mouse movement or a held mouse button (UnityEngine.Input) makes the mouse the last active
    // controller. The last active controller changes, with its callbacks, on the first Rewired access of a frame.
    public static class StandInInput {
        class ButtonState {
            public bool before;
            public bool target;
            public int changeFrame;
            public float pressTime;

            public bool Visible(int frame) {
                return frame >= changeFrame ? target : before;
            }
        }

        static readonly Dictionary<int, ButtonState> buttons = new Dictionary<int, ButtonState>();
        static readonly Dictionary<int, float> axes = new Dictionary<int, float>();
        internal static readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        internal static readonly List<Joystick> joysticks = new List<Joystick>();
        internal static readonly List<Action<Controller>> lastActiveChanged = new List<Action<Controller>>();
        static readonly Controller keyboard = new Controller(ControllerType.Keyboard, 0, "Keyboard");
        static readonly Controller mouse = new Controller(ControllerType.Mouse, 0, "Mouse");
        static int nextJoystickId;
        static Controller lastActive;
        static Controller pendingActive;
        static int pendingFrame;
        static int syncedFrame = -1;
        static bool mouseSeen;
        static Vector3 lastMousePosition;

        public static void SetAxis(int actionId, float value) {
            axes[actionId] = value;
            if (value != 0f) MarkActive();
        }

        public static void SetButton(int actionId, bool pressed) {
            int frame = Time.frameCount;
            ButtonState state;
            if (!buttons.TryGetValue(actionId, out state)) {
                state = new ButtonState();
                buttons[actionId] = state;
            }
            if (state.changeFrame > frame) {
                // A change already waits for the next frame: only where it lands changes.
                if (pressed && !state.target) state.pressTime = Time.unscaledTime;
                state.target = pressed;
            } else {
                if (state.target == pressed) return;
                state.before = state.target;
                state.target = pressed;
                state.changeFrame = frame + 1;
                if (pressed) state.pressTime = Time.unscaledTime;
            }
            if (pressed) MarkActive();
        }

        public static Joystick ConnectJoystick(string name) {
            var joystick = new Joystick(nextJoystickId++, name);
            joysticks.Add(joystick);
            ReInput.RaiseConnected();
            return joystick;
        }

        public static void DisconnectJoystick(Joystick joystick) {
            if (!joysticks.Remove(joystick)) return;
            foreach (Player player in players.Values) player.controllers.joysticks.Remove(joystick);
            if (pendingActive == joystick) pendingActive = null;
            ReInput.RaiseDisconnected();
        }

        // Clears input, devices, players, callbacks and events (for tests, next to StandInPlayer.Reset).
        public static void Reset() {
            buttons.Clear();
            axes.Clear();
            players.Clear();
            joysticks.Clear();
            lastActiveChanged.Clear();
            ReInput.ClearEvents();
            nextJoystickId = 0;
            lastActive = null;
            pendingActive = null;
            pendingFrame = 0;
            syncedFrame = -1;
            mouseSeen = false;
        }

        static void MarkActive() {
            pendingActive = joysticks.Count > 0 ? joysticks[0] : keyboard;
            pendingFrame = Time.frameCount + 1;
        }

        internal static void Sync() {
            int frame = Time.frameCount;
            if (frame == syncedFrame) return;
            syncedFrame = frame;
            Controller active = null;
            Vector3 mousePosition = Input.mousePosition;
            if ((mouseSeen && mousePosition != lastMousePosition) ||
                Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2)) {
                active = mouse;
            }
            lastMousePosition = mousePosition;
            mouseSeen = true;
            if (pendingActive != null && frame >= pendingFrame) {
                active = pendingActive;
                pendingActive = null;
            }
            if (active != null && active != lastActive) {
                lastActive = active;
                foreach (Action<Controller> callback in lastActiveChanged.ToArray()) callback(active);
            }
        }

        internal static float Axis(int actionId) {
            Sync();
            float value;
            return axes.TryGetValue(actionId, out value) ? value : 0f;
        }

        internal static bool Button(int actionId) {
            Sync();
            ButtonState state;
            return buttons.TryGetValue(actionId, out state) && state.Visible(Time.frameCount);
        }

        internal static bool ButtonDown(int actionId) {
            Sync();
            ButtonState state;
            return buttons.TryGetValue(actionId, out state) && Time.frameCount == state.changeFrame && state.target && !state.before;
        }

        internal static bool ButtonUp(int actionId) {
            Sync();
            ButtonState state;
            return buttons.TryGetValue(actionId, out state) && Time.frameCount == state.changeFrame && !state.target && state.before;
        }

        internal static float ButtonTimePressed(int actionId) {
            Sync();
            ButtonState state;
            if (!buttons.TryGetValue(actionId, out state) || !state.Visible(Time.frameCount)) return 0f;
            return Time.unscaledTime - state.pressTime;
        }

        internal static bool AnyButton() {
            Sync();
            foreach (ButtonState state in buttons.Values) {
                if (state.Visible(Time.frameCount)) return true;
            }
            return false;
        }
    }
}
