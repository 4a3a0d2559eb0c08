/*
 * Keeps the newest listener enabled: Awake disables the current one and remembers it, and
 * OnDestroy re-enables that remembered listener. Only one earlier listener is remembered.
 */
using DarkTonic.MasterAudio;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioListener))]
public class RegisteredAudioListener : MonoBehaviour
{
    public AudioListener mine;

    static AudioListener last;
    static AudioListener current;

    private void Awake()
    {
        if(current != null && current != mine)
        {
            current.enabled = false;
            last = current;
        }

        mine.enabled = true;
        current = mine;
    }

    private void OnDestroy()
    {
        mine.enabled = false;

        current = last;
        if(current != null)
        {
            current.enabled = true;
        }
    }
}
