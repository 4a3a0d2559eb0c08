/*
 * Makes a Light's range and intensity wander around their starting values, driven by Perlin noise.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {

	float startRange;
	float startIntensity;
	float timer;
	float seed;

	public float rate = 1f;
	public float rangeScale = 0.1f;
	public float intensityScale = 0.1f;

	void Start() {
		startRange = GetComponent<Light>().range;
		startIntensity = GetComponent<Light>().intensity;
		// A random row in the noise field keeps several flickering lights out of step.
		seed = Random.value;

	}

	void LateUpdate() {

		timer += rate * Time.deltaTime;
		
		var randomness = Mathf.PerlinNoise(timer, seed);

		// The noise is centred on 0.5, so a range of 10, rangeScale 0.1 and noise 0.8 give 10 + 10
		// × 0.3 × 0.1 = 10.3.
		GetComponent<Light>().range = startRange + (startRange * (randomness - 0.5f) * rangeScale);
		GetComponent<Light>().intensity = startIntensity + (startIntensity * (randomness - 0.5f) * intensityScale);
	}

}
