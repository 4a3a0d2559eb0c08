/*
 * Drives stage time from player input and registers itself as the stage's default time controller
 * during play-mode initialisation. Each frame it advances a smoothed speed multiplier before the
 * base update runs. GetTargetStageTime predicts where input would carry stage time, adds an
 * elastic push-back force, scales the step by the active multiplier, then limits the result
 * against stage time blockers and the stage limits. The time type passed in is stored, so
 * GetActiveSpeedMultiplier and GetElasticStrength reflect the most recent GetTargetStageTime call.
 */
using System;
using UnityEngine;

public class GardenInputManager : InputManager, IStageTimeController
{
	private TimeType activeTimeType;

	public static GardenInputManager instance => SingletonMonoBehaviour<InputManager>.instance as GardenInputManager;

	[NonSerialized]
	private float inputRatio;

	[NonSerialized]
	private float inputLerpSpeed = 0.2f;

	[ConstInEditor]
	public float glitchTimeInputSpeedMultiplier = 1f;

	/// <summary>
	/// Smoothed multiplier. It jumps immediately through SetInputSpeedMultiplier, or eases over
	/// lerpTime through DipInputSpeed, and advances only in PlayMode_Update.
	/// </summary>
	private SmoothLerpValue inputSpeedMultiplier = 1f;

	public override void PlayMode_Initialise()
	{
		base.PlayMode_Initialise();
		SingletonMonoBehaviour<StageTimeManager>.instance.SetDefaultTimeController(this);
	}

	public override void PlayMode_Update()
	{
		inputSpeedMultiplier.Update(Time.deltaTime);
		base.PlayMode_Update();
	}

	public void SetInputSpeedMultiplier(float inputSpeedMultiplier)
	{
		this.inputSpeedMultiplier.ForceSetValue(inputSpeedMultiplier);
	}

	public void DipInputSpeed(float inputSpeedMultiplier, float lerpTime)
	{
		this.inputSpeedMultiplier.SetTarget(inputSpeedMultiplier, lerpTime);
	}

	public float GetActiveSpeedMultiplier()
	{
		// Glitch time ignores the smoothed multiplier and uses the inspector value instead.
		if (activeTimeType == TimeType.AltTime_Glitch)
		{
			return glitchTimeInputSpeedMultiplier;
		}
		return inputSpeedMultiplier;
	}

	public float GetTargetStageTime(TimeType timeType, float currentStageTime, FloatRange stageTimeLimits)
	{
		activeTimeType = timeType;
		float inputSpeed = currentInputSpeed;
		// Looks roughly one 30 fps frame (0.0333 s) ahead, so the push-back is computed where time
		// is heading rather than where it is.
		float predictedStageTime = stageTimeLimits.SoftClamp(currentStageTime + inputSpeed * 0.0333f, float.Epsilon);
		float pushBackForce = GetPushBackForce(timeType, predictedStageTime, inputSpeed);
		inputSpeed += pushBackForce;
		float targetStageTime = stageTimeLimits.SoftClamp(currentStageTime + inputSpeed * Time.deltaTime * GetActiveSpeedMultiplier(), float.Epsilon);
		if (SingletonMonoBehaviour<StageTimeBlockers>.instance != null && Time.deltaTime > 0f)
		{
			// A negative push-back keeps the result at or above the blocker's max soft limit, and
			// a positive one keeps it at or below the min soft limit. The check is skipped when
			// deltaTime is zero.
			if (pushBackForce < 0f)
			{
				targetStageTime = Mathf.Max(targetStageTime, SingletonMonoBehaviour<StageTimeBlockers>.instance.GetMaxSoftLimit(timeType));
			}
			else if (pushBackForce > 0f)
			{
				targetStageTime = Mathf.Min(targetStageTime, SingletonMonoBehaviour<StageTimeBlockers>.instance.GetMinSoftLimit(timeType));
			}
		}
		float clampedStageTime = stageTimeLimits.SoftClamp(targetStageTime, float.Epsilon);
		return clampedStageTime;
	}

	private float GetPushBackForce(TimeType timeType, float newStageTime, float inputForce)
	{
		float elasticForce = InputManager.GetElasticForce(timeType, newStageTime);
		float elasticPushBackForce = InputManager.GetElasticPushBackForce(timeType, newStageTime);
		float target = Mathf.Clamp01(Mathf.Abs(GetNormalisedInput(inputForce)));
		// Input strength rises at once but decays gradually: with inputLerpSpeed 0.2, a ratio of 1
		// after input is released becomes 0.8, then 0.64.
		if (target > inputRatio)
		{
			inputRatio = target;
		}
		else
		{
			inputRatio = Mathf.Lerp(inputRatio, target, inputLerpSpeed);
		}
		// With no input this gives the plain elastic force, and with full input the push-back
		// variant.
		float blendedForce = Mathf.Lerp(elasticForce, elasticPushBackForce, inputRatio);
		float inputSpeedForDirection = SingletonScriptableObject<GlobalGameSettings>.instance.GetInputSpeedForDirection(blendedForce);
		return inputSpeedForDirection;
	}

	public void CleanUp()
	{
	}

	public void OnPostUpdate(float currentStageTime)
	{
	}

	public static float GetElasticStrength()
	{
		// Returns 0 if there is no stage time manager or this input manager is not the garden one.
		if ((bool)SingletonMonoBehaviour<StageTimeManager>.instance && instance != null)
		{
			return InputManager.GetElasticForce(instance.activeTimeType, TimeTypeUtils.GetTime(instance.activeTimeType));
		}
		return 0f;
	}
}
