// Stand-in for the HighlightingSystem asset's renderer, its base, preset and blur directions (draws nothing).
using UnityEngine;

namespace HighlightingSystem {
    public enum BlurDirections { All }

    public struct HighlightingPreset {
        public int downsampleFactor;
        public BlurDirections blurDirections;
    }

    public class HighlightingBase : MonoBehaviour {
        // Takes the shaders the highlighting would draw with; nothing is drawn, so they are not kept.
        public static void Initialize(Shader[] blurCutCompositeShaders, Shader opaqueShader, Shader transparentShader) {
        }

        public int downsampleFactor;
        public BlurDirections blurDirections;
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
