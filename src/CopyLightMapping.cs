/*
 * Capture stores the scene's current lightmaps, lightmap mode and light probes, and Apply writes
 * those values back to LightmapSettings; an uncaptured struct applies null lightmaps and probes
 * with the default mode.
 */
using UnityEngine;

internal struct CopyLightMapping
{
    private LightmapData[] lightmaps;
    private LightmapsMode lightmapsMode;
    private LightProbes lightProbes;

    public void Capture()
    {
        lightmaps = LightmapSettings.lightmaps;
        lightmapsMode = LightmapSettings.lightmapsMode;
        lightProbes = LightmapSettings.lightProbes;
    }

    public void Apply()
    {
        LightmapSettings.lightmaps = lightmaps;
        LightmapSettings.lightmapsMode = lightmapsMode;
        LightmapSettings.lightProbes = lightProbes;
    }
}
