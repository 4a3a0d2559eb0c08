/*
 * Holds a lightning effect's lerp and jitter values and pushes them into a material property block
 * for each child renderer. A looping coroutine plays a held sound whose low-pass cutoff follows
 * the lerp value. Other components write lerpValue, jitterLerp and startOffset; Update turns them
 * into shader inputs, and the sound coroutine reads _lerpValue. In play mode the coroutine runs on
 * CoroutineRunner.instance rather than on this object, so OnDestroy has to stop it and the held
 * sound.
 */
using System.Collections;

using DarkTonic.MasterAudio;

using UnityEngine;

[ExecuteInEditMode]
public class LightningChain : MonoBehaviour
{
    [SerializeField, Range(0, 1f)] float _lerpValue = 1f;
    public float lerpValue
    {
        get => _lerpValue;
        set => _lerpValue = value;
    }

    [SerializeField, Range(0, 1f)] float _jitterLerp = 1f;
    public float jitterLerp
    {
        get => _jitterLerp;
        set => _jitterLerp = value;
    }

    public LerpMaterialBlockProperty[] lerpProperties;
    public LerpMaterialBlockProperty[] jitterProperty;
    public float startOffset = 0;
    public string StartPoint = "_StartPoint";
    [CompactStruct]
    public LightningChild [] strikes;

    [System.Serializable]
    public struct LightningChild
    {
        public Renderer renderer;
        [MinMaxSlider(0,1)]
        public FloatRange range;
        /// <summary>
        /// Created lazily in Update, so it is never serialized.
        /// </summary>
        [System.NonSerialized]
        public MaterialPropertyBlock mtlBlock;
    }

    Coroutine lightningSoundCoroutine;

    [System.NonSerialized]
    AudioLowPassFilter lowPassFilter ;
    [System.NonSerialized]
    PlaySoundResult lightningHoldSoundResult;
    [System.NonSerialized]
    float currentFrequency;
    [SoundGroup]
    public string lightningHoldSound = "LightningHold";
    public FloatRange lowPassFilterRange = new FloatRange(10, 10000);
    public float frequencyChangePerSecond = 22000;
    public AnimationCurve filterCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    void Start() 
    {
        if (Application.isPlaying) 
        {
            CoroutineRunner.CallbackThisFrame(Update);
            // The coroutine lives on CoroutineRunner.instance, so disabling this object does not
            // stop it; the loop checks isActiveAndEnabled itself.
            lightningSoundCoroutine = CoroutineRunner.instance.StartCoroutine(UpdateLightningSound());
        }
    }

    void OnDestroy() 
    {
        StopLightningHoldSound();
        if (lightningSoundCoroutine != null) 
        {
            CoroutineRunner.instance.StopCoroutine(lightningSoundCoroutine);
            lightningSoundCoroutine = null;
        }
    }

    void StopLightningHoldSound() 
    {
        // Clearing the result and the filter lets the next rise above lowPassFilterRange.from
        // start a fresh sound.
        if (lightningHoldSoundResult != null && lightningHoldSoundResult.ActingVariation != null)
        {
            lightningHoldSoundResult.ActingVariation.Stop(false, false);
            lightningHoldSoundResult = null;
            lowPassFilter = null;
        }
    }

	IEnumerator UpdateLightningSound() 
    {
        while (true) 
        {
            var targetFrequency = 0f;
			// The target frequency stays zero unless the object is active and the lerp lies in
			// (0,1], so a hidden chain fades its sound out.
			if (isActiveAndEnabled && gameObject.activeInHierarchy && _lerpValue > 0f && _lerpValue <= 1f)
            {
                targetFrequency = lowPassFilterRange.GetValue(filterCurve.Evaluate(_lerpValue));
            }
            // A sound starts only when none is playing and the target cutoff is above the range's
            // lower end.
            if (lightningHoldSoundResult == null && targetFrequency > lowPassFilterRange.from) 
            {
                currentFrequency = targetFrequency;
                lightningHoldSoundResult = MasterAudio.PlaySound3DFollowTransform(lightningHoldSound, transform);
                if (lightningHoldSoundResult != null && lightningHoldSoundResult.ActingVariation != null)
                {
                    lowPassFilter = lightningHoldSoundResult.ActingVariation.GameObj.GetOrAddComponent<AudioLowPassFilter>();
                }
            }
            if (lowPassFilter != null)
            {
                // Uses unscaled time, so the cutoff keeps moving while the game is paused. At
                // 22000 per second and 60 frames per second, it moves about 367 Hz per frame.
                currentFrequency = Mathf.MoveTowards(currentFrequency, targetFrequency, frequencyChangePerSecond * Time.unscaledDeltaTime);
                // Once the cutoff falls to the bottom of the range, the sound is stopped.
                if (currentFrequency <= lowPassFilterRange.from) 
                {
                    StopLightningHoldSound();
                }
                else 
                {
                    lowPassFilter.cutoffFrequency = currentFrequency;
                }
            }
            yield return null;
        }
    }

    public void Update()
    {
        for(int i = 0; i < strikes.Length;i++)
        {
            if (strikes[i].mtlBlock == null)
            {
                strikes[i].mtlBlock = new MaterialPropertyBlock();
            }
            // Remaps the chain's value into each child's range, clamped. With range 0.2 to 0.6 and
            // lerpValue 0.4, the child gets 0.5; any value at or below 0.2 gives 0.
            var v = Mathf.InverseLerp(strikes[i].range.from, strikes[i].range.to ,_lerpValue);
            MaterialBlockPropertyUtils.ApplyProperties(strikes[i].mtlBlock, lerpProperties, v );
            MaterialBlockPropertyUtils.ApplyProperties(strikes[i].mtlBlock, jitterProperty, jitterLerp );
            strikes[i].mtlBlock.SetFloat(StartPoint, startOffset );
            strikes[i].renderer.SetPropertyBlock(strikes[i].mtlBlock);
        }
    }
}
