/*
 * In edit mode only, lays out a sagging rope between the fixed first and last nodes, then prepares
 * it for physics. The interior nodes are reset to a straight line each frame, so the shape does
 * not build up across frames. They are then repeatedly dropped and pulled toward neighbours that
 * are farther apart than distance. Finally each node gets a Rigidbody, and each node except the
 * last is joined to the next.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QuickRope : MonoBehaviour {
	public Transform[] nodes;
	public float distance;

	public int iterations = 5;

	public float suckWeight = 0.1f;
	public float dropWeight = 0.1f;

	void Update () {
		if(!Application.isPlaying)
		{
			for (int i = 1; i < nodes.Length - 1; i++)
			{												
				// Even spacing along the line; with 5 nodes, node 2 gets t = 2 / 4 = 0.5.
				float t = i * 1.0f / (nodes.Length - 1);
				Vector3 start = nodes[0].localPosition;
				Vector3 end = nodes[nodes.Length - 1].localPosition;

				nodes[i].localPosition = start + (end - start) * t;
			}
			for (int j = 0; j < iterations; j++)
			{
				// Each pass alternates gravity with neighbour pulls in both sweep orders, so
				// neither end dominates the sag.
				Drop(Vector3.down * dropWeight);

				SuckLeft(suckWeight);
				SuckRight(suckWeight);

				Drop(Vector3.down * dropWeight);

				SuckRight(suckWeight);
				SuckLeft(suckWeight);
			}

		    for (var i = 0; i < nodes.Length; i++)
		    {
		        var body = nodes[i].gameObject.GetOrAddComponent<Rigidbody>();
		        // Only the endpoints are kinematic anchors; interior nodes fall under gravity.
		        var affectRigidbody = 0 < i && i < nodes.Length - 1;
		        body.useGravity = affectRigidbody;
		        body.isKinematic = !affectRigidbody;

                if (i < nodes.Length - 1)
		        {
		            var joint = nodes[i].gameObject.GetOrAddComponent<ConfigurableJoint>();
		            // Locking all linear motion keeps each node at a fixed distance from its next
		            // node.
		            joint.xMotion = ConfigurableJointMotion.Locked;
		            joint.yMotion = ConfigurableJointMotion.Locked;
		            joint.zMotion = ConfigurableJointMotion.Locked;
		            joint.connectedBody = nodes[i+1].GetComponent<Rigidbody>();
		        }
		    }
		}
	}

	void Drop(Vector3 direction)
	{
		// Index 0 and the last index are skipped, so the endpoints never move.
		for (int i = 1; i < nodes.Length - 1; i++)
		{
			nodes[i].localPosition = nodes[i].localPosition + direction;
		}
	}

	void SuckLeft(float amount)
	{
		for (int i = 1; i < nodes.Length - 1; i++)
		{
			var previousDelta = nodes[i-1].localPosition - nodes[i].localPosition;
			if(previousDelta.magnitude > distance)
			{
				var overFlow = previousDelta.magnitude - distance;
				// Only nodes beyond distance from the previous node are pulled, by amount times
				// the limited delta; the sweep runs low to high so pulls spread from node 0.
				nodes[i].localPosition += MathUtils.LimitMagnitude(previousDelta, overFlow) * amount;
			}
		}
	}

	void SuckRight(float amount)
	{
		// Sweeps from high to low so pulls spread from the last node.
		for (int i = nodes.Length - 2; i > 0; i--)
		{
			var forwardDelta = (nodes[i+1].localPosition - nodes[i].localPosition);
			if(forwardDelta.magnitude > distance)
			{	
				var overFlow = forwardDelta.magnitude - distance;
				nodes[i].localPosition += MathUtils.LimitMagnitude(forwardDelta, overFlow) * amount;
			}
		}
	}
}
