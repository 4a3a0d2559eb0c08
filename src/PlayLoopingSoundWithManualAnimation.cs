/*
 * Keeps a looping MasterAudio sound playing at this transform while a ManualAnimation's normalised
 * play time is above zero. Each frame it drives a low-pass cutoff and the pitch from that time. It
 * stops the sound when the time returns to zero or the component is destroyed.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class PlayLoopingSoundWithManualAnimation : MonoBehaviour
{
    [SoundGroup]
    public string loopingSound;

    [DefaultSelf]
    public ManualAnimation manualAnimation;
    /// <summary>
    /// The default curve holds 22000 Hz at both ends, keeping the cutoff there at any play time.
    /// </summary>
    public AnimationCurve lowPassHertzCurve = AnimationCurve.Linear(0, 22000, 1, 22000);
    public FloatRange pitchRange = new FloatRange(1,1);

    private PlaySoundResult loopingSoundResult;
    private AudioLowPassFilter lowPassFilter;

    void OnDestroy()
    {
        if (loopingSoundResult != null)
        {
            if (loopingSoundResult.ActingVariation != null)
            {
                loopingSoundResult.ActingVariation.Stop();
            }
            loopingSoundResult = null;
            lowPassFilter = null;
        }
    }

    void Update()
    {
        if (manualAnimation != null)
        {
            if (manualAnimation.normalisedPlayTime > 0f)
            {
                if (loopingSoundResult == null)
                {
                    loopingSoundResult = MasterAudio.PlaySound3DAtTransform(loopingSound, transform);
                    if(loopingSoundResult != null && loopingSoundResult.ActingVariation != null)
                    {
                        // The filter is added to the playing variation's own object, so it acts on
                        // that voice's AudioSource.
                        lowPassFilter = loopingSoundResult.ActingVariation.GameObj.GetOrAddComponent<AudioLowPassFilter>();
                    }
                }

                if (loopingSoundResult != null && loopingSoundResult.ActingVariation != null)
                {
                    if(lowPassFilter != null)
                    {
                        lowPassFilter.cutoffFrequency = lowPassHertzCurve.Evaluate(
                            manualAnimation.normalisedPlayTime);
                    }
                    loopingSoundResult.ActingVariation.VarAudio.pitch = pitchRange.GetValue(manualAnimation.normalisedPlayTime);
                }
            }
            else if (loopingSoundResult != null)
            {
                if (loopingSoundResult.ActingVariation != null)
                {
                    loopingSoundResult.ActingVariation.Stop();
                }
                // Clearing the result lets the next rise above zero start a new sound.
                loopingSoundResult = null;
                lowPassFilter = null;
            }
        }
    }
}
