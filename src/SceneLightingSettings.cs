/*
 * Holds one scene's look as an asset and moves it into the renderer in two ways. ApplySettings
 * pushes the sky, ambient colour, global shader properties and light values into RenderSettings,
 * the Shader globals and a Light. Lerp writes a blend of two assets into a third. That third asset
 * is changed in place, including the materials, palette and property data it points to. It should
 * own its own copies of those, because otherwise A's or B's data is overwritten.
 */
using UnityEngine;

/// <summary>
/// One look of a scene: light, ambient, fog, sky, ocean, the named colour palette and global
/// material properties. SceneLightingController applies it; SplineLightingControls blends two of
/// them along a spline with Lerp.
/// </summary>
public class SceneLightingSettings : ScriptableObject
{
    [Header("Light")]
    public Vector3 defaultLightAngle = new Vector3(0.5f, -1f, 0.5f);
    public Color lightColour = Color.white;
    public float lightIntensity = 1f;
    public Color ambientColour = new Color(0.5f, 0.5f, 0.5f, 1f);

    [Header("Fog")]
    public float LinearFogBottom;
    public float LinearFogTop = 10f;
    public Texture LinearFogTexture;
    public Texture FogNoiseTexture;
    public float FogNoiseHeight;
    public float FogNoiseScale = 1f;
    public float FogNoiseSpeed;
    public float OceanFogHeight;
    public float OceanFogBlend;
    public float ProjectionFogMultiplier = 1f;
    public Color overWorldFogColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    [Header("Colours")]
    public Color GlobalHighlightColor = Color.white;
    public Color GlobalShadowColor = Color.black;
    public VPaintColourGroup colourGroup;
    public RendererMaterialPropertyData globalMaterialProperties;

    [Header("Scene")]
    public Material skybox;
    public GameObject skyboxPrefab;
    public Material oceanMaterial;
    public GameObject environmentParticles;
    public LightPhobicVineData vineData;

    /// <summary>
    /// Sets the sky, the ambient light and the global material properties, and the light's colour
    /// and intensity when a light is given.
    /// </summary>
    public void ApplySettings(Light light)
    {
        // A null skybox leaves whatever sky RenderSettings already holds, so the previous scene's
        // sky stays visible.
        if (skybox != null)
        {
            RenderSettings.skybox = skybox;
        }
        RenderSettings.ambientLight = ambientColour;
        if (globalMaterialProperties != null)
        {
            // Entries are set as globals in array order, so a later entry with the same key
            // overwrites an earlier one.
            for (int i = 0; i < globalMaterialProperties.properties.Length; i++)
            {
                SetGlobal(globalMaterialProperties.properties[i]);
            }
        }
        // With no light, only the scene-wide values change, and the light keeps its colour and
        // intensity.
        if (light != null)
        {
            light.color = lightColour;
            light.intensity = lightIntensity;
        }
    }

    /// <summary>
    /// The palette's colour of that name; white when the palette has none.
    /// </summary>
    public Color GetNamedColour(string colourName)
    {
        Color colour = Color.white;
        // Without a palette, the white default is returned as is.
        if (colourGroup != null)
        {
            colourGroup.TryGetColour(colourName, out colour);
        }
        return colour;
    }

