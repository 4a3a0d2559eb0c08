/*
 * Copies the fog settings in its fields into global shader properties on each Update, in edit mode
 * as well as play mode, so every shader reading those globals follows the latest values.
 */
using UnityEngine;

/// <summary>
/// Holds the scene's height fog (linear fog band, gradient, scrolling noise, ocean fog, projection
/// strength) and sets it as shader globals every frame.
/// </summary>
[ExecuteInEditMode]
public class FogController : MonoBehaviour
{
    public float LinearFogBottom;
    public float LinearFogTop = 10f;
    public Texture fogGradient;
    public Texture fogNoise;
    public float fogNoiseHeight;
    public float fogNoiseScale = 1f;
    public float fogNoiseSpeed;
    public float OceanFogHeight;
    public float OceanFogBlend;
    public float ProjectFogMult = 1f;

    /// <summary>
    /// Floats are set unconditionally, so with several enabled controllers the last one to update
    /// in a frame decides the scene's fog.
    /// </summary>
    private void Update()
    {
        Shader.SetGlobalFloat("TGB_LinearFogBottom", LinearFogBottom);
        Shader.SetGlobalFloat("TGB_LinearFogTop", LinearFogTop);
        // An unassigned texture is skipped rather than cleared, so the global keeps whatever
        // texture was set before, possibly by another controller.
        if (fogGradient != null)
        {
            Shader.SetGlobalTexture("TGB_FogGradient", fogGradient);
        }
        if (fogNoise != null)
        {
            Shader.SetGlobalTexture("TGB_FogNoise", fogNoise);
        }
        Shader.SetGlobalFloat("TGB_FogNoiseHeight", fogNoiseHeight);
        Shader.SetGlobalFloat("TGB_FogNoiseScale", fogNoiseScale);
        Shader.SetGlobalFloat("TGB_FogNoiseSpeed", fogNoiseSpeed);
        Shader.SetGlobalFloat("TGB_OceanFogHeight", OceanFogHeight);
        Shader.SetGlobalFloat("TGB_OceanFogBlend", OceanFogBlend);
        Shader.SetGlobalFloat("TGB_ProjectFogMult", ProjectFogMult);
    }
}
