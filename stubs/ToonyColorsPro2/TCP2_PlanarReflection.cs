// Stand-in for Toony Colors Pro 2's TCP2_PlanarReflection with the game's shared quality switch (renders nothing).
using UnityEngine;

public class TCP2_PlanarReflection : MonoBehaviour {
    public enum ReflectionQuality { SKYBOX_ONLY, REDUCED, NORMAL }

    public static ReflectionQuality reflectionsEnabled = ReflectionQuality.NORMAL;
}
