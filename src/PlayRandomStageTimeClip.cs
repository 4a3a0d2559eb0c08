/*
 * Plays the next clip from a ShuffledList on one of several AudioSources, at most once per
 * minStageTime of stage time. It picks a free source, or, when all are busy, one chosen by
 * overrideMethod.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayRandomStageTimeClip : MonoBehaviour
{
    public AudioClip[] clips;
    private ShuffledList<AudioClip> queue;

    public AudioSource[] audioSources;
    public float minStageTime = 0.1f;

    private float lastPlayTime = -999f;

    public OverrideType overrideMethod;
    public enum OverrideType
    {
        DontPlay,
        StopOldest,
        StopNewest,
    }
    
    void Start()
    {
        queue = new ShuffledList<AudioClip>(clips);
    }

    public void PlayAudio()
    {
        // Abs makes the limit hold whether stage time moved forward or back. Example: with
        // minStageTime 0.1 and the last play at 5.0, a call at 5.05 or at 4.95 is skipped.
        if (Mathf.Abs(TimeTypeUtils.GetTime(TimeType.StageTime) - lastPlayTime) < minStageTime)
        {
            return;
        }
        lastPlayTime = TimeTypeUtils.GetTime(TimeType.StageTime);

        AudioClip clip = queue.GetNext();
        AudioSource source = GetBestSource();

        if (source != null)
        {
            source.clip = clip;
            source.Play();
        }
    }

    private AudioSource GetBestSource()
    {
        if (audioSources.Length == 0)
        {
            return null;
        }

        AudioSource oldestSource = audioSources[0];
        AudioSource newestSource = audioSources[0];

        for (int i = 0; i < audioSources.Length; ++i)
        {
            // The first idle source wins at once.
            if (!audioSources[i].isPlaying)
            {
                return audioSources[i];
            }

            if (audioSources[i].time < oldestSource.time)
            {
                oldestSource = audioSources[i];
            }

            if (audioSources[i].time > newestSource.time)
            {
                newestSource = audioSources[i];
            }
        }

        switch (overrideMethod)
        {
            case OverrideType.DontPlay:
                return null;
            case OverrideType.StopOldest:
                // Chosen by playback position: StopOldest reuses the busy source with the largest
                // time, and StopNewest the one with the smallest.
                return newestSource;
            case OverrideType.StopNewest:
                return oldestSource;
        }

        return null;
    }
}
