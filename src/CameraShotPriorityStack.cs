/*
 * Holds one blend weight per camera priority layer, indexed by CameraPriorityLayer. It also
 * provides static orderings of the layers from highest to lowest priority and the reverse.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraShotPriorityStack
{
	public float this[CameraPriorityLayer layer]
	{
		get
		{
			// Layer values of 9 and above are not stored and always read as 1.
			if ((int)layer >= 9)
			{
				return 1f;
			}
			return this.layerWeights[(int)layer];
		}
		set
		{
			this.layerWeights[Mathf.Min((int)layer, 9)] = value;
		}
	}

	/// <summary>
	/// Length and Count both report the size of the serialized array, which can differ from
	/// LAYER_COUNT if the serialized data holds another length.
	/// </summary>
	public int Length
	{
		get
		{
			return this.layerWeights.Length;
		}
	}

	public int Count
	{
		get
		{
			return this.layerWeights.Length;
		}
	}

	/// <summary>
	/// Returns the live array, so writes through it change the stack.
	/// </summary>
	public float[] RawData
	{
		get
		{
			return this.layerWeights;
		}
	}

	private const int LAYER_COUNT = 6;

	[SerializeField]
	[EnumBackedArray(typeof(CameraPriorityLayer), true)]
	private float[] layerWeights = new float[6];

	/// <summary>
	/// Lists nine layers from highest to lowest priority. LowToHigh is the exact reverse.
	/// </summary>
	public static readonly CameraPriorityLayer[] HighToLow = new CameraPriorityLayer[]
	{
		CameraPriorityLayer.Transitions,
		CameraPriorityLayer.Cinematic,
		CameraPriorityLayer.Pause,
		CameraPriorityLayer.FocusOverrideLayer,
		CameraPriorityLayer.AltFocus,
		CameraPriorityLayer.AltTime,
		CameraPriorityLayer.Garden,
		CameraPriorityLayer.Focus,
		CameraPriorityLayer.Default
	};

	public static readonly CameraPriorityLayer[] LowToHigh = new CameraPriorityLayer[]
	{
		CameraPriorityLayer.Default,
		CameraPriorityLayer.Focus,
		CameraPriorityLayer.Garden,
		CameraPriorityLayer.AltTime,
		CameraPriorityLayer.AltFocus,
		CameraPriorityLayer.FocusOverrideLayer,
		CameraPriorityLayer.Pause,
		CameraPriorityLayer.Cinematic,
		CameraPriorityLayer.Transitions
	};
}
