/*
 * Reports time from a TimeType clock plus an offset, and can freeze time and then ease back to the
 * live value. While the application is playing and the state is not NORMAL, GetTime returns the
 * stored currentTime. Update must be called every frame to advance the easing. In edit mode the
 * target time is always returned.
 */
using UnityEngine;

public struct TimeTracker
{
    public TimeType timeType { get; private set; }
    private float currentTime;
    private float catchUpTime;

    private enum State
    {
        NORMAL,
        PAUSED,
        UNPAUSING,
    }
    private State state;

    private float timeOffset;

    public TimeTracker(TimeType type)
    {
        this.timeType = type;
        this.currentTime = type.GetTime();
        this.catchUpTime = 0.0f;
        this.timeOffset = 0.0f;
        this.state = State.NORMAL;
    }

    public float GetTime()
    {
        // Outside play mode, pause and easing are ignored.
        return (Application.isPlaying && state != State.NORMAL) ? currentTime : GetTargetTime();
    }

    private float GetTargetTime()
    {
        return (timeType.GetTime() + timeOffset);
    }

    public void PauseTime()
    {
        // Pausing again keeps the first frozen value.
        if ( state != State.PAUSED )
        {
            currentTime = GetTargetTime();
        }
        state = State.PAUSED;
    }

    public void AddTime( float timeToAdd, float lerpTime )
    {
        // Offsets accumulate, and the shown time catches up over lerpTime.
        timeOffset += timeToAdd;
        Unpause( lerpTime );
    }

    public void ForceSetTime( float timeToAdd, float lerpTime = 0.0f )
    {
        // Sets the offset absolutely. With lerpTime 0 the state is unchanged, so a paused tracker
        // stays frozen.
        timeOffset = timeToAdd;
        if ( lerpTime > 0.0f )
        {
            Unpause( lerpTime );
        }
    }

    public bool IsPaused()
    {
        return state != State.NORMAL;
    }

    public void Unpause( float lerpTime )
    {
        state = State.UNPAUSING;
        catchUpTime = lerpTime;
    }

    public void Update( float deltaTime )
    {
        if ( state == State.NORMAL )
        {
            currentTime = GetTargetTime();
        }
        else if ( state == State.UNPAUSING )
        {
            if ( catchUpTime > 0.0f )
            {
                float speedRatio = 1.0f / catchUpTime;
                // The lerp factor is deltaTime over the remaining catch-up time. For example, with
                // 0.5 s left and a 0.1 s step it closes 20% of the gap; Mathf.Lerp clamps the
                // factor at 1.
                currentTime = Mathf.Lerp( currentTime, GetTargetTime(), speedRatio * deltaTime );
                catchUpTime -= deltaTime;
            }
            // When the catch-up time runs out, the state snaps to NORMAL at the target time.
            if ( catchUpTime <= 0.0f )
            {
                state = State.NORMAL;
                currentTime = GetTargetTime();
            }
        }
    }
}
