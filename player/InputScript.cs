using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Player {
    /// <summary>
    /// Plays the input lines one after another, as a controller would be used:
    /// <c>wait S</c>, <c>press ID</c> (Rewired button for one frame), <c>hold ID S</c>,
    /// <c>axis ID VALUE S</c>, <c>button ID down|up</c>, <c>key KEYCODE down|up</c>, <c>mouse X Y</c>, <c>joystick NAME</c> (plug one in),
    /// <c>unplug</c> (the one plugged in last), <c>option NAME [VALUE]</c> (the debug panel: press an SROptions
    /// button or set an option), <c>status</c> (print the state, scene, stage time and characters). Blank lines and lines starting with # are skipped.
    /// </summary>
    public class InputScript {
        readonly Queue<string[]> lines = new Queue<string[]>();
        float busy;            // seconds until the next line may run
        Action release;        // what ends the current press, hold or axis
        readonly Stack<Rewired.Joystick> joysticks = new Stack<Rewired.Joystick>();

        public InputScript(IEnumerable<string> input) {
            foreach (var raw in input) {
                var line = raw.Trim();
                if (line.Length > 0 && !line.StartsWith("#")) {
                    lines.Enqueue(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
        }

        /// <summary>Called once before each frame.</summary>
        public void Tick(float dt) {
            if (busy > 0f) {
                busy -= dt;
                if (busy > 0f) {
                    return;
                }
            }
            if (release != null) {
                release();
                release = null;
            }
            while (busy <= 0f && lines.Count > 0) {
                Run(lines.Dequeue());
            }
        }

        void Run(string[] words) {
            switch (words[0]) {
                case "wait":
                    busy = Number(words[1]);
                    break;
                case "press":
                    Hold(int.Parse(words[1]), 1e-4f);
                    break;
                case "hold":
                    Hold(int.Parse(words[1]), Number(words[2]));
                    break;
                case "axis":
                    int axis = int.Parse(words[1]);
                    Rewired.StandInInput.SetAxis(axis, Number(words[2]));
                    busy = Number(words[3]);
                    release = () => Rewired.StandInInput.SetAxis(axis, 0f);
                    break;
                case "key":
                    KeyCode key;
                    if (Enum.TryParse(words[1], true, out key)) {
                        StandInPlayer.SetKey(key, words.Length < 3 || words[2] == "down");
                    } else {
                        Console.WriteLine("input: unknown key '" + words[1] + "'");
                    }
                    break;
                case "button":
                    Rewired.StandInInput.SetButton(int.Parse(words[1]), words.Length < 3 || words[2] == "down");
                    break;
                case "mouse":
                    StandInPlayer.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0f));
                    break;
                case "joystick":
                    joysticks.Push(Rewired.StandInInput.ConnectJoystick(string.Join(" ", words, 1, words.Length - 1)));
                    break;
                case "unplug":
                    if (joysticks.Count > 0) {
                        Rewired.StandInInput.DisconnectJoystick(joysticks.Pop());
                    }
                    break;
                case "option":
                    try {
                        Option(words[1], words.Length > 2 ? words[2] : null);
                    } catch (System.Reflection.TargetInvocationException e) {
                        Debug.LogException(e.InnerException);   // as Unity logs an exception and goes on
                    }
                    break;
                case "status":
                    Status();
                    break;
                default:
                    Console.WriteLine("input: unknown line '" + string.Join(" ", words) + "'");
                    break;
            }
        }

        void Hold(int button, float seconds) {
            Rewired.StandInInput.SetButton(button, true);
            busy = seconds;
            release = () => Rewired.StandInInput.SetButton(button, false);
        }

        /// <summary>What the debug panel does with a row: a button calls the method, a field sets the property.</summary>
        static void Option(string name, string value) {
            var options = SROptions.Current;
            var property = typeof(SROptions).GetProperty(name);
            if (property != null) {
                var type = property.PropertyType;
                property.SetValue(options, type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
                Console.WriteLine("option: " + name + " = " + property.GetValue(options));
            } else if (typeof(SROptions).GetMethod(name) != null) {
                typeof(SROptions).GetMethod(name).Invoke(options, null);
                Console.WriteLine("option: " + name + "()");
            } else {
                Console.WriteLine("input: unknown option '" + name + "'");
            }
        }

        /// <summary>Prints what a player would see: the state, the active scene, the stage time and where the characters stand.</summary>
        static void Status() {
            var line = string.Format(CultureInfo.InvariantCulture, "status: {0} in {1}, stage time {2:0.00}",
                GameStateManager.state, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, StageTimeManager.GetTime(TimeType.StageTime));
            foreach (var character in Character.characters) {
                if (character != null) {
                    var p = character.transform.position;
                    line += string.Format(CultureInfo.InvariantCulture, ", {0} at ({1:0.0}, {2:0.0}, {3:0.0})", character.name, p.x, p.y, p.z);
                }
            }
            Console.WriteLine(line);
        }

        static float Number(string s) {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
