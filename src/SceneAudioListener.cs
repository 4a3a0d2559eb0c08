/*
 * Keeps only the latest listener enabled: the first one seen is remembered, and each later one
 * disables the remembered listener and takes its place.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioListener))]
public class SceneAudioListener : MonoBehaviour
{
    static AudioListener last;

    private void Awake()
    {
        AudioListener mine = GetComponent<AudioListener>();
        if (last == null)
        {
            last = mine;
        }
        else if(mine != null)
        {
            last.enabled = false;
            last = mine;
        }
    }

    private void OnDestroy()
    {
    }

    private void HandleOnSceneReady(string prev, string next)
    {

    }
}
