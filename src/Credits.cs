using System;
using UnityEngine;

/// <summary>
/// The credits roll: from the moment it is enabled it runs for its duration, then tells listeners
/// the credits are stopping and how long they take to fade.
/// </summary>
public class Credits : MonoBehaviour
{
    public static event Action OnCreditsStarted;
    /// <summary>Raised once at the end of the roll with the fade-out time in seconds.</summary>
    public static event Action<float> OnCreditsStopping;

    public float duration = 60f;
    public float fadeOutDuration = 3f;

    float timer;
    bool stopping;

    void OnEnable()
    {
        timer = 0f;
        stopping = false;
        OnCreditsStarted.CallSafe();
    }

    void Update()
    {
        if (stopping)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= duration)
        {
            stopping = true;
            OnCreditsStopping.CallSafe(fadeOutDuration);
        }
    }
}
