/*
 * Describes a camera shot through scene references and reduces it to an immutable SnapShot of
 * settings and positions that can be blended. The yaw point comes from a yaw transform, and the
 * focus from a weighted average of tracking targets, falling back to the yaw point. An optional
 * look-at point comes from a weighted average of look-at targets. SnapShot blends either in
 * straight lines or circularly, swinging the focus around the blended yaw point.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

[Serializable]
public class CameraShot
{
	/// <summary>
	/// Pairs a scene target with a weight for the averages below; a missing target yields a null
	/// transform and is skipped.
	/// </summary>
	[Serializable]
	public class CameraTarget
	{
		public CameraTargetWeight _target;

		public float _weight;

		public Transform target
		{
			get
			{
				if (!(_target != null))
				{
					return null;
				}
				return _target.transform;
			}
		}

		public float weight => _weight;

		public CameraTarget()
		{
		}

		/// <summary>
		/// Targets built in code get full weight 1.
		/// </summary>
		public CameraTarget(CameraTargetWeight target)
		{
			_target = target;
			_weight = 1f;
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	public struct SnapShot
	{
		public CameraSettings cameraSettings { get; private set; }

		public Vector3 yawTarget { get; private set; }

		public Vector3 focus { get; private set; }

		public Vector3 lookAt { get; private set; }

		public float lookAtStrength { get; private set; }

		/// <summary>
		/// With no look-at point, lookAt mirrors the focus and its strength is zero, so it has no
		/// pull.
		/// </summary>
		public SnapShot(CameraSettings cameraSettings, Vector3 yawPos, Vector3 focus)
		{
			// Clearing the whole struct first lets the auto-property setters run inside the
			// constructor.
			this = default(SnapShot);
			this.cameraSettings = cameraSettings;
			yawTarget = yawPos;
			this.focus = focus;
			lookAt = focus;
			lookAtStrength = 0f;
		}

		public SnapShot(CameraSettings cameraSettings, Vector3 yawPos, Vector3 focus, Vector3 lookAt, float lookAtStrength)
		{
			this = default(SnapShot);
			this.cameraSettings = cameraSettings;
			yawTarget = yawPos;
			this.focus = focus;
			this.lookAt = lookAt;
			this.lookAtStrength = lookAtStrength;
		}

		public SnapShot WithCameraSettings(CameraSettings cameraSettings)
		{
			return new SnapShot(cameraSettings, yawTarget, focus, lookAt, lookAtStrength);
		}

		/// <summary>
		/// Each ApplyCameraSettingsDelta overload keeps positions and look-at unchanged and only
		/// replaces the settings with a summed result.
		/// </summary>
		public SnapShot ApplyCameraSettingsDelta(CameraControllerSettings additiveCameraSettings)
		{
			return WithCameraSettings(additiveCameraSettings.AddTo(cameraSettings));
		}

		public SnapShot ApplyCameraSettingsDelta(CameraSettings additiveCameraSettings)
		{
			return WithCameraSettings(CameraSettings.Add(cameraSettings, additiveCameraSettings));
		}

		public SnapShot ApplyCameraSettingsDelta(CameraSettings additiveCameraSettings, float multiplier)
		{
			return WithCameraSettings(CameraSettings.AddWeighted(this.cameraSettings, additiveCameraSettings, multiplier));
		}

		public static SnapShot Lerp(SnapShot a, SnapShot b, float ratio)
		{
			return new SnapShot(CameraSettings.Lerp(a.cameraSettings, b.cameraSettings, ratio), Vector3.Lerp(a.yawTarget, b.yawTarget, ratio), Vector3.Lerp(a.focus, b.focus, ratio), Vector3.Lerp(a.lookAt, b.lookAt, ratio), Mathf.Lerp(a.lookAtStrength, b.lookAtStrength, ratio));
		}

		/// <summary>
		/// Blends two shots by rotating the focus around the blended yaw point instead of moving it
		/// in a straight line. The start and end headings and lengths come from horizontal offsets.
		/// Heading blends by the chosen rule, distance linearly, and height by its own curve.
		/// </summary>
		public static SnapShot CircularLerp(SnapShot a, SnapShot b, float ratio, CameraSettings.CircularLerping lerpSettings)
		{
			Vector3 yawPos = Vector3.Lerp(a.yawTarget, b.yawTarget, ratio);
			// The offsets run from each focus to the shared yaw point, flattened so the heading
			// ignores height.
			Vector3 offsetA = MathUtils.WithY(yawPos - a.focus, 0f);
			Vector3 offsetB = MathUtils.WithY(yawPos - b.focus, 0f);
			Quaternion rotationA = Quaternion.LookRotation(offsetA);
			Quaternion rotationB = Quaternion.LookRotation(offsetB);
			Quaternion rotation;
			if (CameraControllerSettingsUtils.ForceForwards(lerpSettings))
			{
				// Yaw is normalised into 0 to 360, and the start drops by 360 when the end is
				// smaller, so the angle only increases. Example: start 350 and end 10 become -10
				// to 10, a 20 degree turn through zero.
				float startYaw = (rotationA.eulerAngles.y + 360f) % 360f;
				float endYaw = (rotationB.eulerAngles.y + 360f) % 360f;
				if (endYaw < startYaw)
				{
					startYaw -= 360f;
				}
				float yaw = Mathf.Lerp(startYaw, endYaw, CameraControllerSettingsUtils.LerpRotation(lerpSettings, ratio));
				rotation = Quaternion.Euler(0f, yaw, 0f);
			}
			else if (CameraControllerSettingsUtils.ForceBackwards(lerpSettings))
			{
				// Mirror of the forwards case: the end is lowered so the angle only decreases.
				// Example: start 10 and end 350 become 10 to -10.
				float startYaw = (rotationA.eulerAngles.y + 360f) % 360f;
				float endYaw = (rotationB.eulerAngles.y + 360f) % 360f;
				if (endYaw > startYaw)
				{
					endYaw -= 360f;
				}
				float yaw = Mathf.Lerp(startYaw, endYaw, CameraControllerSettingsUtils.LerpRotation(lerpSettings, ratio));
				rotation = Quaternion.Euler(0f, yaw, 0f);
			}
			else
			{
				// With no forced direction, a quaternion lerp takes the shorter way round.
				rotation = Quaternion.Lerp(rotationA, rotationB, CameraControllerSettingsUtils.LerpRotation(lerpSettings, ratio));
			}
			// Rotating negative forward gives the direction from the yaw point toward the focus,
			// which the blended distance scales to rebuild the focus.
			Vector3 focus = rotation * -Vector3.forward;
			float distance = Mathf.Lerp(offsetA.magnitude, offsetB.magnitude, ratio);
			focus = yawPos + focus.normalized * distance;
			// Height is set on its own, so the horizontal swing and the vertical move can follow
			// different curves.
			focus.y = Mathf.Lerp(a.focus.y, b.focus.y, CameraControllerSettingsUtils.LerpHeight(lerpSettings, ratio));
			return new SnapShot(CameraSettings.Lerp(a.cameraSettings, b.cameraSettings, ratio), yawPos, focus, Vector3.Lerp(a.lookAt, b.lookAt, ratio), Mathf.Lerp(a.lookAtStrength, b.lookAtStrength, ratio));
		}
	}

	public string name;

	[ConstInEditor]
	public int uniqueID;

	public CameraControllerSettings cameraSettings;

	[ShowCreateButton("Cameras/YawTargets/Yaw Target", ShowCreateButtonAttribute.Type.Absolute)]
	public Transform yawTarget;

	public CameraTarget[] trackingPositions;

	public CameraTarget[] lookAtTargets;

	[Range(0f, 1f)]
	public float lookAtStrength;

	public bool IsValid()
	{
		return true;
	}

	public SnapShot GetSnapshot()
	{
		// Missing controller settings fall back to the defaults.
		CameraSettings cameraSettings = ((!(this.cameraSettings != null)) ? CameraSettings.Default : this.cameraSettings.CameraSettings);
		// If no look-at target adds weight, the shot uses zero look-at strength whatever
		// lookAtStrength holds.
		if (GetLookAtPosition(out var targetPosition))
		{
			return new SnapShot(cameraSettings, GetYawPosition(), GetFocusPosition(), targetPosition, lookAtStrength);
		}
		return new SnapShot(cameraSettings, GetYawPosition(), GetFocusPosition());
	}

	public Vector3 GetYawPosition()
	{
		// With no yaw transform the yaw point is the world origin.
		if (yawTarget != null)
		{
			return yawTarget.transform.position;
		}
		return Vector3.zero;
	}

	public Vector3 GetFocusPosition()
	{
		if (GetAveragePosition(trackingPositions, out var averagePos))
		{
			return averagePos;
		}
		return GetYawPosition();
	}

	public bool GetLookAtPosition(out Vector3 targetPosition)
	{
		return GetAveragePosition(lookAtTargets, out targetPosition);
	}

	/// <summary>
	/// Weighted mean of the targets that have a transform. It returns false, leaving zero, for a
	/// null or empty array, all-missing targets, or a total weight not above zero. Example: (0,0,0)
	/// at weight 1 and (4,0,0) at weight 3 give 12/4 = (3,0,0).
	/// </summary>
	private bool GetAveragePosition(CameraTarget[] targets, out Vector3 averagePos)
	{
		averagePos = Vector3.zero;
		if (targets != null && targets.Length > 0)
		{
			float totalWeight = 0f;
			for (int i = 0; i < targets.Length; i++)
			{
				if (targets[i].target != null)
				{
					totalWeight += targets[i].weight;
					averagePos += targets[i].target.position * targets[i].weight;
				}
			}
			// Individual weights may be negative; only the total must be positive.
			if (totalWeight > 0f)
			{
				averagePos /= totalWeight;
				return true;
			}
		}
		return false;
	}
}
