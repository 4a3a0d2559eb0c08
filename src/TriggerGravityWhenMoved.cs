/*
 * Holds only serialized fields: a Rigidbody, a move amount and a start position.
 */
using UnityEngine;

public class TriggerGravityWhenMoved : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public Rigidbody body = null;

    [FloatFunction(FloatFunctionAttribute.FloatFunction.SQUARE)]
    public float moveAmount = 0.5f;

    Vector3 myStartPos = new Vector3();
}
