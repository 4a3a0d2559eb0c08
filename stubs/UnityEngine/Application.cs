// Stand-in for Unity's UnityEngine.Application and UnityEngine.RuntimePlatform (engine API).
using System.IO;

namespace UnityEngine {
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, PS4 = 25, XboxOne = 27, Switch = 32 }

    public static class Application {
        internal static string persistentPath;   // set by the host (StandInPlayer.SetPersistentDataPath), else a temp folder
        internal static bool quitRequested;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Always LinuxPlayer, unlike Unity, which reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        internal static string persistentDataPath {
            get {
                if (persistentPath == null) {
                    persistentPath = Path.Combine(Path.GetTempPath(), "standin-player", "persistent");
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
        }

        /// <summary>
        /// Only sets a flag; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        internal static void Reset() {
            quitRequested = false;
            targetFrameRate = -1;
            persistentPath = null;
        }
    }
}
