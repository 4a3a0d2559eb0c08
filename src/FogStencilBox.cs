using System;
using UnityEngine;

/// <summary>
/// A fog volume whose camera renders the fog stencil into a global texture. When the box goes
/// away it says so with that texture's name, so another texture can take its place
/// (FogBugFixerUpperer).
/// </summary>
public class FogStencilBox : MonoBehaviour
{
    public static event Action<string> OnFogCameraWentAway;

    public string globalFogTextureName = "TGB_FogStencilTexture";

    private void OnDisable()
    {
        OnFogCameraWentAway.CallSafe(globalFogTextureName);
    }
}
