using System;
using UnityEngine;

/// <summary>
/// Plays the wisp particle systems with the given data: their emission rate, and their tint
/// through each renderer's property block.
/// </summary>
public class WispPlayer : MonoBehaviour
{
    public ParticleSystem[] particleSystems = new ParticleSystem[0];

    [NonSerialized]
    private MaterialPropertyBlock block;

    public void SetData(WispData data)
    {
        if (block == null)
        {
            block = new MaterialPropertyBlock();
        }
        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem system = particleSystems[i];
            if (system == null)
            {
                continue;
            }
            system.SetEmissionRate(data.emissionRate);
            Renderer systemRenderer = system.GetComponent<Renderer>();
            if (systemRenderer != null)
            {
                block.SetColor("_TintColor", data.colour);
                systemRenderer.SetPropertyBlock(block);
            }
        }
    }
}
