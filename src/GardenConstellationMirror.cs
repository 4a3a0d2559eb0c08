/*
 * Snaps this object to the GardenConstellation singleton's world position and rotation once when
 * it starts, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GardenConstellationMirror : MonoBehaviour, IEditModeBehaviour
{
	public void Start()
	{
		UpdatePosition();
	}

	private void UpdatePosition()
	{
		if (SingletonMonoBehaviour<GardenConstellation>.instance != null)
		{
			base.transform.position = SingletonMonoBehaviour<GardenConstellation>.instance.transform.position;
			base.transform.rotation = SingletonMonoBehaviour<GardenConstellation>.instance.transform.rotation;
		}
	}
}
