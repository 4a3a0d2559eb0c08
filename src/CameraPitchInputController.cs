/*
 * Smooths the camera pitch and pan stick input every frame and exposes the results through static
 * getters that are remapped into 0..1. Update reads the raw input, which is zero when either input
 * singleton is missing or input is blocked. It passes that input through PosNegLerp, using
 * per-direction smoothing times from GlobalGameSettings. The result goes into static fields that
 * every instance shares. OnDestroy zeroes those fields, so both getters then read 0.5.
 */
using UnityEngine;

public class CameraPitchInputController : MonoBehaviour
{
	/// <summary>
	/// Remaps the smoothed value from -1..1 to 0..1. For example, -1 gives 0, 0 gives 0.5 and 1
	/// gives 1.
	/// </summary>
	public static float GetPitch()
	{
		return CameraPitchInputController._currentPitch * 0.5f + 0.5f;
	}

	public static float GetPan()
	{
		return CameraPitchInputController._currentPan * 0.5f + 0.5f;
	}

	private float GetVerticalInput()
	{
		if (SingletonMonoBehaviour<RewiredInput>.instance != null && SingletonMonoBehaviour<InputManager>.instance != null && !SingletonMonoBehaviour<InputManager>.instance.IsBlocked())
		{
			// The raw pitch input is negated here, while pan below keeps its sign.
			return -SingletonMonoBehaviour<RewiredInput>.instance.GetCameraPitchInput();
		}
		return 0f;
	}

	private float GetHorizontalInput()
	{
		if (SingletonMonoBehaviour<RewiredInput>.instance != null && SingletonMonoBehaviour<InputManager>.instance != null && !SingletonMonoBehaviour<InputManager>.instance.IsBlocked())
		{
			return SingletonMonoBehaviour<RewiredInput>.instance.GetCameraPanInput();
		}
		return 0f;
	}

	private void Update()
	{
		GlobalGameSettings instance = SingletonScriptableObject<GlobalGameSettings>.instance;
		CameraPitchInputController._currentPitch = this.PosNegLerp(CameraPitchInputController._currentPitch, this.GetVerticalInput(), instance.inputPitchSmoothOffTime, instance.inputPitchSmoothOnTime, ref CameraPitchInputController.pitchVel);
		CameraPitchInputController._currentPan = this.PosNegLerp(CameraPitchInputController._currentPan, this.GetHorizontalInput(), instance.inputPanSmoothOffTime, instance.inputPanSmoothOnTime, ref CameraPitchInputController.panVel);
	}

	/// <summary>
	/// Inputs above 0.01 or below -0.01 are clamped to ±1 and approached over onTime. Anything
	/// inside that dead zone eases back to 0 over offTime. A non-positive time skips smoothing and
	/// returns the raw, unclamped target. The velocity is carried between frames through the ref
	/// argument.
	/// </summary>
	private float PosNegLerp(float current, float target, float offTime, float onTime, ref float velocity)
	{
		if (target > 0.01f)
		{
			if (onTime > 0f)
			{
				return Mathf.SmoothDamp(current, Mathf.Min(1f, target), ref velocity, onTime);
			}
		}
		else if (target < -0.01f)
		{
			if (onTime > 0f)
			{
				return Mathf.SmoothDamp(current, Mathf.Max(-1f, target), ref velocity, onTime);
			}
		}
		else if (offTime > 0f)
		{
			return Mathf.SmoothDamp(current, 0f, ref velocity, offTime);
		}
		return target;
	}

	private void OnDestroy()
	{
		CameraPitchInputController._currentPitch = 0f;
		CameraPitchInputController._currentPan = 0f;
	}

	/// <summary>
	/// These are static, so they are shared by every instance and read by the static getters.
	/// </summary>
	private static float _currentPitch;

	private static float _currentPan;

	private static float pitchVel;

	private static float panVel;
}
