// Stand-in for Unity's UnityEngine.Physics, RaycastHit, Rigidbody, ForceMode, CollisionDetectionMode,
// RigidbodyInterpolation and Collision (engine API: holds what is set, simulates nothing, hits nothing).
namespace UnityEngine {
    public enum ForceMode {
        Impulse = 1
    }

    public enum CollisionDetectionMode {
        Discrete = 0
    }

    public enum RigidbodyInterpolation {
        None = 0
    }

    public struct RaycastHit {
        public Collider collider => null;
    }

    public class Collision {
    }

    public static class Physics {
        // There are no physics shapes here, so a ray never hits.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
            return new Collider[0];
        }
    }

    public class Rigidbody : Component {
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        // No simulation runs, so forces move nothing.
        public void AddForceAtPosition(Vector3 force, Vector3 position) {
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
        }

        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
