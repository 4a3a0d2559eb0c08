using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Player {
    /// <summary>
    /// The game's start: does what the Unity player and the scene files would do. It registers the
    /// scenes' builders, loads the first scene and runs the frame loop at 60 frames a second for the
    /// number of seconds given as the first argument (default 20). Lines on standard input drive the
    /// controller stand-in (see README.md).
    /// </summary>
    public static class Program {
        const float FrameTime = 1f / 60f;

        public static int Main(string[] args) {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20f;
            var script = new InputScript(Console.IsInputRedirected ? ReadAll() : new List<string>());

            GameScenes.Register();
            StandInPlayer.Start(GameScenes.FirstScene);
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && StandInPlayer.IsRunning; i++) {
                script.Tick(FrameTime);
                StandInPlayer.Step(FrameTime);
            }
            StandInPlayer.Quit();
            return 0;
        }

        static List<string> ReadAll() {
            var lines = new List<string>();
            string line;
            while ((line = Console.In.ReadLine()) != null) {
                lines.Add(line);
            }
            return lines;
        }
    }
}
