/*
 * Holds a hold sync point and a gizmo mode, and runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpecialSyncMarker : MonoBehaviour
{
	public StageTimeHoldSyncPoint holdPoint = new StageTimeHoldSyncPoint();
	public GizmoMode mode;
}
