/*
 * Plays the bridge-fall sound group at the target transform whenever BridgeFall is called.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class DrawbridgeSFXPlayer : MonoBehaviour
{

    public Transform target;
    [SoundGroupAttribute]
    public string                   bridgeFallSound      = "Drawbridge_Fall";



	public void BridgeFall()
	{
        MasterAudio.PlaySound3DAtTransform(bridgeFallSound, target);
	}
}
