/*
 * Moves a transform around inside a hover zone using Perlin noise. InitialiseAtPosition is called
 * once to seed the instance and set ping-pong curves. ApplyWander then runs each frame, easing the
 * transform toward a noise-chosen point and easing its scale.
 */
using UnityEngine;

/// <summary>
/// A function that allows a transform to smoothly wander with in a bound
/// </summary>
[System.Serializable]
public class ElementalWander
{
    #region public fields
    public AnimationCurve movementBehavior = AnimationCurve.Linear(0, 1f, 1f, 1f);
    public AnimationCurve scaleBehavior = AnimationCurve.Linear(0, 1f, 1f, 1f);

    public float rate = 1f;
    public float scaleRate = 1f;

    public TimeType timeType = TimeType.RealTime;

    public float seedValue = 1f;

    public float maxSpeed = 5f;
    public float timeToPosition = 0.5f;
    #endregion

    #region private fields
    private Vector3 velocity = default(Vector3);

    private Vector3 offsetPos = default(Vector3);

    private float timer = 0f;

    private float pTimer = 0f;
    private float sTimer = 0f;

    private float seed = 0f;
    #endregion

    #region public functions
    public void InitialiseAtPosition(Transform transform, Vector3 pos)
    {
        movementBehavior.postWrapMode = WrapMode.PingPong;
        movementBehavior.preWrapMode = WrapMode.PingPong;

        scaleBehavior.postWrapMode = WrapMode.PingPong;
        scaleBehavior.preWrapMode = WrapMode.PingPong;

        // The seed offsets every noise sample, so separate instances wander differently.
        seed = Random.value * seedValue;

        transform.position = pos;
        // Starts at zero scale so the light grows into view as ApplyWander eases its scale.
        transform.localScale = Vector3.zero;
    }

    public void ApplyWander(Transform transform, ElementalHoverZone zone)
    {
        var spd = rate * zone.elementalSpeedMultiplier;

        var deltaTime = StageTimeManager.GetDeltaTime(timeType);

        timer += spd * deltaTime;

        // The movement curve scales how fast the noise position advances; ping-pong wrapping lets
        // timer run past 1 without clamping.
        pTimer += spd * deltaTime * movementBehavior.Evaluate(timer + seed);

        // randomization time!
        var xP = Mathf.PerlinNoise(pTimer, seed);
        var yP = Mathf.PerlinNoise(seed, pTimer);
        var zP = Mathf.PerlinNoise(seed - pTimer, seed + pTimer);

        // Perlin values lie roughly in 0..1 and are mapped to -1..1, so 0.75 becomes 0.5; the
        // zone's transform then maps the point into world space.
        var unitPos = new Vector3((xP * 2f) - 1f, (yP * 2f) - 1f, (zP * 2f) - 1f);

        var offsetPos = zone.MapUnitSquareToArea(unitPos);

        // velocity holds SmoothDamp's state between frames, and maxSpeed caps the chase speed.
        transform.position = Vector3.SmoothDamp(transform.position, offsetPos, ref velocity,
            timeToPosition, maxSpeed);

        if (scaleRate != 0.0f)
        {
            sTimer += scaleRate * deltaTime * scaleBehavior.Evaluate(timer + seed);

            var scale = zone.elementalScaleInArea.GetValue(Mathf.PerlinNoise(seed, sTimer));

            // With a factor of deltaTime times 5, a 0.02 second frame closes 10% of the gap to the
            // target scale.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * scale, deltaTime * 5f);
        }
    }

    #endregion
}
