/*
 * Each frame, derives a signed drawing value from player input strength and from the stage-time
 * playback speed, then maps it through animation curves onto mixer parameters. Whichever of the
 * two inputs has the larger magnitude wins; positive values feed the forwards volume and negative
 * values the backwards volume. currentMusicValue moves toward the clamped value at a limited rate,
 * smoothing the music volume and low-pass cutoff.
 */
using UnityEngine;
using UnityEngine.Audio;

public class ForwardsBackwardsAudioVolumeControl : MonoBehaviour {

    public AudioMixer mixerWithForwardsAndBackwardsVolumes;    
    public string musicVolumeParamaterName;


    public string forwardsVolumeParameterName = "forwards_volume";
    public string backwardsVolumeParameterName = "backwards_volume";
    public string musicLowpassParameterName = "music_lowpass_CutoffFreq";

    public AnimationCurve forwardsVolumeCurve;
    public AnimationCurve backwardsVolumeCurve;
    public AnimationCurve musicVolumeCurve;
    public AnimationCurve musicLowpassCurve;

    [ConstInEditor]
    public float currentMusicValue;
    public float musicTransitionSpeed = 1.0f;

    void Update () {
        float drawingValue = 0;
        float inputValue = 0;
        float pageSpeed = 0;

        if (GardenInputManager.instance != null)
        {
            inputValue = GardenInputManager.instance.GetCurrentInputStrength();
        }

        // Skipped when deltaTime is 0, such as when paused, to avoid dividing by zero; pageSpeed
        // then stays 0.
        if (Time.deltaTime > 0)
        {
            float speedMultiplier = 1;
            if (GardenInputManager.instance != null)
            {
                speedMultiplier = GardenInputManager.instance.GetActiveSpeedMultiplier();
            }

            // Ratio of stage time to real time, divided by the configured input speed for its
            // direction; for example, stage time at 2x with forwardInputSpeed 2 and multiplier 1
            // gives 1.
            pageSpeed = StageTimeManager.GetDeltaTime(TimeType.StageTime) / Time.deltaTime;
            if (pageSpeed < 0)
            {
                pageSpeed /= SingletonScriptableObject<GlobalGameSettings>.instance.backInputSpeed * speedMultiplier;
            }
            else
            {
                pageSpeed /= SingletonScriptableObject<GlobalGameSettings>.instance.forwardInputSpeed * speedMultiplier;
            }
        }

        // Example: input 0.3 and pageSpeed -0.8 gives -0.8, so the backwards curve is evaluated at
        // 0.8 and the forwards curve at 0.
        if (Mathf.Abs(pageSpeed) > Mathf.Abs(inputValue))
        {
            drawingValue = pageSpeed;
        }
        else
        {
            drawingValue = inputValue;
        }

        // At musicTransitionSpeed 1, a full swing from -1 to 1 takes 2 s.
        currentMusicValue = Mathf.MoveTowards(currentMusicValue, Mathf.Clamp(drawingValue, -1, 1), Time.deltaTime * musicTransitionSpeed);

        // Unlike music, forwards and backwards volumes follow the unsmoothed value.
        float forwardsVolume = Mathf.Clamp01(drawingValue);
        float backwardsVolume = Mathf.Clamp01(-drawingValue);
        
        SetForwardVolume(GetTarget(forwardsVolumeCurve,  forwardsVolume));
        SetBackwardsVolume(GetTarget(backwardsVolumeCurve, backwardsVolume));

        // Music level is left alone during LevelOuttro and LevelIntro.
        if ( SingletonMonoBehaviour<ActManager>.instance != null && SingletonMonoBehaviour<ActManager>.instance.currentAct != Act.LevelOuttro && SingletonMonoBehaviour<ActManager>.instance.currentAct != Act.LevelIntro)
        {
            SetMusicVolume(GetTarget(musicVolumeCurve, currentMusicValue));
        }

        if (mixerWithForwardsAndBackwardsVolumes != null)
        {
            // The curve output is scaled to a cutoff in Hz, so 1 gives 22000; this is set
            // regardless of the current act.
            mixerWithForwardsAndBackwardsVolumes.SetFloat(musicLowpassParameterName, musicLowpassCurve.Evaluate(currentMusicValue) * 22000);
        }
    }

    private float GetTarget(AnimationCurve curve, float valueToEvaluate)
    {
        return curve.Evaluate(valueToEvaluate);
    }

    private void SetForwardVolume(float forwardVolume)
    {
        if (mixerWithForwardsAndBackwardsVolumes != null)
        {
            mixerWithForwardsAndBackwardsVolumes.SetFloat(forwardsVolumeParameterName, AudioUtility.LinearToDecibelsVolume(forwardVolume));
        }
    }

    private void SetBackwardsVolume(float backwardsVolume)
    {
        if (mixerWithForwardsAndBackwardsVolumes != null)
        {
            mixerWithForwardsAndBackwardsVolumes.SetFloat(backwardsVolumeParameterName, AudioUtility.LinearToDecibelsVolume(backwardsVolume));
        }
    }


    private void SetMusicVolume(float musicVolume)
    {
        float val;
        // GetFloat fails for a parameter the mixer does not expose, so the volume is written only
        // when the parameter exists.
        if (mixerWithForwardsAndBackwardsVolumes != null && !string.IsNullOrEmpty(musicVolumeParamaterName) && mixerWithForwardsAndBackwardsVolumes.GetFloat(musicVolumeParamaterName, out val))
        {
            mixerWithForwardsAndBackwardsVolumes.SetFloat(musicVolumeParamaterName, AudioUtility.LinearToDecibelsVolume(musicVolume));
        }
    }
}
