/*
 * Serializable pairing of one physic material with the sound group names for jumping from and
 * landing on it.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

[System.Serializable]
public class JumpPhysicsSoundMapping
{
    public PhysicMaterial                       physicMaterial;

    [SoundGroupAttribute]
    public string                               jump;

    [SoundGroupAttribute]
    public string                               land;
}
