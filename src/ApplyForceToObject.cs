/*
 * Pushes a rigidbody when the inspector Activate toggle is set. It either applies one impulse or a
 * force over duration seconds, shaped by forceOverTime. Update consumes the toggle and then drives
 * Tick each frame until it reports completion. GetForce turns the local offset and direction into
 * world space using useTransformRotation or this transform, and optionally blends toward this
 * object.
 */
using UnityEngine;

public class ApplyForceToObject : MonoBehaviour
{
	[DefaultSelf(PropertyFlags.DISABLED)] public Rigidbody target;
	public Vector3 offset = Vector3.zero;
	public Vector3 forceDirection = Vector3.up;
	public float forceStrength = 1f;
	[DisabledProperty(nameof(immediate), DisabledFlags.INVERSE)] public AnimationCurve forceOverTime = AnimationCurveUtils.EaseOutDown;
	[DisabledProperty(nameof(immediate), DisabledFlags.INVERSE)] public float duration = 0.5f;
	[Range(0, 1)] public float directionFromTransform = 0;
	[Range(0, 1)] public float positionFromTransform = 0;
	public Transform useTransformRotation;
	public bool immediate = false;

	/// <summary>
	/// Acts as an inspector button; Update clears it once it has been consumed.
	/// </summary>
	[Header("Press to activate!")] public bool Activate = false;

	bool isActive = false;
	float timer = 0;


	void Update()
	{
		if (target == null)
		{
			target = gameObject.GetComponent<Rigidbody>();
		}

		if (isActive)
		{
			isActive = Tick(Time.deltaTime);
		}
		else if (Activate)
		{
			Activate = false;

			if (immediate == true)
			{
				Vector3 point, direction;
				GetForce(out point, out direction);
				target.AddForceAtPosition(direction * forceStrength, point, ForceMode.Impulse);
			}
			else
			{
				// Restarting the timer and ticking with zero time applies the curve's starting
				// value in the activation frame itself.
				timer = 0;
				isActive = Tick(0);
			}
		}
	}

	void GetForce(out Vector3 worldPoint, out Vector3 worldDirection)
	{
		var body = useTransformRotation != null ? useTransformRotation : transform;
		worldPoint = body.TransformPoint(offset);
		worldDirection = body.TransformDirection(forceDirection);

		if (useTransformRotation != null)
		{
			if (positionFromTransform > 0)
			{
				worldPoint = Vector3.Lerp(worldPoint, transform.TransformPoint(offset), positionFromTransform);
			}

			if (directionFromTransform > 0)
			{
				// Points from useTransformRotation toward this object, keeping the length of the
				// transformed direction.
				var newDirection = (transform.position - body.position).normalized * worldDirection.magnitude;
				worldDirection = Vector3.Lerp(worldDirection, newDirection, directionFromTransform);
			}
		}
	}

	/// <summary>
	/// Returns whether more ticks are needed, e.g. duration 0.5 and dt 0.2 give timers 0.2, 0.4 and
	/// 0.6; the third tick samples the curve at 1 and returns false.
	/// </summary>
	bool Tick(float dt)
	{
		if (timer < duration)
		{
			timer += dt;
			float strength = forceStrength * forceOverTime.Evaluate(Mathf.Clamp01(timer / duration));
			Vector3 point, direction;
			GetForce(out point, out direction);
			target.AddForceAtPosition(direction * strength, point);
		}

		return timer < duration;
	}

	void OnDrawGizmosSelected()
	{
		Vector3 point, direction;
		GetForce(out point, out direction);

		Gizmos.DrawLine(point, point + direction);
		Gizmos.DrawCube(point + direction, Vector3.one * 0.1f);
	}
}
