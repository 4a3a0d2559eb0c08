/*
 * Ties a press-and-hold button to audio. While the button is held, the playlist controller named
 * in fadeOutPlaylistWithResolve is turned down and a resolve sound rises in volume and pitch with
 * hold progress. On completion the playlist is silenced, an end sound plays, the listeners are
 * removed and the resolve sound fades out over two seconds. Start takes the button from the
 * inspector or, failing that, finds it under the GardenConstellation singleton.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ConstellationResolveSounds : MonoBehaviour
{
    [SoundGroup]
    public string snapshotResolveSound = "Snapshot_Resolve";
    [SoundGroup]
    public string snapshotResolveEndSound = "Snapshot_Resolve_End";
    public PressAndHoldButton pressAndHoldButton;
    public string fadeOutPlaylistWithResolve = "PlaylistControllerConstellationMusic";
    /// <summary>
    /// Created on the first positive hold update and cleared when progress drops back to zero, so
    /// each hold plays at most one resolve sound.
    /// </summary>
    PlaySoundResult SnapshotResolveSoundResult;
    Coroutine fadeOutResolveSoundCoroutine = null;
    const float SNAPSHOT_RESOLVE_FADE_OUT_DURATION = 2.0f;
    const float SNAPSHOT_RESOLVE_PITCH_SHIFT = 3.0f;
    /// <summary>
    /// Ensures listeners are removed at most once, whether by completion or by OnDestroy.
    /// </summary>
    bool listenersAdded = false;

    public void Start()
    {
        if (pressAndHoldButton == null)
        {
            pressAndHoldButton = SingletonMonoBehaviour<GardenConstellation>.instance.GetComponentInChildren<PressAndHoldButton>();
        }

        if (pressAndHoldButton != null)
        {
            pressAndHoldButton.onHeldDown.AddListener(HandleOnHeldDown);
            pressAndHoldButton.onComplete.AddListener(HandleOnComplete);
            listenersAdded = true;
        }
    }

    private void OnDestroy()
    {
        if (listenersAdded)
        {
            pressAndHoldButton.onHeldDown.RemoveListener(HandleOnHeldDown);
            pressAndHoldButton.onComplete.RemoveListener(HandleOnComplete);
            listenersAdded = false;
        }
    }

    void FadeOutSnapshotResolve()
    {
        if (fadeOutResolveSoundCoroutine == null)
        {
            // Started on CoroutineRunner, so the fade is not tied to this component's lifetime.
            fadeOutResolveSoundCoroutine = CoroutineRunner.instance.StartCoroutine(FadeOutSnapshotResolveCoroutine());
        }
    }

    /// <summary>
    /// Linear fade on unscaled time, so it runs even when timeScale is 0; with 1 s of the 2 s
    /// remaining the volume is 0.5. The sound is then stopped.
    /// </summary>
    IEnumerator FadeOutSnapshotResolveCoroutine()
    {
        if (SnapshotResolveSoundResult != null && SnapshotResolveSoundResult.ActingVariation != null)
        {
            float fadeTimeRemaining = SNAPSHOT_RESOLVE_FADE_OUT_DURATION;
            while (fadeTimeRemaining > 0)
            {
                fadeTimeRemaining -= Time.unscaledDeltaTime;
                SnapshotResolveSoundResult.ActingVariation.AdjustVolume(Mathf.Clamp01(fadeTimeRemaining / SNAPSHOT_RESOLVE_FADE_OUT_DURATION));
                yield return null;
            }
            SnapshotResolveSoundResult.ActingVariation.Stop();
        }
        fadeOutResolveSoundCoroutine = null;
    }

    /// <summary>
    /// Progress is the hold time divided by the button's hold duration, for example 1.5 s of 3 s
    /// gives 0.5. That sets playlist volume to 1 - sqrt(0.5) ≈ 0.29, resolve volume to 0.5 and
    /// pitch to 1.5. With a zero button duration the raw seconds are used.
    /// </summary>
    void HandleOnHeldDown(PressAndHoldButton button, float holdDuration)
    {
        float totalHoldTime = holdDuration;
        if (button.holdDuration > 0)
        {
            totalHoldTime /= button.holdDuration;
        }

        MasterAudio.FadePlaylistToVolume(fadeOutPlaylistWithResolve, Mathf.Clamp01(1.0f - Mathf.Pow(totalHoldTime,0.5f)), 0);
        if (totalHoldTime > 0)
        {
            if (SnapshotResolveSoundResult == null && !string.IsNullOrEmpty(snapshotResolveSound))
            {
                SnapshotResolveSoundResult = MasterAudio.PlaySound(snapshotResolveSound);
            }

            if (SnapshotResolveSoundResult != null && SnapshotResolveSoundResult.ActingVariation != null)
            {
                SnapshotResolveSoundResult.ActingVariation.AdjustVolume(totalHoldTime);
                SnapshotResolveSoundResult.ActingVariation.VarAudio.pitch = totalHoldTime * SNAPSHOT_RESOLVE_PITCH_SHIFT;
            }
        }
        else
        {
            // Zero progress stops and forgets the sound, so the next hold starts it afresh.
            if (SnapshotResolveSoundResult != null)
            {
                if (SnapshotResolveSoundResult.ActingVariation != null)
                {
                    SnapshotResolveSoundResult.ActingVariation.Stop();
                }
                SnapshotResolveSoundResult = null;
            }
        }
    }

    void HandleOnComplete(PressAndHoldButton button, float holdDuration)
    {
        MasterAudio.FadePlaylistToVolume(fadeOutPlaylistWithResolve, 0, 0);
        if (!string.IsNullOrEmpty(snapshotResolveEndSound))
        {
            MasterAudio.PlaySound(snapshotResolveEndSound);
        }
        // Later hold events would otherwise raise the playlist volume again or restart the resolve
        // sound.
        if (listenersAdded)
        {
            pressAndHoldButton.onHeldDown.RemoveListener(HandleOnHeldDown);
            pressAndHoldButton.onComplete.RemoveListener(HandleOnComplete);
            listenersAdded = false;
        }

        FadeOutSnapshotResolve();
    }
}
