/*
 * Serializable wrapper that exposes a Component as IConfigurableStartTime and forwards StartTime
 * and TimeScale to it, so IsAfterTime can compare the clock on that time scale with the start
 * time.
 */
using UnityEngine;

[System.Serializable]
public struct ConfigurableStartTimeGameObject
{
    [InterfaceObjectReference(typeof(IConfigurableStartTime))]
    [SerializeField]
    private Component activatedObject;

    public IConfigurableStartTime activated
    {
        get { return activatedObject as IConfigurableStartTime; }
    }

    public float StartTime
    {
        get { return activated.StartTime; }

        set { activated.StartTime = value; }
    }

    public TimeType TimeScale
    {
        get { return activated.TimeScale; }

        set { activated.TimeScale = value; }
    }

    public bool IsAfterTime()
    {
        // Reaching the start time exactly already counts as after it.
        return TimeTypeUtils.GetTime(TimeScale) >= StartTime;
    }
};
