// Stand-in for Unity's UnityEngine.Transform (engine API): hierarchy, local and world position/rotation/scale, matrices.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        protected Transform() { }

        internal void TakeOver(Transform old) {
            localPos = old.localPos; localRot = old.localRot; localScl = old.localScl;
            parentRef = old.parentRef;
            if (!ReferenceEquals(parentRef, null)) parentRef.children[parentRef.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.parentRef = this;
            old.children.Clear();
            old.parentRef = null;
        }

        public bool hasChanged { get; set; } = true;

        // ---- hierarchy ----
        public Transform parent {
            get { return parentRef; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays) {
            if (ReferenceEquals(p, parentRef)) return;
            for (var t = p; !ReferenceEquals(t, null); t = t.parentRef) if (ReferenceEquals(t, this)) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool wasActive = gameObjectRef.activeInHierarchy;
            if (!ReferenceEquals(parentRef, null)) parentRef.children.Remove(this);
            else Engine.RemoveRoot(gameObjectRef);
            parentRef = p;
            if (!ReferenceEquals(p, null)) {
                p.children.Add(this);
                Engine.SetSceneRecursive(gameObjectRef, p.gameObjectRef.sceneData);
            } else Engine.AddRoot(gameObjectRef);
            if (worldPositionStays) {
                position = wp; rotation = wr;
                var ps = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            hasChanged = true;
            if (wasActive != gameObjectRef.activeInHierarchy) Engine.RefreshHierarchy(gameObjectRef);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n) {
            Transform cur = this;
            foreach (var part in n.Split('/')) {
                cur = cur.children.FirstOrDefault(c => c.name == part);
                if (ReferenceEquals(cur, null)) return null;
            }
            return cur;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public int GetSiblingIndex() { return ReferenceEquals(parentRef, null) ? Engine.RootIndex(gameObjectRef) : parentRef.children.IndexOf(this); }

        // ---- local ----
        public Vector3 localPosition { get { return localPos; } set { localPos = value; hasChanged = true; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; hasChanged = true; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        // ---- world ----
        public Vector3 position {
            get { return ReferenceEquals(parentRef, null) ? localPos : parentRef.TransformPoint(localPos); }
            set { localPosition = ReferenceEquals(parentRef, null) ? value : parentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return ReferenceEquals(parentRef, null) ? localRot : parentRef.rotation * localRot; }
            set { localRotation = ReferenceEquals(parentRef, null) ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }

        /// <summary>
        /// Multiplies the parents' scales axis by axis and ignores their rotations, while Unity
        /// derives lossyScale from the world matrix, so under a rotated parent with non-uniform
        /// scale the two give different values.
        /// </summary>
        public Vector3 lossyScale {
            get { return ReferenceEquals(parentRef, null) ? localScl : Vector3.Scale(parentRef.lossyScale, localScl); }
        }

        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Matrix4x4 localToWorldMatrix {
            get {
                var m = Matrix4x4.TRS(localPos, localRot, localScl);
                return ReferenceEquals(parentRef, null) ? m : parentRef.localToWorldMatrix * m;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        // ---- conversions ----
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        /// <summary>
        /// Undoes the rotation and divides by lossyScale axis by axis, the reverse of
        /// TransformPoint above. Unity works through the full world matrix instead, so the results
        /// differ from Unity's under a rotated parent with non-uniform scale, where that matrix
        /// carries a shear.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // ---- motion ----
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }

        public void Rotate(Vector3 eulers, Space relativeTo) {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRot * q;
            else rotation = q * rotation;
        }

        public void Rotate(Vector3 axis, float angle) { localRotation = localRot * Quaternion.AngleAxis(angle, axis); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }
}
