/*
 * Scrolls and scales an oscilloscope-style wave by pushing a vector into a material property block
 * each frame. The vector holds the x and y scale, plus offsets that keep the scaled wave centred.
 * A wrapping timer is added to the x offset.
 */
using UnityEngine;
using UnityEngine.Serialization;

[ExecuteInEditMode]
public class OscilloscopeWaveAnimator : MonoBehaviour
{
    public RendererMaterialProperties properties;
    public MaterialBlockProperty prop;

    public FloatRange xLoop = new FloatRange(-0.5f, 0.5f);
    public FloatRange scaleRange = new FloatRange(0.5f, 4.0f);
    public FloatRange yScale = new FloatRange(0.5f, 1.0f);

    [Range(0, 1)]
    public float scaleLerp;
    [Range(0, 1)]
    public float yLerp;

    [Range(0, 2)]
    public float speed = 1.0f;
    [Range(0, 2)]
    public float scaleSpeedWithWaveform;
    public TimeType timeScale = TimeType.RealTime;

    float timer;

    void Update()
    {
        // The step is delta time × speed × a factor that moves from 1 toward the current x scale
        // as scaleSpeedWithWaveform goes from 0 to 1, so wider waves can scroll faster.
        timer += TimeTypeUtils.GetDeltaTime(timeScale) * speed * Mathf.LerpUnclamped(1.0f, scaleRange.GetValue(scaleLerp), scaleSpeedWithWaveform);
        if(timer > xLoop.to)
            timer -= xLoop.Range;
        


        prop.vector = GetVector();
        properties.Set(prop);
        properties.UpdateProperties();
    }

    Vector4 GetVector()
    {
        var xScale = scaleRange.GetValue(scaleLerp);
        // Centres the scaled wave; xScale 2 gives (1 − 2) × 0.5 = −0.5.
        var xOffset = (1.0f - xScale) * 0.5f;

        var _yScale = yScale.GetValue(yLerp);
        var yOffset = (1.0f - _yScale) * 0.5f;

        return new Vector4(xScale, _yScale, xOffset + timer, yOffset);
    }
}
