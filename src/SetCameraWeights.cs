/*
 * Mirrors camera layer weights and per-shot weights in both directions, in the editor and at
 * runtime. An entry with its update flag set pushes its weight: layers go into CameraController's
 * priority stack when changed, and named shots go into the matching CameraShotData. Outside play
 * mode, entries without the flag pull the current values back, so the inspector shows the live
 * state. Shot lookups go through a static name cache that all instances share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SetCameraWeights : MonoBehaviour
{
	/// <summary>
	/// Assumes the CameraController instance exists. When the sizes differ, it rebuilds the
	/// overrides from the current layer weights with update off and resets lastFrame to match.
	/// </summary>
	private void EnsureCorrectlyInitialised()
	{
		CameraShotPriorityStack priorities = SingletonMonoBehaviour<CameraController>.instance.priorities;
		if (this.layerWeightOverrides == null || this.layerWeightOverrides.Length != priorities.Length)
		{
			this.layerWeightOverrides = new SetCameraWeights.LayerWeightOverride[priorities.Length];
			for (int i = 0; i < priorities.Length; i++)
			{
				// Casting the index to a layer assumes the layers run from 0 to Length-1.
				this.layerWeightOverrides[i] = new SetCameraWeights.LayerWeightOverride(priorities[(CameraPriorityLayer)i]);
			}
		}
		if (this.lastFrame == null || this.lastFrame.Length != this.layerWeightOverrides.Length)
		{
			this.lastFrame = new float[this.layerWeightOverrides.Length];
			for (int j = 0; j < this.lastFrame.Length; j++)
			{
				this.lastFrame[j] = this.layerWeightOverrides[j].weight;
			}
		}
	}

	public void Update()
	{
		this.EnsureCorrectlyInitialised();
		for (int i = 0; i < this.layerWeightOverrides.Length; i++)
		{
			if (this.layerWeightOverrides[i].update)
			{
				// Writes only when the weight has changed since it was last pushed. Other writers
				// to the same layer are therefore not overwritten every frame.
				if (this.layerWeightOverrides[i].weight != this.lastFrame[i])
				{
					SingletonMonoBehaviour<CameraController>.instance.priorities[(CameraPriorityLayer)i] = (this.lastFrame[i] = this.layerWeightOverrides[i].weight);
				}
			}
			else if (!Application.isPlaying)
			{
				// A pulled value goes through the implicit float conversion, which leaves update
				// false.
				this.lastFrame[i] = SingletonMonoBehaviour<CameraController>.instance.priorities[(CameraPriorityLayer)i];
				this.layerWeightOverrides[i] = this.lastFrame[i];
			}
		}
		if (this.cameras != null)
		{
			for (int j = 0; j < this.cameras.Length; j++)
			{
				if (this.cameras[j].update)
				{
					// Looks the shot up by GameObject name across all open scenes.
					CameraShotData cameraShotData = SetCameraWeights.FindCameraInScene(this.cameras[j].name);
					if (cameraShotData != null)
					{
						cameraShotData.weight = this.cameras[j].weight;
					}
					else
					{
						// Warns on every frame while the shot stays missing.
						Debug.LogWarningFormat(this, "Failed to find shot named {0} in any open scene", new object[]
						{
							this.cameras[j].name
						});
					}
				}
				else if (!Application.isPlaying)
				{
					CameraShotData cameraShotData = SetCameraWeights.FindCameraInScene(this.cameras[j].name);
					if (cameraShotData != null)
					{
						this.cameras[j].weight = cameraShotData.weight;
					}
				}
			}
		}
	}

	public static CameraShotData FindCameraInScene(string name)
	{
		// A cached shot that has been destroyed is removed from the cache and searched for again.
		if (SetCameraWeights.shotMap.ContainsKey(name))
		{
			if (SetCameraWeights.shotMap[name] != null)
			{
				return SetCameraWeights.shotMap[name];
			}
			SetCameraWeights.shotMap.Remove(name);
		}
		// A name that is not in the cache triggers a full scan on every call.
		List<CameraShotData> allShots = GameObjectUtils.GetAllObjectsOfTypeInAllScenes<CameraShotData>();
		for (int i = 0; i < allShots.Count; i++)
		{
			// If several shots share the name, the last one found stays in the cache. The method
			// returns null when none matches.
			if (allShots[i].name == name)
			{
				SetCameraWeights.shotMap[name] = allShots[i];
			}
		}
		CameraShotData found;
		SetCameraWeights.shotMap.TryGetValue(name, out found);
		return found;
	}

	public SetCameraWeights.LayerWeightOverride[] layerWeightOverrides;

	public SetCameraWeights.CameraName[] cameras;

	/// <summary>
	/// Holds the last weight pushed or pulled for each layer.
	/// </summary>
	private float[] lastFrame = new float[0];

	/// <summary>
	/// Keys are GameObject names. Because the field is static, it is shared by every instance and
	/// keeps its entries between lookups.
	/// </summary>
	private static Dictionary<string, CameraShotData> shotMap = new Dictionary<string, CameraShotData>();

	[Serializable]
	public struct LayerWeightOverride
	{
		public LayerWeightOverride(float weight)
		{
			this.update = false;
			this.weight = weight;
		}

		/// <summary>
		/// Converting from a float gives an override with update off. Converting back yields just
		/// the weight.
		/// </summary>
		public static implicit operator SetCameraWeights.LayerWeightOverride(float weight)
		{
			return new SetCameraWeights.LayerWeightOverride(weight);
		}

		public static implicit operator float(SetCameraWeights.LayerWeightOverride d)
		{
			return d.weight;
		}

		public bool update;

		[Range(0f, 1f)]
		public float weight;
	}

	[Serializable]
	public class CameraName
	{
		public string name;

		public bool update;

		public float weight;
	}
}
