using UnityEngine;

/// <summary>
/// Sits beside SceneLightingController and matches the fog to the sky of its settings: the sky
/// becomes the scene's skybox, its top and bottom colours the global sky colours, and its middle
/// (horizon) colour the fog colour.
/// </summary>
[ExecuteInEditMode]
public class SkyboxController : MonoBehaviour
{
    private const string TOP_VALUE = "_Top";
    private const string BOTTOM_VALUE = "_Bottom";
    private const string MIDDLE_VALUE = "_Middle";

    public void UpdateFog()
    {
        SceneLightingController controller = GetComponent<SceneLightingController>();
        Material sky = controller != null && controller.settings != null ? controller.settings.skybox : RenderSettings.skybox;
        if (sky == null)
        {
            return;
        }
        RenderSettings.skybox = sky;
        if (sky.HasProperty(TOP_VALUE))
        {
            Shader.SetGlobalColor("_GlobalSkyTopColor", sky.GetColor(TOP_VALUE));
        }
        if (sky.HasProperty(BOTTOM_VALUE))
        {
            Shader.SetGlobalColor("_GlobalSkyBottomColor", sky.GetColor(BOTTOM_VALUE));
        }
        if (sky.HasProperty(MIDDLE_VALUE))
        {
            RenderSettings.fogColor = sky.GetColor(MIDDLE_VALUE);
        }
    }
}
