// Stand-in for Unity's UnityEngine.Mesh, MeshFilter and CombineInstance (engine API: mesh data held in memory).
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Mesh : Object {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        List<int[]> subMeshes = new List<int[]> { new int[0] };
        Bounds meshBounds;

        public Vector3[] vertices {
            get { return (Vector3[])verts.Clone(); }
            // No check against the triangles here; Unity reports an error when the new array has
            // fewer vertices than the triangles reference.
            set { verts = Copy(value); RecalculateBounds(); }
        }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = Copy(value); } }

        // Held as given: no caller reads them back, so CombineMeshes and a mesh copy leave them out.
        public Vector4[] tangents { get; set; }
        /// <summary>
        /// Like tangents, these getters return the stored array itself, where Unity gives a fresh
        /// copy on each read.
        /// </summary>
        public Vector2[] uv { get; set; }
        public Vector2[] uv2 { get; set; }
        public Vector2[] uv3 { get; set; }
        public Vector2[] uv4 { get; set; }
        public Color[] colors { get; set; }

        // All submeshes' triangles in one list; setting it leaves a single submesh.
        public int[] triangles {
            get {
                var all = new List<int>();
                foreach (int[] sub in subMeshes) all.AddRange(sub);
                return all.ToArray();
            }
            // Indices are not checked against the vertex count; Unity rejects triangles that point
            // past the vertices with an error.
            set { subMeshes = new List<int[]> { Copy(value) }; }
        }

        public int vertexCount => verts.Length;
        public int subMeshCount => subMeshes.Count;
        public Bounds bounds => meshBounds;

        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

        /// <summary>
        /// Empty here; in Unity it only hints that the mesh will change often and leaves its data
        /// alone.
        /// </summary>
        public void MarkDynamic() {
        }

        public void RecalculateBounds() {
            if (verts.Length == 0) {
                meshBounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var b = new Bounds(verts[0], Vector3.zero);
            for (int i = 1; i < verts.Length; i++) b.Encapsulate(verts[i]);
            meshBounds = b;
        }

        // Area-weighted face normals summed at each vertex.
        public void RecalculateNormals() {
            var n = new Vector3[verts.Length];
            foreach (int[] sub in subMeshes) {
                for (int i = 0; i + 2 < sub.Length; i += 3) {
                    Vector3 face = Vector3.Cross(verts[sub[i + 1]] - verts[sub[i]], verts[sub[i + 2]] - verts[sub[i]]);
                    n[sub[i]] += face;
                    n[sub[i + 1]] += face;
                    n[sub[i + 2]] += face;
                }
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) {
            var v = new List<Vector3>();
            var nrm = new List<Vector3>();
            bool allNormals = true;
            var subs = new List<int[]>();
            var merged = new List<int>();
            foreach (CombineInstance ci in combine) {
                Mesh m = ci.mesh;
                if (m == null) continue;
                int start = v.Count;
                Matrix4x4 mat = useMatrices ? ci.transform : Matrix4x4.identity;
                foreach (Vector3 p in m.verts) v.Add(mat.MultiplyPoint3x4(p));
                allNormals &= m.norms.Length == m.verts.Length;
                if (allNormals) foreach (Vector3 p in m.norms) nrm.Add(mat.MultiplyVector(p).normalized);
                int[] source = ci.subMeshIndex >= 0 && ci.subMeshIndex < m.subMeshes.Count ? m.subMeshes[ci.subMeshIndex] : new int[0];
                var shifted = new int[source.Length];
                for (int i = 0; i < source.Length; i++) shifted[i] = source[i] + start;
                if (mergeSubMeshes) merged.AddRange(shifted);
                else subs.Add(shifted);
            }
            verts = v.ToArray();
            norms = allNormals ? nrm.ToArray() : new Vector3[0];
            subMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : subs;
            if (subMeshes.Count == 0) subMeshes.Add(new int[0]);
            RecalculateBounds();
        }

        internal void CopyFrom(Mesh other) {
            if (other == null) return;
            verts = Copy(other.verts);
            norms = Copy(other.norms);
            subMeshes = other.subMeshes.ConvertAll(Copy);
            meshBounds = other.meshBounds;
        }
    }

    public struct CombineInstance {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class MeshFilter : Component {
        Mesh shared;
        bool instanced;

        public Mesh sharedMesh {
            get { return shared; }
            set { shared = value; instanced = false; }
        }

        // As in Unity, the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh {
            get {
                if (!instanced && shared != null) {
                    var copy = new Mesh();
                    copy.CopyFrom(shared);
                    copy.name = shared.name + " Instance";
                    shared = copy;
                }
                instanced = true;
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }
}
