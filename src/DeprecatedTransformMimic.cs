using UnityEngine;

/// <summary>
/// Mirror Transform and Rotation of the parent
/// 
/// NOTE: in future it would nice to have the local position and rotation offset, for child objects that shouldn't be perfectly aligned
/// </summary>
[ExecuteInEditMode]
public class DeprecatedTransformMimic : MonoBehaviour
{
    [Infobox("DEPRECATED - PREFER <MimicTransform>", InfoboxAttribute.MessageType.Error)]
    public Transform parentTransform;

    public bool mimicInEditMode;
    public bool mimicPosition = true;
    public bool mimicRotation = true;

    public void Start()
    {
        // Converts itself into a MimicTransform with the same settings, scale excluded, then
        // removes itself.
        var mimicTransform = gameObject.AddComponent<MimicTransform>();
        mimicTransform.target = parentTransform;
        mimicTransform.mimicInEditMode = mimicInEditMode;
        mimicTransform.mimicPosition = mimicPosition;
        mimicTransform.mimicRotation = mimicRotation;
        mimicTransform.mimicScale = false;

        // From this point on only the new component carries the settings.
        GameObjectUtils.SafeDestroy(this);

    }
}
