/*
 * Moves a child transform, tx, around a circle in local space, using X, Y or Z as the axis. In
 * play mode with rotation enabled, LateUpdate advances currentRotation by degreesPerSecond scaled
 * by an ease-in curve over rotationStartDuration. It then places tx at radius times
 * radiusMultiplier from the centre and applies a uniform scale. In edit mode the angle is held at
 * startingRotation. Enabling rotation also sets the animator's active bool and toggles the
 * enableWhenRotating objects, while disabling resets the ease-in timer so the next start eases in
 * again. Collapse only sets the animator's collapsing bool, and only while the component is active
 * and enabled.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class OrbitingStar : MonoBehaviour
{
	public enum Axis { X, Y, Z }

	[System.Serializable]
	public struct SpeedUpData
	{
		public float duration;
		public AnimationCurve radiusCurve;
		public float speedMultiplier;
		public AnimationCurve speedUpCurve;
		public AnimationCurve scaleCurve;

		/// <summary>
		/// The default collapse settings are 2 seconds and triple speed, with easing curves for
		/// radius and speed.
		/// </summary>
		public static SpeedUpData Default
		{
			get
			{
				return new SpeedUpData()
				{
					duration = 2,
					radiusCurve = AnimationCurveUtils.EaseInDown,
					speedMultiplier = 3,
					speedUpCurve = AnimationCurveUtils.EaseOut,
				};
			}
		}
	}

	public Transform tx;

	public float startingRotation = 0f;
	private float accelTimer;

	[ConstInEditor]
	public float currentRotation = 0f;

	[SerializeField]
	private bool _rotationEnabled = false;

	public Animator animator;
	[AnimatorParamater( AnimatorControllerParameterType.Bool )] public int booleanIsActive;
	[AnimatorParamater( AnimatorControllerParameterType.Bool )] public int booleanIsCollapsing;

	public Axis rotateAround = Axis.Z;
	public float radius = 10f;
	public float radiusMultiplier = 1f;
	public float degreesPerSecond = 90f;
	public AnimationCurve rotationStartCurve = AnimationCurveUtils.EaseInOut;
	public float rotationStartDuration = 1;
	public float scale = 1;

	public GameObject[] enableWhenRotating = new GameObject[0];

	public bool rotationEnabled
	{
		get { return _rotationEnabled; }
		set
		{
			_rotationEnabled = value;
			animIsActive = value;
			for (int i = 0; i < enableWhenRotating.Length; i++)
			{
				enableWhenRotating[i].SetActive(value);
			}
			if(!_rotationEnabled)
			{
				accelTimer = 0f;
			}
		}
	}

	public void SetRotation(float rotation)
	{
		// Sets both values so the new angle shows at once and is also the angle that edit mode and
		// Start return to.
		startingRotation = currentRotation = rotation;
	}

	public bool animIsActive
	{
		get { return AnimationUtils.SafeGetBool(animator, booleanIsActive); }
		set { AnimationUtils.SafeSetBool(animator, booleanIsActive, value); }
	}
	public bool animIsCollapsing
	{
		get { return AnimationUtils.SafeGetBool(animator, booleanIsCollapsing); }
		set { AnimationUtils.SafeSetBool(animator, booleanIsCollapsing, value); }
	}

	void Awake()
	{
	}

	public Vector3 forwards
	{
		get
		{
			switch (rotateAround)
			{
			case Axis.X: return Vector3.right;
			case Axis.Y: return Vector3.up;
			case Axis.Z: default: return Vector3.forward;
			}
		}
	}
	/// <summary>
	/// forwards is the orbit axis and right is the zero-degree direction for that axis; for Z, the
	/// star starts along +Y and turns about +Z.
	/// </summary>
	public Vector3 right
	{
		get
		{
			switch (rotateAround)
			{
			case Axis.X: return Vector3.forward;
			case Axis.Y: return Vector3.right;
			case Axis.Z: default: return Vector3.up;
			}
		}
	}

	void Start()
	{
		currentRotation = startingRotation;
	}

	public void UpdateRotationWhileDisabled()
	{
		if (tx != null)
		{
			// A scale under 0.001 counts as vanished, so the star is neither advanced nor
			// positioned.
			if (scale >= 0.001f)
			{
				if (Application.isPlaying)
				{
					if (rotationEnabled)
					{
						currentRotation += degreesPerSecond * rotationStartCurve.Evaluate(accelTimer / rotationStartDuration) * Time.deltaTime;
						accelTimer += Time.deltaTime;
					}
				}
			}
		}
	}

	void LateUpdate()
	{
		if (tx != null)
		{
			if (scale >= 0.001f)
			{
				if (Application.isPlaying)
				{
					if (rotationEnabled)
					{
						// With degreesPerSecond 90 and rotationStartDuration 1, half a second in
						// the curve is evaluated at 0.5, so the speed is 90 times curve(0.5). Past
						// the duration the ratio goes above 1, and the curve's value beyond its
						// last key applies.
						currentRotation += degreesPerSecond * rotationStartCurve.Evaluate(accelTimer / rotationStartDuration) * Time.deltaTime;
						accelTimer += Time.deltaTime;
					}
				}
				else
				{
					currentRotation = startingRotation;
				}

				// For example, with radius 10, multiplier 1, axis Z and rotation 90, AngleAxis(90,
				// forward) turns up (0,1,0) into (-1,0,0), so tx sits at (-10,0,0).
				tx.transform.localPosition = (Quaternion.AngleAxis(currentRotation, forwards) * right) * radius * radiusMultiplier;
				tx.transform.localScale = new Vector3(scale, scale, scale);
			}

		}
	}


	public void Collapse(SpeedUpData data)
	{
		if (isActiveAndEnabled)
		{
			animIsCollapsing = true;
		}
	}

	/// <summary>
	/// Over data.duration, shrinks the radius by radiusCurve, raises speed toward startSpeed times
	/// speedMultiplier by speedUpCurve, and scales down by scaleCurve. It ends at radius 0 and full
	/// end speed; a multiplier of 3 on 90 degrees per second ends at 270.
	/// </summary>
	IEnumerator CollapseRoutine(SpeedUpData data)
	{
		float timer = Time.deltaTime;
		float startRadius = radius;
		float startSpeed = degreesPerSecond;
		float startScale = scale;
		float endSpeed = startSpeed * data.speedMultiplier;
		while (timer < data.duration)
		{
			float ratio = timer / data.duration;
			radius = startRadius * data.radiusCurve.Evaluate(ratio);
			degreesPerSecond = Mathf.Lerp(startSpeed, endSpeed, data.speedUpCurve.Evaluate(ratio));
			scale = Mathf.Lerp(0f, startScale, data.scaleCurve.Evaluate(ratio));
			yield return null;
			timer += Time.deltaTime;
		}
		radius = 0f;
		degreesPerSecond = endSpeed;
	}

}
