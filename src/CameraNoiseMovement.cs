/*
 * Produces smoothly wandering position and rotation offsets from Perlin noise. Update advances
 * noise time by dt times the wander rate and scales each axis by the settings' amplitudes and
 * strength, which is 0 in the defaults.
 */
using UnityEngine;

public class CameraNoiseMovement
{
    public Vector3 position { get; private set; }
    public Vector3 rotation { get; private set; }

    private float t;
    private float posSeed;
    private float rotSeed;

    public CameraNoiseMovement()
    {
        posSeed = Random.value;
        rotSeed = Random.value;
    }

    public void Update(float dt, CameraSettings camSettings)
    {
        t += dt * camSettings.noiseWanderRate;

        position = Get(posSeed).Multiply(camSettings.noiseTranslation) * camSettings.noiseStrength;
        rotation = Get(rotSeed).Multiply(camSettings.noiseRotationAmount) * camSettings.noiseStrength;
    }

    private Vector3 Get( float seed )
    {
        // Subtracting 0.5 centres each axis near zero, and separate seeds keep position and
        // rotation uncorrelated.
        return new Vector3(Mathf.PerlinNoise(t, seed) - 0.5f, Mathf.PerlinNoise(seed, t) - 0.5f, Mathf.PerlinNoise(seed - t, seed + t) - 0.5f);
    }
}
