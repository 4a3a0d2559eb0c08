/*
 * Holds Unity's collision-enter and joint-break handlers, both with empty bodies.
 */
using UnityEngine;

public class CollisionReporter : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
	}

	void OnJointBreak(float breakForce = 0)
	{
	}
}
