/*
 * Copies a target's world position, masked rotation and local scale onto this object. It runs in
 * Update, in LateUpdate, or only when UpdateTransform is called. LerpToNewTransform starts a
 * handover: the old target is remembered and each UpdateTransform blends from old to new along the
 * curve until the timer reaches the duration. After that the new target is copied directly.
 * Handover state is not serialized, so an unfinished blend is not saved.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class MimicTransform : MonoBehaviour
{
	[Serializable]
	public struct LerpSettings
	{
		public AnimationCurve curve;
		public float duration;
		public TimeType timeType;

		public LerpSettings(AnimationCurve curve, float duration, TimeType timeType = TimeType.RealTime)
		{
			this.curve = curve;
			this.duration = duration;
			this.timeType = timeType;
		}

		public bool IsValid()
		{
			// The settings count as usable only with a curve and a duration above zero.
			return curve != null && duration > 0;
		}
	}

	public Transform target;
	public float lerpDuration
	{
		get
		{
			return lerpSettings.duration;
		}
	}
	private AnimationCurve lerpCurve
	{
		get
		{
			return lerpSettings.curve;
		}
	}
	private TimeType lerpTimeType
	{
		get
		{
			return lerpSettings.timeType;
		}
	}

	/// <summary>
	/// Non-null only while a handover runs; UpdateLerping clears it once the timer reaches the
	/// duration.
	/// </summary>
	[NonSerialized]
	private Transform oldTarget;
	[NonSerialized]
	private float lerpTimer = 0f;

	[NonSerialized] 
	private LerpSettings lerpSettings;

	public bool mimicInEditMode = true;

	public enum UpdateMode
	{
		Update,
		LateUpdate,
		/// <summary>
		/// In MANUAL mode only Start and outside callers run UpdateTransform.
		/// </summary>
		MANUAL
	}

	public UpdateMode updateMode;

	public bool mimicPosition = true;
	public bool mimicRotation = true;
	public bool mimicScale = true;
	public AxisMask rotationAxis = AxisMask.ALL;

	private void Start()
	{
		UpdateTransform();
	}

	private void Update()
	{
		if (updateMode == UpdateMode.Update)
		{
			UpdateTransform();
		}
	}

	private void LateUpdate()
	{
		if (updateMode == UpdateMode.LateUpdate)
		{
			UpdateTransform();
		}
	}

	public void UpdateTransform()
	{
		// In edit mode this stops unless mimicInEditMode is set. In play mode it always goes on.
		if (!Application.isPlaying && !mimicInEditMode)
			return;

		if (target == null)
			return;

		// Before any handover the duration is 0, so lerpTimer < 0 fails and the target is copied
		// directly.
		if (oldTarget != null && lerpTimer < lerpDuration)
		{
			// Transfer until lerp is finished.
			UpdateLerping();
		}
		else
		{
			// Transfer the target.
			MatchTransform(target);
		}
	}

	public bool IsTransferring()
	{
		return oldTarget != null && lerpTimer < lerpDuration;
	}

	/// <summary>
	/// Changes the duration only during a handover. Setting it below the elapsed timer ends the
	/// blend on the next update, while AdjustLerpTime changes the duration unconditionally.
	/// </summary>
	public void SetLerpFinishTime(float newDuration)
	{
		if (IsTransferring())
		{
			lerpSettings.duration = newDuration;
		}
	}
	public void AdjustLerpTime(float durationDelta)
	{
		lerpSettings.duration += durationDelta;
	}

	public void LerpToNewTransform(Transform newTarget, AnimationCurve curve, float duration, TimeType timeScale = TimeType.RealTime)
	{
		LerpToNewTransform(newTarget, new LerpSettings(curve, duration, timeScale));
	}

	public void LerpToNewTransform(Transform newTarget, LerpSettings lerpSettings)
	{
		// The current target becomes the blend source, so a call made mid-handover blends from
		// that target rather than from the pose shown now.
		oldTarget = target;
		target = newTarget;
		lerpTimer = 0f;
		this.lerpSettings = lerpSettings;
	}

	private void UpdateLerping()
	{
		
		lerpTimer += TimeTypeUtils.GetDeltaTime(lerpTimeType);
		
		// For example, duration 2 and lerpTimer 0.5 sample the curve at 0.25. Because the lerps
		// below are unclamped, curve values outside 0 to 1 overshoot the two poses.
		float lerpAmount = lerpCurve.Evaluate(Mathf.Clamp01(lerpTimer / lerpDuration));

		LerpTransform(oldTarget, target, lerpAmount);

		// The last frame still blends at the curve's end before the old target is dropped, so the
		// next update switches to a direct copy.
		if (lerpTimer >= lerpDuration)
		{
			oldTarget = null;
		}
	}

	private void MatchTransform(Transform tx)
	{
		if (mimicPosition)
		{
			transform.position = tx.position;
		}
		if (mimicRotation)
		{
			transform.rotation = AxisMask.Mask(rotationAxis, tx.rotation);
		}
		if (mimicScale)
		{
			transform.localScale = tx.localScale;
		}
	}

	public void LerpTransform(Transform A, Transform B, float lerpAmount)
	{
		if (mimicPosition)
		{
			transform.position = Vector3.LerpUnclamped(A.position, B.position, lerpAmount);
		}

		if (mimicRotation)
		{
			transform.rotation = Quaternion.SlerpUnclamped(AxisMask.Mask(rotationAxis, A.rotation), AxisMask.Mask(rotationAxis, B.rotation), lerpAmount);
		}

		if (mimicScale)
		{
			transform.localScale = Vector3.LerpUnclamped(A.localScale, B.localScale, lerpAmount);
		}
	}
}
