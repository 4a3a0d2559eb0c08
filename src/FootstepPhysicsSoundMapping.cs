/*
 * Pairs a physic material with a footstep sound group, and a null material marks the fallback
 * entry for AudioManager's lookup.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

[System.Serializable]
public class FootstepPhysicsSoundMapping
{
    public PhysicMaterial                       physicMaterial;

    [SoundGroupAttribute]
    public string                               forwardsFootstep;
}
