using System;
using UnityEngine;

/// <summary>
/// How the floating light wisps look at one lighting point: their colour and how many are emitted
/// per second.
/// </summary>
[Serializable]
public struct WispData
{
    public Color colour;
    public float emissionRate;

    public static WispData Default
    {
        get { return new WispData { colour = Color.white, emissionRate = 10f }; }
    }

    /// <summary>
    /// t = 0.5 gives the halfway colour and rate.
    /// </summary>
    public static void Lerp(WispData A, WispData B, float t, ref WispData output)
    {
        output.colour = Color.Lerp(A.colour, B.colour, t);
        output.emissionRate = Mathf.Lerp(A.emissionRate, B.emissionRate, t);
    }
}
