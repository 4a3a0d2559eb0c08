/*
 * Places this object at a per-garden position and rotation taken from transformForGarden. In edit
 * mode, it also copies the end beacon's top transform into the current garden's slot whenever that
 * transform moves, so the table follows the beacon placed in the scene. At start, and in edit mode
 * while preview stage time is before GetStageEndTime, the object sits at the previous garden's
 * entry. When the beacon is lit, or once edit-mode preview time passes that end time, it moves to
 * the current garden's entry. The beacon is looked up lazily and cached, and the lit-event
 * subscription made in Start is removed in OnDestroy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GardenConstellationPositionManager : MonoBehaviour
{

	[System.Serializable]
	public struct PositionData
	{
		public Vector3 position;
		public Vector3 rotation;

		public override string ToString()
		{
			return string.Format("[p:{0}, r:{1}]", position, rotation);
		}
	}


	private EndBeacon _beacon;
	/// <summary>
	/// Re-runs FindObjectOfType whenever the cache is empty or its object is gone, so a beacon that
	/// was destroyed or replaced in the scene is found again on the next access.
	/// </summary>
	private EndBeacon beacon
	{
		get
		{
			if (_beacon == null || _beacon.gameObject == null)
			{
				_beacon = FindObjectOfType<EndBeacon>();
			}
			return _beacon;
		}
	}



	[SerializeField]
	public PositionData[] transformForGarden = new PositionData[] { new PositionData() { position = new Vector3(0, 100, 0), rotation = new Vector3(0, 0, 0) } };


	void Start()
	{
		MemorySequenceData memData = SceneLoaderManager.GetLoadedMemory();

		GardenData gardData = SceneLoaderManager.GetLoadedGarden();
		// Runs before the position update so that an edit-mode correction to the current slot is
		// already in the array. In play mode FixConstellationTransform does nothing.
		FixConstellationTransform(gardData, beacon);

		if (gardData != null)
		{
			// Uses the index minus one, so before the beacon is lit the constellation sits where
			// the previous garden left it. For garden 0 this passes -1 to ListUtils.GetClamped.
			UpdatePositionToGarden(gardData.GetGardenIndex() - 1);
		}

		EndBeacon.OnBeaconLit += EndBeacon_OnBeaconLit;
	}

	void OnDestroy()
	{
		EndBeacon.OnBeaconLit -= EndBeacon_OnBeaconLit;
	}

	void EndBeacon_OnBeaconLit(EndBeacon obj)
	{
		GardenData gardData = SceneLoaderManager.GetLoadedGarden();
		UpdatePositionToGarden(gardData.GetGardenIndex());
	}


	/// <summary>
	/// Picks the preview cutoff time. An EditorAnimationPreview start time above 1 on the active
	/// beacon's animator wins first. Next comes the garden intro's end time plus 10. Otherwise it
	/// is half the stage time limit capped at 60: a limit of 200 gives min(60, 200) * 0.5 = 30.
	/// </summary>
	float GetStageEndTime()
	{
		EndBeacon beacon = EndBeacon.GetActiveBeacon();
		EditorAnimationPreview preview = null;
		if (beacon != null)
		{
			preview = beacon.animator.GetComponent<EditorAnimationPreview>();
		}

		if (preview != null && preview.StartTime > 1f)
		{
			return preview.StartTime;
		}

		if (GardenIntroManager.HasInstance())
		{
			return GardenIntroManager.instance.GetStageTimeEndTimeOfIntro() + 10f;
		}

		float stageTime = Mathf.Min(60, StageTimeManager.instance.GetStageTimeLimits(TimeType.StageTime).to);
		return stageTime * 0.5f;
	}


	void Update()
	{
		GardenData gardData = SceneLoaderManager.GetLoadedGarden();
		if (gardData != null)
		{
			// hasChanged is cleared after the fix, so the slot is only rewritten again after the
			// beacon's top transform moves once more.
			if (!Application.isPlaying && gardData != null && beacon != null && beacon.topTransform.hasChanged)
			{
				FixConstellationTransform(gardData, beacon);
				beacon.topTransform.hasChanged = false;
			}

			// In edit mode the position follows preview time: before GetStageEndTime it shows the
			// previous garden's slot, and after it the current one, matching the switch made when
			// the beacon is lit.
			if (!Application.isPlaying)
			{
				if (TimeTypeUtils.GetTime(TimeType.StageTime) < GetStageEndTime())
				{
					UpdatePositionToGarden(gardData.GetGardenIndex() - 1);
				}
				else
				{
					UpdatePositionToGarden(gardData.GetGardenIndex());
				}
			}
		}
	}


	void UpdatePositionToGarden(int gardenIndex)
	{
		// Indices go through ListUtils.GetClamped rather than being used to index the array
		// directly.
		PositionData positionData = ListUtils.GetClamped(transformForGarden, gardenIndex);
		transform.position = positionData.position;
		transform.rotation = Quaternion.Euler(positionData.rotation);
	}

	void FixConstellationTransform(GardenData gardenData, EndBeacon beacon)
	{
		if (!Application.isPlaying && gardenData != null && beacon != null)
		{
			int gardenIndex = gardenData.GetGardenIndex();
			if (gardenIndex >= 0)
			{
				// Grows the array so the current garden index is valid; for example, index 3 needs
				// length 4.
				transformForGarden = ListUtils.EnsureArrayCapacity(transformForGarden, gardenIndex + 1);
				if (transformForGarden[gardenIndex].position != beacon.topTransform.position)
				{

					transformForGarden[gardenIndex].position = beacon.topTransform.position;
					// The slot is only rewritten when the positions differ, and from the beacon's
					// euler rotation only the Y component is kept, via AxisMask.
					transformForGarden[gardenIndex].rotation = AxisMask.Mask(AxisMask.Y, beacon.topTransform.rotation.eulerAngles);
					Debug.LogFormat("FIXING TRANSFORM g[{0}] -> {1}", gardenIndex, transformForGarden[gardenIndex]);
				}
			}
		}
	}

}
