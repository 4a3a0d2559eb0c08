using System;
using UnityEngine;

/// <summary>
/// Coroutine helpers that run on a given host, so the work stops with that object; usable as
/// extension methods of the host.
/// </summary>
public static class CoroutineUtils
{
    /// <summary>
    /// Calls the action on the host once delay seconds of scaled time have passed.
    /// </summary>
    public static Coroutine DoAfterDelay(this MonoBehaviour host, float delay, Action action)
    {
        return host.StartCoroutine(CoroutineRunner.DelayRoutine(delay, action));
    }
}
