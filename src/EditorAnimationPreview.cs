using UnityEngine;

/// <summary>
/// Sits on an Animator to preview it in the editor from a chosen start time;
/// GardenConstellationPositionManager reads that time as the stage end time.
/// </summary>
public class EditorAnimationPreview : MonoBehaviour
{
    public float StartTime;
}
