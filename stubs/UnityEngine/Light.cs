// Stand-in for Unity's UnityEngine.Light, LightType, LightProbes, LightmapData, LightmapSettings, LightmapsMode,
// RenderSettings and FogMode (engine API: hold what is set, light nothing).
using UnityEngine.Rendering;

namespace UnityEngine {
    public enum LightType {
        Directional = 1,
        Point = 2
    }

    public class Light : Behaviour {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    /// <summary>
    /// Unlike Unity's LightProbes, which holds probe positions and baked data, this stub carries no
    /// probe data.
    /// </summary>
    public sealed class LightProbes : Object {
    }

    /// <summary>
    /// Unlike Unity's LightmapData, which carries the lightmap colour and direction textures, this
    /// stub holds no textures.
    /// </summary>
    public sealed class LightmapData {
    }

    public enum LightmapsMode {
        CombinedDirectional = 1
    }

    public static class LightmapSettings {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.CombinedDirectional;
        public static LightProbes lightProbes { get; set; }
    }

    public enum FogMode {
        ExponentialSquared = 3
    }

    public static class RenderSettings {
        public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;
        public static float ambientIntensity { get; set; } = 1f;
        public static Color ambientLight { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
        public static Color ambientEquatorColor { get; set; } = new Color(0.114f, 0.125f, 0.133f, 1f);
        public static Color ambientGroundColor { get; set; } = new Color(0.047f, 0.043f, 0.035f, 1f);
        public static Color subtractiveShadowColor { get; set; } = new Color(0.42f, 0.478f, 0.627f, 1f);
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static int reflectionBounces { get; set; } = 1;
        public static float reflectionIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
        public static Cubemap customReflection { get; set; }
        public static DefaultReflectionMode defaultReflectionMode { get; set; } = DefaultReflectionMode.Skybox;
        public static int defaultReflectionResolution { get; set; } = 128;
    }
}
