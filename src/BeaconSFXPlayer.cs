/*
 * Plays the beacon's four sound groups from public methods: the buildup sound at the beacon's own
 * transform, and the light form, fly and enter sounds at lightTransform.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class BeaconSFXPlayer : MonoBehaviour
{

    /// <summary>
    /// Used only by the three light sounds, so it must be assigned before they play.
    /// </summary>
    public Transform                lightTransform;

    [SoundGroupAttribute]
    public  string                   buildupSound      = "Beacon_Buildup";
    [SoundGroupAttribute]
    public  string                   lightFormSound    = "Beacon_LightForm";
    [SoundGroupAttribute]
    public string                    lightFlySound     = "Beacon_LightFly";
    [SoundGroupAttribute]
    public string                    lightEnterSound   = "Beacon_LightEnter";



	public void PlayBuildupSFX()
	{
        MasterAudio.PlaySound3DAtTransform(buildupSound, transform);
    }

    public void PlayLightFormSFX()
    {
        MasterAudio.PlaySound3DAtTransform(lightFormSound, lightTransform);
    }

    public void PlayLightFlySFX()
    {
        MasterAudio.PlaySound3DAtTransform(lightFlySound, lightTransform);
    }

    public void PlayLightEnterSFX()
    {
        MasterAudio.PlaySound3DAtTransform(lightEnterSound, lightTransform);
	}
}
