/*
 * Shader time that follows a scene delta and publishes (t/20, t, dt, 1/dt) as a global shader
 * vector under shaderGlobalName. Each UpdateTime call picks a delta, adds it to its own time and
 * publishes the vector, skipping publication when the name is null or empty.
 */
using UnityEngine;

[System.Serializable]
public class GlobalShaderTime : ConcreteTimeData {
    public TimeType matchTime;

    [Infobox("Used In Shaders... _SceneTime (t/20, t, dt, 1/dt)")]
    public string shaderGlobalName = "_SceneTime";
    public float minAbsTimeSpeed = 0.033333335f;

    public GlobalShaderTime(string label="_SceneTime", float timeSpeed = 0.033333335f) {
        shaderGlobalName = label;
        minAbsTimeSpeed = timeSpeed;
    }

    public GlobalShaderTime(TimeType matchTime, string label = "_SceneTime", float timeSpeed = 0.033333335f) {
        this.matchTime = matchTime;
        shaderGlobalName = label;
        minAbsTimeSpeed = timeSpeed;
    }

    public float globalTime {
        get { return time; }
        private set { time = value; }
    }

    public float globalDt {
        get { return deltaTime; }
        private set { deltaTime = value; }
    }

    public void UpdateTime(float sceneDeltaTime) {
        if (Application.isPlaying) { // hack: if we're in edit mode we don't want any smoothing / lerping since time can be scrubbed in either direction
            // A blend factor of 10 times the frame delta, e.g. 0.2 at 0.02 seconds per frame,
            // moves a fifth of the way to the target delta each frame.
            globalDt = Mathf.Lerp(globalDt, GetTargetDelta(sceneDeltaTime), 10f * Time.deltaTime);
        } else {
            globalDt = GetTargetDelta(sceneDeltaTime);
        }
        globalTime += globalDt;

        if (!string.IsNullOrEmpty(shaderGlobalName)) {
            Shader.SetGlobalVector(shaderGlobalName, GetShaderTimeVector());
        }
    }

    /// <summary>
    /// Keeps the delta at least minAbsTimeSpeed times the frame delta in the scene delta's
    /// direction, so shader time keeps moving while scene time stalls. For example, 0.03 and a 0.02
    /// frame give at least 0.0006. A zero scene delta counts as forward, and a zero frame delta
    /// gives 0.
    /// </summary>
    float GetTargetDelta(float sceneDeltaTime) {
        float absUnityDelta = Time.deltaTime;
        if (absUnityDelta > 0f) {
            if(sceneDeltaTime < 0f) {
                return Mathf.Min(sceneDeltaTime, -minAbsTimeSpeed * absUnityDelta);
            } else {
                return Mathf.Max(sceneDeltaTime, minAbsTimeSpeed * absUnityDelta);
            }
        } else {
            return 0f;
        }
    }
}
