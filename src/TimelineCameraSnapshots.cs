/*
 * Keyframed camera timeline. Each keyframe names a shot in the group by uniqueID at a given time.
 * The current time of the chosen TimeType picks the two surrounding keyframes and blends their
 * snapshots. Instances add themselves to a static list in Start and leave it in OnDestroy.
 * GetShotWeight follows the same interpolation to report how much one shot contributes right now,
 * and LoadDefaults merges default shots from the global settings by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class TimelineCameraSnapshots : MonoBehaviour
{
	/// <summary>
	/// Returns the first registered instance, or null when none has started.
	/// </summary>
	public static TimelineCameraSnapshots instance
	{
		get
		{
			TimelineCameraSnapshots.GetInstance(TimeType.StageTime);
			return (TimelineCameraSnapshots.instances.Count <= 0) ? null : TimelineCameraSnapshots.instances[0];
		}
	}

	/// <summary>
	/// Returns the first registered instance with the given time type, or null.
	/// </summary>
	public static TimelineCameraSnapshots GetInstance(TimeType timeType)
	{
		for (int i = 0; i < TimelineCameraSnapshots.instances.Count; i++)
		{
			if (TimelineCameraSnapshots.instances[i].timeType == timeType)
			{
				return TimelineCameraSnapshots.instances[i];
			}
		}
		return null;
	}

	/// <summary>
	/// An instance cannot be found until its Start has run.
	/// </summary>
	private void Start()
	{
		TimelineCameraSnapshots.instances.Add(this);
	}

	private void OnDestroy()
	{
		TimelineCameraSnapshots.instances.Remove(this);
	}

	/// <summary>
	/// Needs at least one keyframe. It returns the first keyframe's shot.
	/// </summary>
	public CameraShot CopyCurrentShotData()
	{
		return this.shots.GetCameraShot(this.keyFrames[0].snapShotKey);
	}

	public CameraShot.SnapShot GetActiveShotWeight()
	{
		return this.GetCameraForStageTime(TimeTypeUtils.GetTime(this.timeType));
	}

	/// <summary>
	/// Creates the group if it is missing and fills an empty group with defaults from the global
	/// settings.
	/// </summary>
	private void Fix()
	{
		if (this.shots == null)
		{
			this.shots = new CameraShotGroup();
		}
		if (this.shots.shots == null || this.shots.shots.Length == 0)
		{
			this.shots.shots = SingletonScriptableObject<GlobalCameraControllerSettings>.instance.CreateDefaults();
		}
	}

	public void Update()
	{
	}

	private CameraShot.SnapShot GetCameraForStageTime(float stageTime)
	{
		// A missing or empty keyframe array is replaced by one default keyframe, with time 0 and
		// key 0.
		if (this.keyFrames == null || this.keyFrames.Length == 0)
		{
			this.keyFrames = new TimelineCameraSnapshots.SnapshotKeyFrame[1];
		}
		// Keyframes must be in ascending time order. The first keyframe at or after the time is
		// blended with the one before it. For example, with keys at 0 and 10 and a time of 4, the
		// ratio is 0.4. Clamp01 keeps earlier times on the first shot.
		for (int i = 1; i < this.keyFrames.Length; i++)
		{
			if (this.keyFrames[i].time >= stageTime)
			{
				CameraShot startShot = this.GetCameraShot(this.keyFrames, i - 1);
				CameraShot endShot = this.GetCameraShot(this.keyFrames, i);
				float ratio = Mathf.Clamp01(new FloatRange(this.keyFrames[i - 1].time, this.keyFrames[i].time).GetParam(stageTime));
				return CameraShot.SnapShot.Lerp(startShot.GetSnapshot(), endShot.GetSnapshot(), Mathf.Clamp01(ratio));
			}
		}
		// Past the last keyframe, or with only one, the last keyframe's shot is returned
		// unblended. Its key must exist in the group.
		return this.shots.GetCameraShot(this.keyFrames[this.keyFrames.Length - 1].snapShotKey).GetSnapshot();
	}

	private CameraShot GetCameraShot(TimelineCameraSnapshots.SnapshotKeyFrame[] keyFrames, int index)
	{
		return this.shots.GetCameraShot(keyFrames[index].snapShotKey);
	}

	/// <summary>
	/// Uses the same keyframe search as GetCameraForStageTime. For example, between keys at 0 and
	/// 10 at a time of 4, the start shot gets 0.6 and the end shot 0.4. A shot at both ends gets 1.
	/// Missing keyframes or a neighbouring shot that is not found give 0, and this method does not
	/// change keyFrames.
	/// </summary>
	public float GetShotWeight(int uniqueID)
	{
		if (this.keyFrames == null || this.keyFrames.Length == 0)
		{
			return 0f;
		}
		float time = TimeTypeUtils.GetTime(this.timeType);
		for (int i = 1; i < this.keyFrames.Length; i++)
		{
			if (this.keyFrames[i].time >= time)
			{
				float weight = 0f;
				float ratio = Mathf.Clamp01(new FloatRange(this.keyFrames[i - 1].time, this.keyFrames[i].time).GetParam(time));
				CameraShot startShot = this.GetCameraShot(this.keyFrames, i - 1);
				CameraShot endShot = this.GetCameraShot(this.keyFrames, i);
				if (startShot == null || endShot == null)
				{
					return 0f;
				}
				if (startShot.uniqueID == uniqueID)
				{
					weight += 1f - ratio;
				}
				if (endShot.uniqueID == uniqueID)
				{
					weight += ratio;
				}
				return weight;
			}
		}
		// After the last keyframe, the last shot gets 1. With a single keyframe, the time check
		// makes the weight 0 before that keyframe's time.
		return (ListUtils.Last<TimelineCameraSnapshots.SnapshotKeyFrame>(this.keyFrames).snapShotKey == uniqueID && ListUtils.Last<TimelineCameraSnapshots.SnapshotKeyFrame>(this.keyFrames).time <= time) ? 1f : 0f;
	}

	/// <summary>
	/// Appends every default whose name is not already present, comparing case-insensitively.
	/// Existing shots stay unchanged. It requires the shots group to be non-null, and each call
	/// builds every default, including any hierarchy objects they create.
	/// </summary>
	public void LoadDefaults()
	{
		CameraShot[] defaults = SingletonScriptableObject<GlobalCameraControllerSettings>.instance.CreateDefaults();
		List<CameraShot> list = ListUtils.ToList<CameraShot>(this.shots.shots);
		foreach (CameraShot shot in defaults)
		{
			if (!list.Any((CameraShot x) => string.Equals(x.name, shot.name, StringComparison.InvariantCultureIgnoreCase)))
			{
				list.Add(shot);
			}
		}
		this.shots.shots = list.ToArray();
	}

	private static List<TimelineCameraSnapshots> instances = new List<TimelineCameraSnapshots>();

	public TimeType timeType;

	public CameraShotGroup shots;

	public TimelineCameraSnapshots.SnapshotKeyFrame[] keyFrames;

	[Serializable]
	public struct SnapshotKeyFrame
	{
		public float time;

		/// <summary>
		/// Matches a CameraShot's uniqueID in shots.
		/// </summary>
		public int snapShotKey;

		public bool useSyncPoint;

		public StageTimeHoldSyncPoint syncPoint;
	}
}
