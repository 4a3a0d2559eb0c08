/*
 * Plays the hose's water start sound and a water loop at hoseTransform. It keeps the loop's play
 * result so the loop can be stopped later and so Update can set its volume to loopVolume every
 * frame.
 */
using UnityEngine;

using DarkTonic.MasterAudio;

public class HoseFinaleSFXPlayer : MonoBehaviour
{
    [SoundGroupAttribute]
    public string                   waterStartSound;
    [SoundGroupAttribute]
    public string                   waterLoopSound;

    public Transform                hoseTransform;


    public float                    loopVolume;
        
    private PlaySoundResult         waterLoop;



    public void PlayWaterStartSFX()
    {
        MasterAudio.PlaySound3DAtTransform(waterStartSound, hoseTransform);
    }

    public void StartWaterLoopSFX()
    {
        waterLoop  = MasterAudio.PlaySound3DAtTransform(waterLoopSound, hoseTransform);
    }

    public void StopWaterLoopSFX()
    {
        // Acts only while a loop is held, and clears the handle so Update stops adjusting it.
        if(waterLoop != null && waterLoop.ActingVariation != null)
        {
            waterLoop.ActingVariation.Stop();
            waterLoop   = null;
        }
    }

    public void Update()
    {
        if(waterLoop != null && waterLoop.ActingVariation != null)
        {
            waterLoop.ActingVariation.AdjustVolume(loopVolume);
        }
    }
}
