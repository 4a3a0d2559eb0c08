using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Player {
    /// <summary>
    /// Plays the input lines one after another, as a controller would be used:
    /// <c>wait S</c>, <c>press ID</c> (Rewired button for one frame), <c>hold ID S</c>,
    /// <c>axis ID VALUE S</c>, <c>key KEYCODE down|up</c>. Blank lines and lines starting with # are skipped.
    /// </summary>
    public class InputScript {
        readonly Queue<string[]> lines = new Queue<string[]>();
        float busy;            // seconds until the next line may run
        Action release;        // what ends the current press, hold or axis

        public InputScript(IEnumerable<string> input) {
            foreach (var raw in input) {
                var line = raw.Trim();
                if (line.Length > 0 && !line.StartsWith("#")) {
                    lines.Enqueue(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
        }

        public bool Done { get { return lines.Count == 0 && release == null; } }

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
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    StandInPlayer.SetKey(key, words.Length < 3 || words[2] == "down");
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

        static float Number(string s) {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
