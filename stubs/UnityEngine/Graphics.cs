// Stand-in for Unity's UnityEngine.Graphics, GL, GUI, ScaleMode, Gizmos, GeometryUtility and StaticBatchingUtility
// (engine API: draw nothing; the frustum test is real).
namespace UnityEngine {
    public static class Graphics {
        public static void Blit(Texture source, RenderTexture dest) {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat) {
        }
    }

    public static class GL {
        public static void ClearWithSkybox(bool clearDepth, Camera camera) {
        }
    }

    public enum ScaleMode {
        StretchToFill = 0
    }

    public static class GUI {
        public static string TextArea(Rect position, string text) { return text; }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
        }
    }

    public static class Gizmos {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) {
        }

        public static void DrawRay(Vector3 from, Vector3 direction) {
        }

        public static void DrawCube(Vector3 center, Vector3 size) {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size) {
        }

        public static void DrawSphere(Vector3 center, float radius) {
        }

        public static void DrawWireSphere(Vector3 center, float radius) {
        }

        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) {
        }
    }

    public static class GeometryUtility {
        // False when the box lies wholly behind any one plane (planes face inwards).
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane p in planes) {
                Vector3 n = p.normal;
                float reach = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
                if (p.GetDistanceToPoint(c) + reach < 0f) return false;
            }
            return true;
        }

        // The six frustum planes (left, right, bottom, top, near, far) of a world-to-clip matrix, facing inwards and
        // normalised; callers look it up by name through reflection.
        static void Internal_ExtractPlanes(Plane[] planes, Matrix4x4 worldToProjectionMatrix) {
            Matrix4x4 m = worldToProjectionMatrix;
            for (int i = 0; i < 6; i++) {
                int row = i / 2;
                float sign = i % 2 == 0 ? 1f : -1f;
                var n = new Vector3(m[3, 0] + sign * m[row, 0], m[3, 1] + sign * m[row, 1], m[3, 2] + sign * m[row, 2]);
                float d = m[3, 3] + sign * m[row, 3];
                float length = n.magnitude;
                planes[i].normal = n / length;
                planes[i].distance = d / length;
            }
        }
    }

    public static class StaticBatchingUtility {
        // Nothing is batched here.
        public static void Combine(GameObject staticBatchRoot) {
        }
    }
}
