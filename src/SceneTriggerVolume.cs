using UnityEngine;

/// <summary>
/// A trigger zone placed in the scene that SceneTriggerParticles points at; it holds no play-time
/// behaviour.
/// </summary>
public class SceneTriggerVolume : MonoBehaviour
{
}