    /// <summary>
    /// Blends every number and colour of A and B into output (t = 0.5 gives the halfway values),
    /// output's own sky and ocean materials between A's and B's, palette colours by name and global
    /// properties by key. What cannot blend (textures, prefabs, vine data, entries B lacks) is
    /// taken from A.
    /// </summary>
    public static void Lerp(SceneLightingSettings A, SceneLightingSettings B, float t, ref SceneLightingSettings output)
    {
        // Unity's Lerp functions clamp t to 0..1. With A.lightIntensity = 1, B.lightIntensity = 3
        // and t = 0.25, the result is 1 + (3 − 1) × 0.25 = 1.5.
        output.defaultLightAngle = Vector3.Lerp(A.defaultLightAngle, B.defaultLightAngle, t);
        output.lightColour = Color.Lerp(A.lightColour, B.lightColour, t);
        output.lightIntensity = Mathf.Lerp(A.lightIntensity, B.lightIntensity, t);
        output.ambientColour = Color.Lerp(A.ambientColour, B.ambientColour, t);

        output.LinearFogBottom = Mathf.Lerp(A.LinearFogBottom, B.LinearFogBottom, t);
        output.LinearFogTop = Mathf.Lerp(A.LinearFogTop, B.LinearFogTop, t);
        // Textures are taken from A for every t, so even at t = 1 the output keeps A's fog
        // textures.
        output.LinearFogTexture = A.LinearFogTexture;
        output.FogNoiseTexture = A.FogNoiseTexture;
        output.FogNoiseHeight = Mathf.Lerp(A.FogNoiseHeight, B.FogNoiseHeight, t);
        output.FogNoiseScale = Mathf.Lerp(A.FogNoiseScale, B.FogNoiseScale, t);
        output.FogNoiseSpeed = Mathf.Lerp(A.FogNoiseSpeed, B.FogNoiseSpeed, t);
        output.OceanFogHeight = Mathf.Lerp(A.OceanFogHeight, B.OceanFogHeight, t);
        output.OceanFogBlend = Mathf.Lerp(A.OceanFogBlend, B.OceanFogBlend, t);
        output.ProjectionFogMultiplier = Mathf.Lerp(A.ProjectionFogMultiplier, B.ProjectionFogMultiplier, t);
        output.overWorldFogColor = Color.Lerp(A.overWorldFogColor, B.overWorldFogColor, t);

        output.GlobalHighlightColor = Color.Lerp(A.GlobalHighlightColor, B.GlobalHighlightColor, t);
        output.GlobalShadowColor = Color.Lerp(A.GlobalShadowColor, B.GlobalShadowColor, t);
        // These calls replace the arrays inside output's palette and property asset. Each call
        // does nothing when A's or output's object is missing, which leaves output's old values in
        // place.
        LerpPalette(A.colourGroup, B.colourGroup, t, output.colourGroup);
        LerpGlobalProperties(A.globalMaterialProperties, B.globalMaterialProperties, t, output.globalMaterialProperties);

        // Material.Lerp writes the blend into output's material itself, so every renderer that
        // shares that material changes too. When any of the three materials is null, nothing is
        // blended.
        LerpMaterial(A.skybox, B.skybox, t, output.skybox);
        LerpMaterial(A.oceanMaterial, B.oceanMaterial, t, output.oceanMaterial);
        output.skyboxPrefab = A.skyboxPrefab;
        output.environmentParticles = A.environmentParticles;
        output.vineData = A.vineData;
    }

    private static void LerpMaterial(Material A, Material B, float t, Material output)
    {
        if (A != null && B != null && output != null)
        {
            output.Lerp(A, B, t);
        }
    }

    private static void LerpPalette(VPaintColourGroup A, VPaintColourGroup B, float t, VPaintColourGroup output)
    {
        if (A == null || output == null)
        {
            return;
        }
        // A new array is built on each call, with entries copied from A. Names and order therefore
        // follow A, and colours found only in B are dropped.
        VPaintColourGroup.NamedColour[] colours = new VPaintColourGroup.NamedColour[A.colours.Length];
        for (int i = 0; i < colours.Length; i++)
        {
            colours[i] = A.colours[i];
            Color colourB;
            // A colour that B lacks keeps A's value for every t.
            if (B != null && B.TryGetColour(colours[i].name, out colourB))
            {
                colours[i].colour = Color.Lerp(colours[i].colour, colourB, t);
            }
        }
        output.colours = colours;
    }

    private static void LerpGlobalProperties(RendererMaterialPropertyData A, RendererMaterialPropertyData B, float t, RendererMaterialPropertyData output)
    {
        if (A == null || output == null)
        {
            return;
        }
        // Properties are paired by key and type, and the first match in B is used. If A has
        // "_Tint" as a Colour and B has "_Tint" as a Float, they do not match, and A's entry is
        // kept unblended.
        MaterialBlockProperty[] properties = new MaterialBlockProperty[A.properties.Length];
        for (int i = 0; i < properties.Length; i++)
        {
            properties[i] = A.properties[i];
            if (B != null)
            {
                for (int j = 0; j < B.properties.Length; j++)
                {
                    if (B.properties[j].key == properties[i].key && B.properties[j].type == properties[i].type)
                    {
                        // A's entry is passed as the start value, and the blend goes by ref into
                        // the new array's slot, so A's array is left as it was.
                        MaterialBlockProperty.Lerp(A.properties[i], B.properties[j], t, ref properties[i]);
                        break;
                    }
                }
            }
        }
        output.properties = properties;
    }

    private static void SetGlobal(MaterialBlockProperty property)
    {
        // Invalid entries are skipped rather than set as globals.
        if (!property.IsValid())
        {
            return;
        }
        switch (property.type)
        {
            case MaterialBlockProperty.Type.Colour:
                Shader.SetGlobalColor(property.key, property.colour);
                break;
            case MaterialBlockProperty.Type.Vector:
                Shader.SetGlobalVector(property.key, property.vector);
                break;
            // Float and Range entries both go through SetGlobalFloat from property.value.
            case MaterialBlockProperty.Type.Float:
            case MaterialBlockProperty.Type.Range:
                Shader.SetGlobalFloat(property.key, property.value);
                break;
            case MaterialBlockProperty.Type.Texture:
                Shader.SetGlobalTexture(property.key, property.texture);
                break;
        }
    }
}
