/*
 * Fires PlayAudio in the frame where the chosen clock crosses the play time. That time comes from
 * a sync marker plus offset when the marker yields a positive stage time, and from playAtTime
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySoundAtTime : PlayRandomStageTimeClip
{
    public StageTimeSyncMarker playAtSyncMarker;

    [DisabledProperty("playAtSyncMarker", DisabledFlags.NONE)]
    public float timeOffset;
    [DisabledProperty("playAtSyncMarker", DisabledFlags.INVERSE)]
    public float playAtTime;

    public TimeType inTime;

    public void Update()
    {
        float timeNow = TimeTypeUtils.GetTime(inTime);
        float timeLast = timeNow - TimeTypeUtils.GetDeltaTime(inTime);

        float timeToPlay = GetTimeToPlay();

        // Example: a delta of 0.02 and a time of 10.02 give the window 10.00 to 10.02, so a play
        // time of 10.01 fires.
        if (timeLast <= timeToPlay && timeToPlay <= timeNow)
        {
            PlayAudio();
        }
    }

    public float GetTimeToPlay()
    {
        if(playAtSyncMarker != null)
        {
            float startTime = playAtSyncMarker.SafeGetStageTimeOfMarker();
            if(startTime > 0f)
            {
                return startTime + timeOffset;
            }
        }
        return playAtTime;
    }
}
