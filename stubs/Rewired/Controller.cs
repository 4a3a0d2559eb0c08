// Stand-in for Rewired's Rewired.Controller, Joystick, ControllerType and ControllerStatusChangedEventArgs (input devices).
using System;

namespace Rewired {
    public enum ControllerType {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public class Controller {
        internal Controller(ControllerType type, int id, string name) {
            this.type = type;
            this.id = id;
            this.name = name;
        }

        public ControllerType type { get; private set; }
        public int id { get; private set; }
        public string name { get; private set; }
    }

    // A joystick the host connected (StandInInput.ConnectJoystick); every one can vibrate and remembers the
    // motor values last set.
    public class Joystick : Controller {
        internal Joystick(int id, string name) : base(ControllerType.Joystick, id, name) {
        }

        public bool supportsVibration {
            get { return true; }
        }

        public float vibrationLeftMotor { get; private set; }
        public float vibrationRightMotor { get; private set; }

        public void SetVibration(float leftMotorValue, float rightMotorValue) {
            vibrationLeftMotor = leftMotorValue;
            vibrationRightMotor = rightMotorValue;
        }
    }

    public class ControllerStatusChangedEventArgs : EventArgs {
        internal ControllerStatusChangedEventArgs() {
        }
    }
}
