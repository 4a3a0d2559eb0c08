// Stand-in for Unity's UnityEngine.Rendering enums AmbientMode, DefaultReflectionMode and ShadowCastingMode (engine API).
namespace UnityEngine.Rendering {
    public enum AmbientMode {
        Skybox = 0,
        Trilight = 1,
        Flat = 3
    }

    public enum DefaultReflectionMode {
        Skybox = 0
    }

    public enum ShadowCastingMode {
        Off = 0,
        On = 1
    }
}
