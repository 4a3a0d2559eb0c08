// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, LineRenderer and
// TrailRenderer (engine API: hold what is set, draw nothing).
using System;
using UnityEngine.Rendering;

namespace UnityEngine {
    public class Renderer : Component {
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; instanced = false; }
        }

        public Material[] sharedMaterials {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = false; }
        }

        // As in Unity, the first access gives this renderer its own copies of the shared materials.
        public Material material {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }

        public Material[] materials {
            get { Instance(); return (Material[])shared.Clone(); }
        }

        void Instance() {
            if (instanced) return;
            for (int i = 0; i < shared.Length; i++) {
                if (shared[i] != null) {
                    shared[i] = new Material(shared[i]);
                    shared[i].name = shared[i].name + " (Instance)";
                }
            }
            instanced = true;
        }

        // Nothing is drawn, so a property block changes nothing.
        public void SetPropertyBlock(MaterialPropertyBlock properties) {
        }

        // World-space box around the mesh of the MeshFilter beside it, else an empty box at the position.
        public Bounds bounds {
            get {
                // Only MeshRenderer and SkinnedMeshRenderer find a mesh here, so sprite, line and
                // trail renderers always get a zero-size box at their position, unlike Unity,
                // where their bounds cover the sprite, line or trail they draw.
                MeshFilter filter = this is MeshRenderer ? GetComponent<MeshFilter>() : null;
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                if (this is SkinnedMeshRenderer) mesh = ((SkinnedMeshRenderer)this).sharedMesh;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                return Bounds.Transformed(mesh.bounds, transform.localToWorldMatrix);
            }
        }
    }

    public class MeshRenderer : Renderer {
    }

    public class SkinnedMeshRenderer : Renderer {
        public Mesh sharedMesh { get; set; }

        // Copies the shared mesh as it stands (no skinning happens here).
        public void BakeMesh(Mesh mesh) {
            mesh.CopyFrom(sharedMesh);
        }
    }

    public class SpriteRenderer : Renderer {
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer {
        Vector3[] positions = new Vector3[0];
        Gradient gradient = new Gradient();
        AnimationCurve width = new AnimationCurve(new Keyframe(0f, 1f));

        public bool useWorldSpace { get; set; } = true;
        public float widthMultiplier { get; set; } = 1f;
        /// <summary>
        /// These four are kept apart from widthCurve and colorGradient in this stub, so setting one
        /// leaves the other as it was, unlike Unity, where the start and end widths and colours
        /// read and write the ends of the width curve and colour gradient.
        /// </summary>
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }

        public AnimationCurve widthCurve {
            get { return new AnimationCurve(width.keys); }
            set { width = value == null ? new AnimationCurve() : new AnimationCurve(value.keys); }
        }

        public Gradient colorGradient {
            get { return Copy(gradient); }
            set { gradient = Copy(value); }
        }

        public int positionCount {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        static Gradient Copy(Gradient g) {
            var copy = new Gradient();
            if (g != null) {
                copy.SetKeys(g.colorKeys, g.alphaKeys);
                copy.mode = g.mode;
            }
            return copy;
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public void SetPositions(Vector3[] newPositions) {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }
    }

    public class TrailRenderer : Renderer {
        public float widthMultiplier { get; set; } = 1f;

        // No trail points are recorded, so there is nothing to drop.
        public void Clear() {
        }
    }
}
