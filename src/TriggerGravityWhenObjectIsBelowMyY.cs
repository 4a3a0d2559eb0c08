/*
 * Holds only fields: a Rigidbody, an object to check, and a y offset.
 */
using UnityEngine;

public class TriggerGravityWhenObjectIsBelowMyY : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public Rigidbody body = null;

    public Transform checkObject = null;

    public float yOffset = 0.0f;
}
