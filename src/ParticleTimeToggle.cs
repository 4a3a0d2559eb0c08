/*
 * Each frame, turns emission on for each listed particle system whose time range contains the
 * current stage time, and off for the rest.
 */
using UnityEngine;

public class ParticleTimeToggle : MonoBehaviour
{
    [CompactStruct]
    public ParticleData [] particles;

    [System.Serializable]
    public struct ParticleData
    {
        public ParticleSystem particles;
        [TimeRange(TimeType.StageTime)]
        public FloatRange timeRange;
    }

    public void Update()
    {
        var time = TimeTypeUtils.GetTime(TimeType.StageTime);
        for(int i = 0; i < particles.Length;i++)
        {
            particles[i].particles.EnableEmission( particles[i].timeRange.Contains(time) );
        }
    }
}
