/*
 * Keeps the ocean's time-driven wave offset and answers water-height queries for other objects
 * through its WorldBouyancy settings. Start reads the ocean renderer's shared material. On each
 * Update, which also runs in the editor, the time elapsed since the last call advances
 * absoluteWaveOffset, and the new value is pushed to a global shader float and to the settings.
 * Instance queries are answered only once a material is loaded, and the static helpers fall back
 * to the given position and an up normal when no controller exists.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class WorldBouyancyController : SingletonMonoBehaviour<WorldBouyancyController>
{
    [DefaultSelfAttribute(PropertyFlags.DISABLED)]
    public MeshRenderer oceanRenderer;

    public float absoluteWaveOffset { get; private set; }
    public WorldBouyancy materialSettings = new WorldBouyancy();

    [SerializeField]
    public float sampleFrequency = 3;

    [SerializeField]
    public TimeType oceanTimeType = TimeType.ContinuousSceneTime;

    /// <summary>
    /// Starts at zero, so the first update adds the whole current time.
    /// </summary>
    float lastSceneTime = 0;
    public string oceanSpeedVar = "_AbsWaveSpeed";

    public float GetWaterSceneTime()
    {
        return TimeTypeUtils.GetTime(oceanTimeType);
    }

    void Update()
    {
        UpdateAbsoluteWaveOffset(GetWaterSceneTime());
    }

    void Start()
    {
        ReadOceanSettingsFromMaterial();
        UpdateAbsoluteWaveOffset(GetWaterSceneTime());
    }

    void UpdateAbsoluteWaveOffset(float oceanShaderTime)
    {
        float timeDelta = oceanShaderTime - lastSceneTime;
        // A time step of 2 with _WaveSpeed 1 advances the offset by 0.1.
        absoluteWaveOffset += (timeDelta / 20) * materialSettings._WaveSpeed;
        Shader.SetGlobalFloat(oceanSpeedVar, absoluteWaveOffset);

        lastSceneTime = oceanShaderTime;

        materialSettings.UpdateAbsWaveOffset(absoluteWaveOffset);
    }

    public void ReadOceanSettingsFromMaterial()
    {
        materialSettings.oceanMaterial = oceanRenderer.sharedMaterial;
        materialSettings.UpdateMaterial();
    }

    public bool IsReady()
    {
        return materialSettings.oceanMaterial != null;
    }

    static public Vector3 StaticGetAverageWaterHeight(Transform tx, Vector2[] offsetSamples, out Vector3 averageNormal)
    {
        WorldBouyancyController controller = WorldBouyancyController.instance;
        if (controller != null && controller.IsReady())
        {
            return controller.GetAverageWaterHeight(tx, offsetSamples, out averageNormal);
        }
        averageNormal = Vector3.up;
        return tx.transform.position;
    }

    public Vector3 GetAverageWaterHeight(Transform tx, Vector2[] offsetSamples, out Vector3 averageNormal)
    {
        // Averages the height and the normal over sample points placed by the transform's XZ
        // offsets; with no samples it falls back to one query at the transform's position.
        if (offsetSamples.Length > 0)
        {
            averageNormal = Vector3.zero;
            float height = 0;

            for (int i = 0; i < offsetSamples.Length; i++)
            {
                Vector3 toSample = tx.TransformPoint(offsetSamples[i].ToVec3XZ());
                Vector3 normal;
                height += SampleWaterHeight(toSample, out normal);

                averageNormal += normal;
            }

            height = height / offsetSamples.Length;
            averageNormal = averageNormal / offsetSamples.Length;

            // The mean height is offset by the controller's own Y before it replaces the Y of the
            // transform's position.
            return tx.transform.position.WithY(height + transform.position.y);
        }

        return GetWaterHeight(tx.transform.position, out averageNormal);
    }

    public Vector3 GetWaterHeightAtOffset(Vector3 worldPos, float deltaOffset)
    {
        // Sampling happens at the controller's height, so only world X and Z select the wave.
        return materialSettings.GetWaterHeightAtOffset( worldPos.WithY(transform.position.y), deltaOffset);
    }

    public float SampleWaterHeight(Vector3 worldPos, out Vector3 normal)
    {
        return materialSettings.GetWaterHeight(worldPos.WithY(transform.position.y), out normal);
    }

    static public Vector3 StaticGetWaterHeight(Vector3 worldPos, out Vector3 normal)
    {
        WorldBouyancyController controller = WorldBouyancyController.instance;

        if (controller != null)
        {
            return controller.GetWaterHeight(worldPos, out normal);
        }

        normal = Vector3.up;
        return worldPos;
    }

    public Vector3 GetWaterHeight(Vector3 worldPos, out Vector3 normal)
    {
        // Without a material it returns the input position unchanged with an up normal.
        if (IsReady())
        {
            float height = materialSettings.GetWaterHeight(worldPos, out normal);
            return worldPos.WithY(height + transform.position.y);
        }

        normal = Vector3.up;
        return worldPos;
    }
}
