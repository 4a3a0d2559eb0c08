/*
 * Singleton settings asset for the camera controller. It holds the controller settings, the
 * allowed aspect ratio, two focus-camera presets, glitch blending settings and an array of
 * ShotInfo templates. CreateDefaults turns each template into a new CameraShot. It finds or
 * creates named transforms in the hierarchy and builds weighted tracking targets from a
 * character's CameraTargetWeight and an optional named tracking object. FocusCameraSettings can
 * push a focus time controller onto the stage time manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalCameraControllerSettings : SingletonScriptableObject<GlobalCameraControllerSettings>
{
	public CameraAllowableAspectRatio allowableAspectRatio
	{
		get
		{
			return this.defaultAllowableAspectRatio;
		}
	}

	/// <summary>
	/// Builds one new shot per template, in the same order. Each call creates fresh shots and can
	/// create hierarchy objects.
	/// </summary>
	public CameraShot[] CreateDefaults()
	{
		CameraShot[] defaults = new CameraShot[this.shots.Length];
		for (int i = 0; i < defaults.Length; i++)
		{
			defaults[i] = this.SetupShot(this.shots[i]);
		}
		return defaults;
	}

	private CameraShot SetupShot(GlobalCameraControllerSettings.ShotInfo shotInfo)
	{
		CameraShot cameraShot = new CameraShot();
		cameraShot.cameraSettings = shotInfo.settings;
		cameraShot.name = shotInfo.shotName;
		if (!string.IsNullOrEmpty(shotInfo.yawTargetName))
		{
			cameraShot.yawTarget = GameObjectUtils.FindOrCreateHeirarchy(shotInfo.yawTargetName);
		}
		List<CameraShot.CameraTarget> list = new List<CameraShot.CameraTarget>();
		// Weight left over for the tracking object. For example, a heroCameraWeight of 0.3 gives
		// the hero 0.3 and the tracking target 0.7. If no character with a CameraTargetWeight is
		// found, the tracking target gets the full 1.
		float remainingWeight = 1f;
		// A weight of zero still adds the hero target, with weight 0.
		if (shotInfo.heroCameraWeight >= 0f)
		{
			CameraTargetWeight defaultWeight = this.GetDefaultWeight();
			if (defaultWeight != null)
			{
				list.Add(new CameraShot.CameraTarget
				{
					_target = defaultWeight,
					_weight = shotInfo.heroCameraWeight
				});
				remainingWeight -= shotInfo.heroCameraWeight;
			}
		}
		if (!string.IsNullOrEmpty(shotInfo.createTrackingWeight))
		{
			// Finds or creates the named object and makes sure it has a CameraTargetWeight. That
			// target takes all the weight the hero did not.
			CameraTargetWeight trackingWeight = GameObjectUtils.GetOrAddComponent<CameraTargetWeight>(GameObjectUtils.FindOrCreateHeirarchy(shotInfo.createTrackingWeight).gameObject);
			list.Add(new CameraShot.CameraTarget
			{
				_target = trackingWeight,
				_weight = remainingWeight
			});
			remainingWeight = 0f;
		}
		// A template that names neither target yields an empty tracking array.
		cameraShot.trackingPositions = list.ToArray();
		return cameraShot;
	}

	/// <summary>
	/// Returns the first CameraTargetWeight found under any loaded Character, checking the
	/// character itself as well. It returns null if no character has one.
	/// </summary>
	private CameraTargetWeight GetDefaultWeight()
	{
		foreach (Character character in UnityEngine.Object.FindObjectsOfType<Character>())
		{
			CameraTargetWeight targetWeight = character.GetComponentInChildren<CameraTargetWeight>();
			if (targetWeight != null)
			{
				return targetWeight;
			}
		}
		return null;
	}

	public CameraControllerSettings settings;

	[SerializeField]
	private CameraAllowableAspectRatio defaultAllowableAspectRatio;

	public GlobalCameraControllerSettings.FocusCameraSettings focusCamera;

	public GlobalCameraControllerSettings.FocusCameraSettings mapFocusCamera;

	public GlobalCameraControllerSettings.ShotInfo[] shots;

	public AltTimeManager.GlitchTimeBlendingSettings glitchSettings = AltTimeManager.GlitchTimeBlendingSettings.Default();

	[Serializable]
	public class FocusCameraSettings
	{
		/// <summary>
		/// The copy holds the same AnimationCurve object as the original, not a duplicate.
		/// </summary>
		public GlobalCameraControllerSettings.FocusCameraSettings Copy()
		{
			return new GlobalCameraControllerSettings.FocusCameraSettings
			{
				focusCamera = this.focusCamera,
				pauseTime = this.pauseTime,
				applyAdditively = this.applyAdditively,
				cameraBlendCurve = this.cameraBlendCurve
			};
		}

		/// <summary>
		/// Requires a StageTimeManager instance. The focus controller receives these settings and
		/// the optional callback.
		/// </summary>
		public void TakeOverGardenCameraAndInput(Action OnFinished = null)
		{
			SingletonMonoBehaviour<StageTimeManager>.instance.PushTimeController(new StageTimeController_Focus(this, OnFinished));
		}

		public CameraControllerSettings focusCamera;

		public float pauseTime = 1f;

		public bool applyAdditively = true;

		/// <summary>
		/// The default curve rises from 0 to 1 at the halfway point and falls back to 0, so the
		/// blend peaks mid-way and ends where it started.
		/// </summary>
		public AnimationCurve cameraBlendCurve = new AnimationCurve(new Keyframe[]
		{
			new Keyframe(0f, 0f),
			new Keyframe(0.5f, 1f),
			new Keyframe(1f, 0f)
		});
	}

	[Serializable]
	public class ShotInfo
	{
		public string shotName;

		public CameraControllerSettings settings;

		public string yawTargetName;

		public string createTrackingWeight;

		[Range(0f, 1f)]
		public float heroCameraWeight;
	}
}
