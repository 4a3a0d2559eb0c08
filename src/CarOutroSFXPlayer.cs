/*
 * Plays the car outro's door-open, door-close and start sound groups, one public method each, all
 * through PlaySound3DFollowTransform on this object's own transform. The group names are editable
 * fields.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CarOutroSFXPlayer : MonoBehaviour
{

    [SoundGroupAttribute]
    public string                   doorOpenSound      = "Car_DoorOpen";
    [SoundGroupAttribute]
    public string                   doorCloseSound    = "Car_DoorClose";
    [SoundGroupAttribute]
    public string                   startSound   = "Car_Start";



	public void PlayDoorOpenSFX()
	{
        MasterAudio.PlaySound3DFollowTransform(doorOpenSound, transform);
    }

    public void PlayDoorCloseSFX()
    {
        MasterAudio.PlaySound3DFollowTransform(doorCloseSound, transform);
    }

    public void PlayCarStartSFX()
    {
        MasterAudio.PlaySound3DFollowTransform(startSound, transform);
	}
}
