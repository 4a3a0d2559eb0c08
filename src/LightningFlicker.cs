/*
 * Simulates lightning on a Light. A looping coroutine waits a random interval, then fires a random
 * number of flashes. Each flash sets a peak intensity and records when it happened. Update then
 * fades intensity and colour from the flash back to the base values cached in Awake.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(Light))]
public class LightningFlicker : MonoBehaviour {

    Color baseColour = Color.white;
    float baseIntensity = 1f;

    public Color flashColour = Color.white;
    public float flashIntensity = 1f;

    public float minTimeBetweenStrikes = 3f;
    public float maxTimeBetweenStrikes = 10f;

    public int minFlashesPerStrike = 2;
    public int maxFlashesPerStrike = 4;

    public float minTimeBetweenFlashes = 0.3f;
    public float maxTimeBetweenFlashes = 0.3f;

    public float flashFalloffDuration = 2f;

    public EasingType flashFalloffEasing;
    
    Light lightComponent;
    float lastFlashTime;
    float lastFlashIntensity;
    public bool activateLightning = false;

    void Awake()
    {
        lightComponent = GetComponent<Light>();
        // These cached values are the targets every flash fades back to.
        baseIntensity = lightComponent.intensity;
        baseColour = lightComponent.color;
    }

    void OnEnable() {
        // A disabled object stops its coroutines, so re-enabling starts a fresh strike loop here.
        StartCoroutine(StrikeControl());
    }

    void Update()
    {
        if (Time.time - lastFlashTime <= flashFalloffDuration)
        {
            // The fraction runs from 0 at the flash to 1 after flashFalloffDuration; with 2 s, it
            // is 0.25 half a second after the flash.
            lightComponent.intensity = Easing.Ease(
                lastFlashIntensity,
                baseIntensity,
                (Time.time - lastFlashTime) / flashFalloffDuration,
                flashFalloffEasing);
            lightComponent.color = Color.Lerp(flashColour, baseColour, (Time.time - lastFlashTime) / flashFalloffDuration);
        }
    }

    IEnumerator StrikeControl() {
        while (true)
            yield return InitiateNextStrikeAfterSeconds(Random.Range(minTimeBetweenStrikes, maxTimeBetweenStrikes));
    }

    IEnumerator InitiateNextStrikeAfterSeconds(float waitDuration)
    {
        yield return new WaitForSeconds(waitDuration);
        // The integer Random.Range excludes its maximum, so 2 and 4 give 2 or 3 flashes.
        yield return InitiateLightningStrikeWithFlashCount(Random.Range(minFlashesPerStrike, maxFlashesPerStrike));
    }

    IEnumerator InitiateLightningStrikeWithFlashCount(int flashCount)
    {
        for (int i = 0; i < flashCount; i++)
        {
            lightComponent.intensity = flashIntensity;
            // Each flash restarts the falloff that Update applies.
            lastFlashTime = Time.time;
            lastFlashIntensity = flashIntensity;
            yield return new WaitForSeconds(Random.Range(minTimeBetweenFlashes, maxTimeBetweenFlashes));
        }
    }
}
