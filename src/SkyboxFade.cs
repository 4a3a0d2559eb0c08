/*
 * Fades the skybox between two gradient materials by alpha. Start clones the current skybox and
 * installs the clone, so fading edits the clone rather than the source material. Recalculate
 * caches colours and floats from both materials, and Update writes blended values to the clone and
 * to global shader colours only when alpha changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkyboxFade : MonoBehaviour
{
    public Material startSky;
    public Material targetSky;

    [Range(0, 1)]
    public float alpha;

    private const string TOP_VALUE = "_Top";
    private const string BOTTOM_VALUE = "_Bottom";
    private const string MIDDLE_VALUE = "_Middle";
    private const string STRETCH_VALUE = "_Stretch";
    private const string OFFSET_VALUE = "_Offset";

    private float lastAlpha;

    private Material currentSky;

    private Color startTop, startBottom;
    private Color startMiddle;
    
    private Color endTop, endBottom;
    private Color endMiddle;

    private float startScale, endScale;

    private float startOffset, endOffset;

    void Start()
    {
        currentSky = new Material(RenderSettings.skybox);
        // From here on, all writes go to this clone.
        RenderSettings.skybox = currentSky;

        if (startSky == null)
        {
            // With no start material, fading starts from the clone's own copied values.
            startSky = currentSky;
        }

        Recalculate();
    }

    private void OnDestroy()
    {
        if (Application.isEditor && currentSky != null)
        {
            // Editor objects need DestroyImmediate to release the clone.
            DestroyImmediate(currentSky);
            currentSky = null;
        }
    }

    void Update()
    {
        // Skips work while alpha is unchanged. Since lastAlpha starts at 0, an initial alpha of 0
        // leaves the clone's copied values in place.
        if (!Mathf.Approximately(lastAlpha, alpha))
        {
            currentSky.SetColor(TOP_VALUE, Color.Lerp(startTop, endTop, alpha));
            currentSky.SetColor(BOTTOM_VALUE, Color.Lerp(startBottom, endBottom, alpha));
            currentSky.SetColor(MIDDLE_VALUE, Color.Lerp(startMiddle, endMiddle, alpha));

            currentSky.SetFloat(STRETCH_VALUE, Mathf.Lerp(startScale, endScale, alpha));
            currentSky.SetFloat(OFFSET_VALUE, Mathf.Lerp(startOffset, endOffset, alpha));

            // Exposes the blended top and bottom colours to any shader reading these globals.
            Shader.SetGlobalColor("_GlobalSkyTopColor", Color.Lerp(startTop, endTop, alpha));
            Shader.SetGlobalColor("_GlobalSkyBottomColor", Color.Lerp(startBottom, endBottom, alpha));

            lastAlpha = alpha;
        }
    }

    /// <summary>
    /// Must run again after startSky or targetSky changes, because Update only blends the cached
    /// values; targetSky must be set.
    /// </summary>
    public void Recalculate()
    {
        startTop = startSky.GetColor(TOP_VALUE);
        startBottom = startSky.GetColor(BOTTOM_VALUE);
        // Materials without _Stretch leave the previous scale value, initially 0.
        if (startSky.HasProperty(STRETCH_VALUE))
        {
            startScale = startSky.GetFloat(STRETCH_VALUE);
        }
        startOffset = startSky.GetFloat(OFFSET_VALUE);
        startMiddle = startSky.GetColor(MIDDLE_VALUE);

        endTop = targetSky.GetColor(TOP_VALUE);
        endBottom = targetSky.GetColor(BOTTOM_VALUE);
        if (targetSky.HasProperty(STRETCH_VALUE))
        {
            endScale = targetSky.GetFloat(STRETCH_VALUE);
        }
        endOffset = targetSky.GetFloat(OFFSET_VALUE);
        endMiddle = targetSky.GetColor(MIDDLE_VALUE);
    }


}
