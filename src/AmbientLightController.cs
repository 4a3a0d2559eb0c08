/*
 * Blends the scene's ambient light colour and intensity by position along a spline. In play mode,
 * when a target spline object is found, its splineOffset selects the first group whose start–end
 * window contains it. That group's curve sets how far between its start and end values the ambient
 * light sits. Start sorts the groups by start, and OnDrawGizmos draws markers in each group's
 * colours.
 */
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
public class AmbientLightController : MonoBehaviour
{
    /// <summary>
    /// One window of spline progress. lerpFunction maps the normalised position inside [start, end]
    /// to a blend between the start and end colour and intensity.
    /// </summary>
    [System.Serializable]
    public class AmbientLerpGroup
    {
        public float start;
        public Color startColor = Color.white;
        public float startIntensity = 0.1f;
        public float end = 1.0f;
        public Color endColor = Color.white;
        public float endIntensity = 0.1f;
        public AnimationCurve lerpFunction = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
    }

    [Header("--- Defaults")]
    [Header("--- Inputs")]
    public AmbientLerpGroup[] groups;


    [Header("--- Debug")]
    public bool enableGizmos = true;

    private void Start()
    {
        // Sorts by start in ascending order. OrderBy is stable, so groups with equal start keep
        // their inspector order. Because Update stops at the first match, the lowest-start group
        // wins where windows overlap.
        if(groups != null)
            groups = groups.Select(x => x).OrderBy(x => x.start).ToArray();
    }

    SplineObject FindTargetCharacter()
    {
        return null;
    }

    private void Update()
    {
        // The component runs in edit mode, but it writes ambient settings only while playing.
        if(Application.isPlaying == false) return;

        SplineObject splineObject = FindTargetCharacter();

        if(splineObject != null && groups != null)
        {
            float progress = splineObject.splineOffset;

            foreach(var group in groups)
            {
                if(progress >= group.start && progress <= group.end)
                {
                    // Normalises progress into the window. For example, start 0.2, end 0.6 and
                    // progress 0.5 give 0.3 / 0.4 = 0.75, which the default linear curve returns
                    // unchanged.
                    float lerp = group.lerpFunction.Evaluate((progress - group.start) / (group.end - group.start));
                    RenderSettings.ambientLight = Color.Lerp(group.startColor, group.endColor, lerp);
                    RenderSettings.ambientIntensity = Mathf.Lerp(group.startIntensity, group.endIntensity, lerp);
                    break;
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        if(enableGizmos == false) return;

        SplineObject splineObject = FindTargetCharacter();

        if (splineObject != null && groups != null)
        {
            Vector3 offset = Vector3.up * 3.0f;
            Vector3 size = Vector3.one * 0.25f;

            foreach (var group in groups)
            {
                Gizmos.color = Color.black;

                Vector3 start = Vector3.zero;
                Vector3 end = Vector3.zero;


                Gizmos.DrawLine(end, end + offset);
                Gizmos.DrawLine(start, start + offset);

                Gizmos.DrawLine(start + offset, end + offset);
                Gizmos.DrawLine(start, end + offset);
                Gizmos.DrawLine(start + offset, end);
                Gizmos.DrawLine(start, end);

                Gizmos.DrawWireCube(start + offset, size);
                Gizmos.DrawWireCube(end + offset, size);
                Gizmos.DrawWireCube(start, size);
                Gizmos.DrawWireCube(end, size);


                Color startColor = group.startColor;
                // Alpha is forced to 1 so translucent ambient colours still draw as solid cubes.
                startColor.a = 1.0f;

                Gizmos.color = startColor;
                Gizmos.DrawCube(start + offset, size);
                Gizmos.DrawCube(start, size);

                Color endColor = group.endColor;
                endColor.a = 1.0f;

                Gizmos.color = endColor;
                Gizmos.DrawCube(end + offset, size);
                Gizmos.DrawCube(end, size);
            }
        }
    }
}
