/*
 * Keeps a selection marker hovering over the garden that most recently became interactable, at a
 * fixed offset. In play mode it eases there with SmoothDamp. In edit mode it instead uses the
 * memory group whose arrival time is closest to stage time, takes the garden at
 * editorDebugSelectionIndex and snaps to it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapGardenSelectionCaret : MonoBehaviour
{
    /// <summary>
    /// SmoothDamp's velocity, carried between frames so the motion stays smooth.
    /// </summary>
    Vector3 velocity = Vector3.zero;
    public Vector3 offset;

    Vector3 targetPosition;
    public float lerpTime = 1;
    public float lerpMaxSpeed = 200;

    public int editorDebugSelectionIndex = 1;

    void Start()
    {
        GardenReferenceObject.OnBecameInteractable += GardenReferenceObject_OnBecameInteractable;
    }

    void OnDestroy()
    {
        GardenReferenceObject.OnBecameInteractable -= GardenReferenceObject_OnBecameInteractable;
    }

    private void GardenReferenceObject_OnBecameInteractable(GardenReferenceObject gro)
    {
        targetPosition = gro.transform.position + offset;
    }

    void Update()
    {
        if(!Application.isPlaying)
        {
            MemoryCluster m = GetClosestMemoryGroup(TimeTypeUtils.GetTime(TimeType.StageTime));

            // The debug index goes through GetClamped on the chosen group's gardens.
            targetPosition = m.gardens.GetClamped(editorDebugSelectionIndex).transform.position + offset;
        }

        if(Application.isPlaying)
            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, lerpTime, lerpMaxSpeed);
        else
            transform.position = targetPosition;
    }

    /// <summary>
    /// Linear scan over all memory groups, skipping those without gardens; the strict comparison
    /// keeps the first on ties. Returns null when there is no manager or no group qualifies.
    /// Example: time 10 with arrival times 4 and 13 gives distances 6 and 3, so the group at 13
    /// wins.
    /// </summary>
    private MemoryCluster GetClosestMemoryGroup(float time)
    {
        MemoryCluster closestMatch = null;
        
        if(SingletonMonoBehaviour<GameLevelsManager>.instance != null)
        {
            float closestDistanceToDate = float.MaxValue;
        
            foreach (var cluster in SingletonMonoBehaviour<GameLevelsManager>.instance.memoryGroups)
            {
                
                if(cluster.HasGardens())
                {
                    //We should end up with the closest memory cluster to current time
                    float closenessToDate = Mathf.Abs(cluster.arrivalTime - time);

                    if(closenessToDate < closestDistanceToDate)
                    {
                        closestMatch = cluster;
                        closestDistanceToDate = closenessToDate;
                    }
                }
            }
        }

        return closestMatch;
    }
}
