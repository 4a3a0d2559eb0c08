// Stand-in for Unity's UnityEngine.QualitySettings and its enums ShadowQuality, ShadowResolution, ShadowProjection and
// AnisotropicFiltering (engine API: holds what is set).
namespace UnityEngine {
    public enum ShadowQuality {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public enum ShadowResolution {
        Low = 0,
        Medium = 1,
        High = 2,
        VeryHigh = 3
    }

    public enum ShadowProjection {
        CloseFit = 0,
        StableFit = 1
    }

    public enum AnisotropicFiltering {
        Disable = 0,
        Enable = 1,
        ForceEnable = 2
    }

    public static class QualitySettings {
        static int level = 3;

        // Unity's default quality levels; a project's own list is set in its editor settings, not here.
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
        public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;
        public static float shadowDistance { get; set; } = 40f;
        public static int antiAliasing { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
            if (index >= 0 && index < names.Length) level = index;
        }
    }
}
