// Stand-in for Unity's UnityEngine.Screen, Resolution and Cursor (engine API: hold what is set, show nothing).
namespace UnityEngine {
    public struct Resolution {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        // A fixed list of display modes, smallest first as Unity lists them.
        public static Resolution[] resolutions => new[] {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 2560, height = 1440 },
            new Resolution { width = 3840, height = 2160 }
        };

        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) {
            SetResolution(width, height, fullscreen);
        }
    }

    public static class Cursor {
        public static bool visible { get; set; } = true;
    }
}
