using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hosts coroutines for code that has no MonoBehaviour of its own, or whose own object may be
/// switched off before the work is done. Created, and kept across scene loads, the first time it is
/// used.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    static CoroutineRunner _instance;

    public static CoroutineRunner instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("CoroutineRunner");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<CoroutineRunner>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Calls the action once delay seconds of scaled time have passed.
    /// </summary>
    public static Coroutine DoAfterDelay(float delay, Action action)
    {
        return instance.StartCoroutine(DelayRoutine(delay, action));
    }

    /// <summary>
    /// Calls the action at the end of the current frame, after every Start and Update of it.
    /// </summary>
    public static Coroutine CallbackThisFrame(Action action)
    {
        return instance.StartCoroutine(EndOfFrameRoutine(action));
    }

    /// <summary>
    /// Calls the action after the given number of frames have passed.
    /// </summary>
    public static Coroutine CallbackInXFrames(Action action, int frames)
    {
        return instance.StartCoroutine(FramesRoutine(action, frames));
    }

    internal static IEnumerator DelayRoutine(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    static IEnumerator EndOfFrameRoutine(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }

    static IEnumerator FramesRoutine(Action action, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        action();
    }
}
