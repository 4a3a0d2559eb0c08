/*
 * For each listed rigidbody, sweeps a short distance along six directions in this object's local
 * axes and lazily yields the body paired with the first collider it hits.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestRigidBodiesInEditor : MonoBehaviour
{
    public Rigidbody[] bodies;

    public float maxDistance = 0.001f;
    public Vector3[] directions =
    {
        Vector3.up, Vector3.down,
        Vector3.forward, Vector3.back,
        Vector3.right, Vector3.left
    };

    public IEnumerable<Pair<Rigidbody, Collider>> GetAllCollisionPairs()
    {
        for (int i = 0; i < bodies.Length; i++)
        {
            foreach (var dir in directions)
            {
                Vector3 sweepDir = transform.TransformDirection(dir);

                if (bodies[i].SweepTest(sweepDir, out RaycastHit hit, maxDistance))
                {
                    yield return new Pair<Rigidbody, Collider>(bodies[i], hit.collider);
                    // Stops at the first hit, so each body yields at most one pair.
                    break;
                }
            }
        }
    }
}
