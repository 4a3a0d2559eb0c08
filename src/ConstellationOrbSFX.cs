/*
 * Plays the configured MasterAudio sound group once, without keeping a handle, when the
 * constellation reveal is signalled.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class ConstellationOrbSFX : MonoBehaviour
{
    [SoundGroup]
    public string constellationReveal = "Constellation_Reveal";

    public void SFXConstellationReveal()
    {
        MasterAudio.PlaySoundAndForget(constellationReveal);
    }
}
