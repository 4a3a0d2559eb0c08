/*
 * Supplies a serialized CameraShot as a shot provider. Runtime calls can replace its camera
 * settings or layer a settings delta onto every snapshot it hands out. The delta stays in effect
 * until it is cleared.
 */
using System;
using UnityEngine;

public class CustomCameraShotData : MonoBehaviour, ICameraShotProvider
{
	public CameraPriorityLayer priority
	{
		get
		{
			return this._priority;
		}
	}

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}

	public bool GetActiveShotWeight(out CameraShot.SnapShot shot, out float weight)
	{
		// An inactive component reports zero weight. The return value tests that same out weight,
		// so an inactive component returns false.
		weight = ((!base.isActiveAndEnabled) ? 0f : this.weight);
		shot = this.shotInfo.GetSnapshot();
		if (this.addCameraDelta)
		{
			// The delta is applied to the returned snapshot on every call while the flag is set.
			// shotInfo itself is not changed here.
			shot = shot.ApplyCameraSettingsDelta(this.addCameraSettings);
		}
		return weight > 0f && this.shotInfo.IsValid();
	}

	public bool Validate()
	{
		if (this.shotInfo == null)
		{
			this.shotInfo = new CameraShot();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Replaces the shot's base settings directly, and they persist until overwritten.
	/// </summary>
	public void OverrideCameraSettings(CameraControllerSettings settings)
	{
		this.shotInfo.cameraSettings = settings;
	}

	public void ApplyCameraDelta(CameraSettings newSettings)
	{
		this.addCameraDelta = true;
		this.addCameraSettings = newSettings;
	}

	/// <summary>
	/// Only turns the flag off. addCameraSettings keeps its last value.
	/// </summary>
	public void ClearCameraDelta()
	{
		this.addCameraDelta = false;
	}

	string ICameraShotProvider.name
	{
		get
		{
			return base.name;
		}
	}

	public CameraPriorityLayer _priority;

	[SerializeField]
	private bool addCameraDelta;

	[DisabledProperty("addCameraDelta", DisabledFlags.NONE)]
	[SerializeField]
	private CameraSettings addCameraSettings;

	[Range(0f, 1f)]
	[SerializeField]
	public float weight;

	[SerializeField]
	private CameraShot shotInfo = new CameraShot();
}
