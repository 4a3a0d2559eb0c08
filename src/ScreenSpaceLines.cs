/*
 * Sets the width of a line, a trail or particle trails each frame. The width is either fixed or
 * scaled by distance to a camera so the line looks constant on screen. Instances register with
 * ScreenSpaceLinesManager while enabled, and the manager calls UpdateWithCamera with the main
 * camera position and a resolution multiplier. ApplyLineData copies a shared style asset onto the
 * line renderer and its material-property component.
 */
using UnityEngine;
using UnityEngine.Serialization;

[ExecuteInEditMode]
public class ScreenSpaceLines : MonoBehaviour
{

    public static float globalWidth = 0.1f;
    public bool useScreenSpace;
    public float width;
    [SerializeField] [DefaultSelf(PropertyFlags.DISABLED)]
    LineRenderer lineRenderer;
    [SerializeField] [DefaultSelf(PropertyFlags.DISABLED)]
    TrailRenderer trailRenderer;
    [SerializeField] [DefaultSelf(PropertyFlags.DISABLED)]
    ParticleSystem pSystem;

    public ConstellationLineData lineData;
    [SerializeField, FormerlySerializedAs("_targetCam")]
    Camera _targetCam;

    int prevHash = 0;

    public bool preventDisableRendererWhenZero;
    [System.NonSerialized]
    RendererMaterialProperties lerpMaterialRenderer;
    public bool useGlobalWidth = true;
    [Range(0, 1f)]
    public float lerpMaterialValue = 1f;

    void Start()
    {
        if (lineRenderer == null)
            lineRenderer = GetComponent<LineRenderer>();
        if (trailRenderer == null)
            trailRenderer = GetComponent<TrailRenderer>();
        if (pSystem == null)
            pSystem = GetComponent<ParticleSystem>();
        if (lerpMaterialRenderer == null && lineRenderer != null)
            lerpMaterialRenderer = lineRenderer.GetComponent<RendererMaterialProperties>();

        // In the editor, a width curve with one key or none is replaced by a constant 1, so
        // widthMultiplier alone sets the width.
        if (!Application.isPlaying && lineRenderer != null && lineRenderer.widthCurve.length <= 1)
        {
            lineRenderer.widthCurve = new AnimationCurve(new Keyframe(0, 1));
        }

        if (lineData != null)
            ApplyLineData(lineData);

        if (lineRenderer)
        {
            lineRenderer.receiveShadows = false;
            lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        if (trailRenderer != null)
            trailRenderer.Clear();
    }

    void OnEnable()
    {
        ScreenSpaceLinesManager.Add(this);
    }
    void OnDisable()
    {
        ScreenSpaceLinesManager.Remove(this);
    }

    public void UpdateWithCamera(bool hasCam, Vector3 mainCamPosition, float resolutionLineWidth)
    {
        float startWidth = GetStartWidth(mainCamPosition, hasCam, resolutionLineWidth, gameObject.transform.position);
        if (lineRenderer != null)
        {
            if (!preventDisableRendererWhenZero)
            {
                // A zero lerpMaterialValue hides the line renderer and returns early, so trail and
                // particle widths are not updated that frame.
                if (lerpMaterialValue == 0)
                {
                    lineRenderer.enabled = false;
                    return;
                }
                else
                    lineRenderer.enabled = true;
            }
            lineRenderer.widthMultiplier = startWidth;
            if (lerpMaterialRenderer != null)
            {
                lerpMaterialRenderer.lerpValue = lerpMaterialValue;
            }
        }

        if (trailRenderer != null)
        {
            trailRenderer.widthMultiplier = startWidth;
        }

        if (pSystem != null)
        {
            var trails = pSystem.trails;
            var width = startWidth;
            trails.sizeAffectsWidth = false;
            // Particle trails get half the computed width.
            trails.widthOverTrailMultiplier = width / 2;
        }
    }

    public void ApplyLineData(ConstellationLineData lineData)
    {
        this.lineData = lineData;
        width = lineData.lineWidth;
        useGlobalWidth = lineData.useGlobalWidth;
        useScreenSpace = lineData.useScreenSpace;

        if (lineRenderer != null)
        {
            lineRenderer.sharedMaterial = lineData.lineMaterial;
            lineRenderer.startColor = lineData.lineColor;
            lineRenderer.numCornerVertices = lineData.cornerVerts;
            lineRenderer.numCapVertices = lineData.endVerts;

            // In the editor the material-property component is always rebuilt from the data; in
            // play mode, only when none was found.
            if (lerpMaterialRenderer == null || !Application.isPlaying)
            {
                lerpMaterialRenderer = lineRenderer.gameObject.GetOrAddComponent<RendererMaterialProperties>();
                ListUtils.CopyToArray(lineData.materialProperties, ref lerpMaterialRenderer.properties);
                ListUtils.CopyToArray(lineData.lerpMaterialsProperties, ref lerpMaterialRenderer.lerpProperties);
            }
        }
    }

    float GetStartWidth(Vector3 camPos, bool hasCam, float resolutionLineWidth, Vector3 position)
    {
        // A target camera set on this line overrides the manager's camera.
        if (_targetCam != null)
        {
            camPos = _targetCam.transform.position;
            hasCam = true;
        }

        if (useGlobalWidth)
        {
            // Overwrites the stored width, so it keeps the global value if useGlobalWidth is later
            // turned off.
            width = globalWidth;
        }

        if (useScreenSpace)
        {
            if (hasCam)
            {
                var distance = Vector3.Distance(position, camPos);
                // Width grows with distance: with multiplier 1, width 0.1 and distance 50, the
                // result is 0.05. Without a camera the raw width is used.
                return resolutionLineWidth * (0.01f * width * distance);
            }
        }
        return width;
    }
}
