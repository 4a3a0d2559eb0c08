/*
 * Snapshots the global RenderSettings ambient, fog, reflection and skybox values with Capture and
 * writes them back with Apply. Capture reads every field regardless of mode. Apply sets the
 * ambient mode first and then restores only the ambient values that mode uses; fog, reflection,
 * subtractive shadow colour and skybox are restored in every case.
 */
using UnityEngine.Rendering;
using UnityEngine;

internal struct CopyRenderSettings
{
    public AmbientMode ambientMode;
    public float ambientIntensity;
    public Color ambientEquatorColor, ambientGroundColor, ambientSkyColor, ambientLight;
    public Color subtractiveShadowColor;
    public bool fog;
    public FogMode fogMode;
    public Color fogColor;
    public float fogDensity, fogEndDistance, fogStartDistance;
    public int reflectionBounces;
    public float reflectionIntensity;
    /// <summary>
    /// A reference to the material, not a copy, so edits to that material after Capture also show
    /// after Apply.
    /// </summary>
    public Material skybox;
    public Cubemap customReflection;
    public DefaultReflectionMode defaultReflectionMode;
    public int defaultReflectionResolution;

    /// <summary>
    /// Capture has to run before Apply; a default struct would apply a null skybox, zero fog values
    /// and zeroed colours.
    /// </summary>
    public void Capture()
    {
        ambientMode = RenderSettings.ambientMode;
        ambientIntensity = RenderSettings.ambientIntensity;
        ambientEquatorColor = RenderSettings.ambientEquatorColor;
        ambientGroundColor = RenderSettings.ambientGroundColor;
        ambientSkyColor = RenderSettings.ambientSkyColor;
#pragma warning disable 0618 // Type or member is obsolete
        ambientLight = RenderSettings.ambientLight;
#pragma warning restore 0618 // Type or member is obsolete
        subtractiveShadowColor = RenderSettings.subtractiveShadowColor;
        fog = RenderSettings.fog;
        fogMode = RenderSettings.fogMode;
        fogColor = RenderSettings.fogColor;
        fogDensity = RenderSettings.fogDensity;
        fogEndDistance = RenderSettings.fogEndDistance;
        fogStartDistance = RenderSettings.fogStartDistance;
        reflectionBounces = RenderSettings.reflectionBounces;
        reflectionIntensity = RenderSettings.reflectionIntensity;
        skybox = RenderSettings.skybox;
        customReflection = RenderSettings.customReflection;
        defaultReflectionMode = RenderSettings.defaultReflectionMode;
        defaultReflectionResolution = RenderSettings.defaultReflectionResolution;
    }

    public void Apply()
    {
        RenderSettings.ambientMode = ambientMode;
        // Only the mode's own inputs are restored: Skybox gets the intensity, Trilight the sky,
        // equator and ground colours, Flat the single colour. For example, a snapshot taken in
        // Trilight leaves the current ambientIntensity untouched, and any other mode restores no
        // ambient values.
        if (ambientMode == AmbientMode.Skybox)
        {
            RenderSettings.ambientIntensity = ambientIntensity;
        }
        else if (ambientMode == AmbientMode.Trilight)
        {
            RenderSettings.ambientEquatorColor = ambientEquatorColor;
            RenderSettings.ambientGroundColor = ambientGroundColor;
            RenderSettings.ambientSkyColor = ambientSkyColor;
        }
        else if (ambientMode == AmbientMode.Flat)
        {
#pragma warning disable 0618 // Type or member is obsolete
            RenderSettings.ambientLight = ambientLight;
#pragma warning restore 0618 // Type or member is obsolete
        }
        RenderSettings.subtractiveShadowColor = subtractiveShadowColor;
        // The reflection settings are restored whatever the ambient mode; a null customReflection
        // is written back as captured.
        RenderSettings.customReflection = customReflection;
        RenderSettings.defaultReflectionMode = defaultReflectionMode;
        RenderSettings.defaultReflectionResolution = defaultReflectionResolution;
        RenderSettings.fog = fog;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.fogEndDistance = fogEndDistance;
        RenderSettings.fogStartDistance = fogStartDistance;
        RenderSettings.reflectionBounces = reflectionBounces;
        RenderSettings.reflectionIntensity = reflectionIntensity;
        // A null captured skybox clears the scene skybox.
        RenderSettings.skybox = skybox;
    }
}
