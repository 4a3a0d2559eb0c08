/*
 * Holds a trigger volume, a particle prefab, spawned particle instances and their container; its
 * Start is empty.
 */
using UnityEngine;

public class SceneTriggerParticles : MonoBehaviour, IEditModeBehaviour
{
	[DefaultSelf(PropertyFlags.DISABLED)] public SceneTriggerVolume triggerZone;
	public StageTimeParticles prefab;
	public StageTimeParticles[] particles = new StageTimeParticles[0];
	[ConstInEditor] public Transform container;

	private void Start()
	{
	}
}
