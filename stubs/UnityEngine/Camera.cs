// Stand-in for Unity's UnityEngine.Camera and DepthTextureMode (engine API: holds settings, renders nothing).
using System;
using System.Linq;

namespace UnityEngine {
    [Flags]
    public enum DepthTextureMode {
        Depth = 1
    }

    public class Camera : Behaviour {
        float aspectValue;
        bool aspectSet;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }

        // The first enabled camera tagged "MainCamera".
        public static Camera main {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        // The camera being rendered; nothing is ever rendered here, so there is none.
        public static Camera current => null;

        /// <summary>
        /// There is no viewport rect here, so the full target size is used; Unity scales it by the
        /// camera's rect.
        /// </summary>
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // Width over height of the target, unless set.
        public float aspect {
            get { return aspectSet ? aspectValue : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { aspectValue = value; aspectSet = true; }
        }

        // World to camera space; the camera looks down its -z axis (OpenGL convention).
        public Matrix4x4 worldToCameraMatrix {
            get {
                Matrix4x4 view = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * view;
            }
        }

        /// <summary>
        /// Built from the current settings on each read and has no setter, unlike Unity, where a
        /// set matrix overrides field of view and clip planes.
        /// </summary>
        public Matrix4x4 projectionMatrix {
            get {
                var m = new Matrix4x4();
                float n = nearClipPlane, f = farClipPlane;
                if (orthographic) {
                    m.m00 = 1f / (orthographicSize * aspect);
                    m.m11 = 1f / orthographicSize;
                    m.m22 = -2f / (f - n);
                    m.m23 = -(f + n) / (f - n);
                    m.m33 = 1f;
                } else {
                    float cot = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                    m.m00 = cot / aspect;
                    m.m11 = cot;
                    m.m22 = -(f + n) / (f - n);
                    m.m23 = -2f * f * n / (f - n);
                    m.m32 = -1f;
                }
                return m;
            }
        }

        // x, y in 0..1 across the view; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 cam = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(cam.x, cam.y, cam.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -cam.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return ViewportToWorld(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Ray ViewportPointToRay(Vector3 position) {
            Vector3 origin = ViewportToWorld(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 further = ViewportToWorld(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(origin, further - origin);
        }

        Vector3 ViewportToWorld(Vector3 viewport) {
            float nx = viewport.x * 2f - 1f, ny = viewport.y * 2f - 1f, depth = viewport.z;
            float halfHeight = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3(nx * halfHeight * aspect, ny * halfHeight, depth);
            return transform.position + transform.rotation * local;
        }

        // Draws nothing.
        public void Render() {
        }
    }
}
