using UnityEngine;

/// <summary>
/// How an interaction outline turns on, turns off and pops when used. The curves take seconds
/// since the state began; the steady colour is the end of activateColour, faded by the outline
/// value, and the steady fill is where fillActivate ends.
/// </summary>
public class OutlineSettings : ScriptableObject
{
    public AnimationCurve turnOn = AnimationCurve.Linear(0f, 0f, 0.25f, 1f);
    public AnimationCurve turnOff = AnimationCurve.Linear(0f, 1f, 0.25f, 0f);
    public AnimationCurve activate = AnimationCurve.Linear(0f, 1f, 0.5f, 1f);
    public AnimationCurve fillActivate = AnimationCurve.Linear(0f, 1f, 0.5f, 0f);

    public Gradient activateColour = new Gradient();

    /// <summary>
    /// Seconds the shown values take to catch up with the curves.
    /// </summary>
    public float lerpTime = 0.1f;

    public float spread = 1f;
    public float minSpread = 0.5f;

    public float GetValue(bool isOn, float time)
    {
        return isOn ? turnOn.Evaluate(time) : turnOff.Evaluate(time);
    }

    public Color GetColor(bool isOn, float time)
    {
        Color colour = activateColour.Evaluate(1f);
        colour.a *= GetValue(isOn, time);
        return colour;
    }

    /// <summary>
    /// Off gives no fill; on keeps the fill the activation pop ends with.
    /// </summary>
    public float GetFillValue(bool isOn, float time)
    {
        return isOn ? fillActivate.Evaluate(fillActivate.Duration()) : 0f;
    }
}
