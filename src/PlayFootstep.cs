/*
 * Plays footstep clips on a left or right foot AudioSource, drawing without repeats from a queue
 * that refills from the full clip set once emptied.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayFootstep : MonoBehaviour
{
    public AudioClip[] clips;
    List<AudioClip> queued;
    public AudioSource leftFootAudio;
    public AudioSource rightFootAudio;

    void Start()
    {
        queued = new List<AudioClip>(clips);
    }

    public void OnFootstep(int footIndex)
    {
        if (queued.Count == 0)
        {
            if (clips.Length == 0)
            {
                return;
            }
            queued = new List<AudioClip>(clips);
        }

        int idx = ListUtils.RandomIndex(queued);
        AudioClip clip = queued[idx];
        // Removing the pick keeps it from repeating until every clip has been used; a footIndex
        // other than 0 or 1 still uses up a clip.
        queued.RemoveAt(idx);

        if (footIndex == 0)
        {
            leftFootAudio.clip = clip;
            leftFootAudio.Play();
        }
        else if (footIndex == 1)
        {
            rightFootAudio.clip = clip;
            rightFootAudio.Play();
        }
    }
}
