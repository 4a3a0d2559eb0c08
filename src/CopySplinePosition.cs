/*
 * Edit-mode component that needs a SplineObject on its object and stores it, a second SplineObject
 * and a float offset (default 0.01).
 */
using UnityEngine;

[RequireComponent(typeof(SplineObject)), ExecuteInEditMode]
public class CopySplinePosition : MonoBehaviour, IEditModeBehaviour
{
    [Infobox("THIS SCRIPT ONLY RUNS IN EDIT MODE !!!!!", InfoboxAttribute.MessageType.Info)]
    [DefaultSelf(PropertyFlags.DISABLED)]
    public SplineObject me;

    public SplineObject copyPosition;
    public float offset = 0.01f;
}
