// Stand-in for Unity's UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider and
// PhysicMaterial (engine API: shapes hold their sizes, nothing collides).
namespace UnityEngine {
    public class PhysicMaterial : Object {
    }

    public class Collider : Component {
        public PhysicMaterial sharedMaterial { get; set; }

        // World-space box around the shape.
        public Bounds bounds => Bounds.Transformed(LocalBounds(), transform.localToWorldMatrix);

        internal virtual Bounds LocalBounds() => new Bounds(Vector3.zero, Vector3.zero);
    }

    public class BoxCollider : Collider {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBounds() => new Bounds(Vector3.zero, size);
    }

    public class SphereCollider : Collider {
        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBounds() => new Bounds(Vector3.zero, Vector3.one * (2f * radius));
    }

    // Upright along the local y axis.
    public class CapsuleCollider : Collider {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Bounds LocalBounds() => new Bounds(Vector3.zero, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius));
    }

    public class MeshCollider : Collider {
        public Mesh sharedMesh { get; set; }

        internal override Bounds LocalBounds() => sharedMesh != null ? sharedMesh.bounds : base.LocalBounds();
    }
}
