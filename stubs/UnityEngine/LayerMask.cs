// Stand-in for Unity's UnityEngine.LayerMask (engine API).
using System;

namespace UnityEngine {
    [Serializable]
    public struct LayerMask {
        int m_Mask;

        // Unity's built-in layer names; the project's own layers are set in the editor and not known here.
        static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public int value => m_Mask;

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layerNames, layerName);

        public static int GetMask(params string[] layerNames) {
            int mask = 0;
            foreach (string name in layerNames) {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
