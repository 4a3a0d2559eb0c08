/*
 * A time value pairs a current time with the delta of its last change. ConcreteTimeData can be
 * ticked, set directly or built as the sum of two others, and packs both into a shader vector.
 */
using UnityEngine;

public interface TimeData {
    float deltaTime { get; }
    float time { get; }

    Vector4 GetShaderTimeVector();
}

public class ConcreteTimeData : TimeData {
    public ConcreteTimeData() : this(0f, 0f) { }

    public ConcreteTimeData(float absolute, float delta) {
        time = absolute;
        deltaTime = delta;
    }

    public float deltaTime {
        get;
        protected set;
    }

    public float time {
        get;
        protected set;
    }

    public void Tick(float delta) {
        time += delta;
        deltaTime = delta;
    }

    public void SetTime(float newStageTime) {
        // The delta comes from the jump, e.g. going from 3 to 2.5 gives -0.5.
        deltaTime = newStageTime - time;
        time = newStageTime;
    }

    public void SetTime(float newStageTime, float delta) {
        deltaTime = delta;
        time = newStageTime;
    }

    public void SetCombined(TimeData a, TimeData b) {
        time = a.time + b.time;
        deltaTime = a.deltaTime + b.deltaTime;
    }

    /// <summary>
    /// A zero delta makes the last component infinite under float division.
    /// </summary>
    public Vector4 GetShaderTimeVector() {
        // (t/20, t, dt, 1/dt)
        return new Vector4(time / 20f, time, deltaTime, 1f / deltaTime);
    }
}
