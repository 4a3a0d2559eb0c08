/*
 * Every frame, in the editor too, writes layerWeight into the camera controller's priority stack
 * for the chosen layer. If several components set the same layer, the last one to run in a frame
 * wins.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetCameraLayerWeight : MonoBehaviour
{
	private void Update()
	{
		if (SingletonMonoBehaviour<CameraController>.instance != null)
		{
			SingletonMonoBehaviour<CameraController>.instance.priorities[this.priorityLayer] = this.layerWeight;
		}
	}

	public CameraPriorityLayer priorityLayer;

	[Range(0f, 1f)]
	public float layerWeight;
}
