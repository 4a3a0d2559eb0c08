/*
 * Serializable shake settings handed to DOTween's shake. The shake drives either a Unity Camera's
 * position or a GameCamera through its shake getter and setter. Static events fire when any shake
 * starts and ends, and the settings are passed as their payload.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Wrapper for the shake camera tween. 
/// </summary>
[Serializable]
public struct ShakeCameraSettings
{
    public float duration;
    public Vector3 shakeAmount;
    public int vibrato;
    [Range(0, 180)]
    public float randomness;
    public bool fadeOut;

    /// <summary>
    /// Not used by the shake calls shown here; it is carried as part of the payload that
    /// subscribers receive.
    /// </summary>
    public bool supressRumble;

    /// <summary>
    /// Static, so every subscriber hears every shake from all settings values.
    /// </summary>
    public static event Action<ShakeCameraSettings> OnShakeStarted, OnShakeEnded;

    /// <summary>
    /// Gets the default shake settings object.
    /// </summary>
    public static ShakeCameraSettings Default
    {
        get
            {
                // supressRumble stays at its default of false.
                ShakeCameraSettings defaultSettings = new ShakeCameraSettings
                {
                    duration = 0.5f,
                    shakeAmount = new Vector3(3, 1, 1),
                    vibrato = 20,
                    randomness = 90,
                    fadeOut = true
                };

                return defaultSettings;
            }
    }

    /// <summary>
    ///  Trigger the shake with camera component
    /// </summary>
    /// <param name="camera"></param>
    public void Shake(UnityEngine.Camera camera)
    {
        // The shake is relative to the current position and runs in LateUpdate, after ordinary
        // updates.
        Tweener shakeTween = camera.DOShakePosition(duration, shakeAmount, vibrato, randomness, fadeOut)
            .SetRelative().SetUpdate(UpdateType.Late)
            .OnStart(ShakeStarted)
            .OnComplete(ShakeEnded)
            .Play();
    }

    /// <summary>
    /// Trigger the shake with game camera component
    /// </summary>
    /// <param name="camera"></param>
    public void Shake(GameCamera camera)
    {
        // Shakes through the camera's getter and setter pair instead of a transform, so the
        // GameCamera applies the offset itself.
        Tweener shakeTween = DOTween.Shake(camera.GetShakeAmount, camera.SetShakeOffset, duration, shakeAmount, vibrato, randomness, fadeOut)
            .SetRelative(true)
            .SetUpdate(UpdateType.Late)
            .OnStart(ShakeStarted)
            .OnComplete(ShakeEnded)
            .Play();
    }

    /// <summary>
    /// Because this is a struct, the delegate made from this method holds a boxed copy taken when
    /// Shake runs. Later changes to the caller's settings do not reach the event payload.
    /// </summary>
    void ShakeStarted()
    {
        OnShakeStarted.CallSafe(this);
    }

    void ShakeEnded()
    {
        OnShakeEnded.CallSafe(this);
    }
}
