using UnityEngine;

/// <summary>
/// Triggers when a character's controller stands in its scene volume. blockerSquishTime is how
/// long a block set up by this trigger takes to close.
/// </summary>
public class CharacterTriggerObject : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public SceneVolume volume;

    public float blockerSquishTime;

    /// <summary>
    /// Checks the controller's current position, not where stage time will take it.
    /// </summary>
    public bool RunRealtimeCheck(StageTimeObjectController controller)
    {
        return volume.IsSplineObjectInRange(controller.splineObject);
    }
}
