// Stand-in for the HighlightingSystem asset's renderer, its base, preset and blur directions (draws nothing).
using UnityEngine;

namespace HighlightingSystem {
    public enum BlurDirections { Diagonal, Straight, All }

    public struct HighlightingPreset {
        public int downsampleFactor;
        public BlurDirections blurDirections;
    }

    public class HighlightingBase : MonoBehaviour {
        static Shader[] blurCutComposite;
        static Shader opaque;
        static Shader transparent;

        // Keeps the shaders the highlighting would draw with.
        public static void Initialize(Shader[] blurCutCompositeShaders, Shader opaqueShader, Shader transparentShader) {
            blurCutComposite = blurCutCompositeShaders;
            opaque = opaqueShader;
            transparent = transparentShader;
        }

        public int downsampleFactor = 4;
        public BlurDirections blurDirections = BlurDirections.Diagonal;
        public float blurSpread;
        public float blurMinSpread;
    }

    public class HighlightingRenderer : HighlightingBase {
        public void ApplyPreset(HighlightingPreset preset) {
            downsampleFactor = preset.downsampleFactor;
            blurDirections = preset.blurDirections;
        }

        public bool MatchesPreset(HighlightingPreset preset) {
            return downsampleFactor == preset.downsampleFactor && blurDirections == preset.blurDirections;
        }
    }
}
