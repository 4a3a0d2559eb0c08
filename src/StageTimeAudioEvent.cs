/*
 * Plays and seeks a forwards and a backwards MasterAudio sound group at a tracked transform, so
 * the audio position can follow a stage time offset in either playback direction. PlayForwards and
 * PlayBackwards start the group's sound if none is playing. They then convert the offset into a
 * sample position, mirroring it for clips whose pitch runs against the wanted direction. The stop
 * methods, SetVolume and IsPlaying act on the two stored results, and disabling stops both unless
 * MasterAudio reports the app is shutting down.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.Events;

public class StageTimeAudioEvent : MonoBehaviour
{    
    [SoundGroup]
    public string forwardsSoundGroup;
    [SoundGroup]
    public string backwardsSoundGroup;

    private PlaySoundResult forwardsResult;
    private PlaySoundResult backwardsResult;

    public Transform trackingTransform;

    /// <summary>
    /// Duration of the forwards clip at its pitch. Example: a 4-second clip at pitch 2 or -2 lasts
    /// 2 seconds. With no valid group, transform, source or clip it is 0.
    /// </summary>
    public float clipDuration
    {
        get
        {
            if (MasterAudio.IsValid(this.forwardsSoundGroup))
            {
                Transform trans = MasterAudio.FindGroupTransform(this.forwardsSoundGroup);
                if (trans != null)
                {
                    AudioSource source = trans.GetComponentInChildren<AudioSource>();
                    if (source != null && source.clip != null)
                    {
                        return source.clip.length / Mathf.Abs(source.pitch);
                    }
                }
            }
            return 0f;
        }
    }

    void Start()
    {
        // Defaults to this object's transform when none is set in the inspector.
        if(trackingTransform == null)
        {
            trackingTransform = transform;
        }
    }

    void OnDisable()
    {
        if (!MasterAudio.AppIsShuttingDown)
        {
            StopForwards();
            StopBackwards();
        }
    }

    public void PlayForwards(float offset)
    {
        if (isActiveAndEnabled && MasterAudio.IsValid(this.forwardsSoundGroup))
        {
            // A sound that is still playing is kept and only reseeked; a new one starts when none
            // exists or the last has finished.
            if (forwardsResult == null || !forwardsResult.ActingVariation.IsPlaying)
            {
                forwardsResult = MasterAudio.PlaySound3DAtTransform(forwardsSoundGroup, trackingTransform);
            }

            if(forwardsResult != null)
            {
                float adjustOffset = offset;
                bool adjusted = false;

                // A negative pitch plays the clip from end to start, so the offset is mirrored to
                // keep it measured as elapsed playback. Example: a 4-second clip with offset 1
                // seeks to 3 seconds.
                if (forwardsResult.ActingVariation.OriginalPitch < 0f)
                {
                    adjusted = true;
                    adjustOffset = forwardsResult.ActingVariation.VarAudio.clip.length - offset;
                }

                float offsetNorm = Mathf.Clamp01(adjustOffset / forwardsResult.ActingVariation.VarAudio.clip.length);
                int samples = forwardsResult.ActingVariation.VarAudio.clip.samples;
                int samplePosition = Mathf.RoundToInt(samples * offsetNorm);
                // Example: 176400 samples and offsetNorm 0.75 give 132300. An offsetNorm of 1
                // would give 176400, past the last index, so it is clamped to 176399.
                samplePosition = Mathf.Clamp(samplePosition, 0, Mathf.Max(0, samples - 1));

                // Seeking negative pitch clips causes exploding ears so we defer it by a frame, but only in this case to stop clipping
                if(adjusted)
                {
                    CoroutineRunner.CallbackInXFrames(() =>
                    {
                        // The deferred setter rechecks the result, since it may have been stopped
                        // and cleared before the frame passes.
                        SetForwardsSamplePosition(samplePosition);
                    }, 1);
                }
                else
                {
                    forwardsResult.ActingVariation.VarAudio.timeSamples = samplePosition;
                }
            }
        }
    }

    public void StopForwards()
    {
        if (forwardsResult != null)
        {
            forwardsResult.ActingVariation.Stop();
        }
        forwardsResult = null;
    }

    public void PlayBackwards(float offset)
    {
        if (isActiveAndEnabled && MasterAudio.IsValid(this.backwardsSoundGroup))
        {
            if (backwardsResult == null || !backwardsResult.ActingVariation.IsPlaying)
            {
                backwardsResult = MasterAudio.PlaySound3DAtTransform(backwardsSoundGroup, trackingTransform);
            }

            if (backwardsResult != null)
            {
                float adjustOffset = offset;
                // Here the offset counts the time left before playback reaches its end. A positive
                // pitch runs toward the end of the clip, so the position is length minus offset; a
                // negative pitch runs toward zero, so the offset is used directly.
                bool adjusted = true;

                if(backwardsResult.ActingVariation.OriginalPitch > 0f)
                {
                    adjusted = false;
                    adjustOffset = backwardsResult.ActingVariation.VarAudio.clip.length - offset;
                }

                float offsetNorm = Mathf.Clamp01(adjustOffset / backwardsResult.ActingVariation.VarAudio.clip.length);
                int samples = backwardsResult.ActingVariation.VarAudio.clip.samples;
                int samplePosition = Mathf.RoundToInt(samples * offsetNorm);
                samplePosition = Mathf.Clamp(samplePosition, 0, Mathf.Max(0, samples - 1));

                // Seeking negative pitch clips causes exploding ears so we defer it by a frame, but only in this case to stop clipping
                if (adjusted)
                {
                    CoroutineRunner.CallbackInXFrames(() =>
                    {
                        SetBackwardsSamplePosition(samplePosition);
                    }, 1);
                }
                else
                {
                    backwardsResult.ActingVariation.VarAudio.timeSamples = samplePosition;
                }
            }
        }
    }

    void SetForwardsSamplePosition(int samplePosition)
    {
        if (forwardsResult != null &&
            forwardsResult.ActingVariation != null &&
            forwardsResult.ActingVariation.VarAudio != null)
        {
            forwardsResult.ActingVariation.VarAudio.timeSamples = samplePosition;
        }

    }

    void SetBackwardsSamplePosition(int samplePosition)
    {
        if (backwardsResult != null &&
            backwardsResult.ActingVariation != null &&
            backwardsResult.ActingVariation.VarAudio != null)
        {
            backwardsResult.ActingVariation.VarAudio.timeSamples = samplePosition;
        }
    }

    public void StopBackwards()
    {
        if (backwardsResult != null)
        {
            backwardsResult.ActingVariation.Stop();
        }
        backwardsResult = null;
    }

    /// <summary>
    /// Adjusts whichever of the two sounds is currently held.
    /// </summary>
    public void SetVolume(float volume)
    {
        if (backwardsResult != null)
        {
            backwardsResult.ActingVariation.AdjustVolume(volume);
        }

        if (forwardsResult != null)
        {
            forwardsResult.ActingVariation.AdjustVolume(volume);
        }
    }

    public bool IsPlaying()
    {
        return (backwardsResult != null && backwardsResult.ActingVariation.IsPlaying)
            || (forwardsResult != null && forwardsResult.ActingVariation.IsPlaying);
    }
}
