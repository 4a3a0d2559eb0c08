using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks a provider for a value per live particle and writes it into the chosen stream: the
/// particle's colour or one of its two custom data streams. The buffers are kept between calls.
/// </summary>
public class PerParticleDataHelper
{
    private ParticleSystem.Particle[] particles;
    private List<Vector4> customData = new List<Vector4>();

    public void UpdateColor(ParticleSystem particleSystem, ParticleColourChannel channel, IPerParticleColorProvider provider)
    {
        int maxParticles = particleSystem.main.maxParticles;
        if (particles == null || particles.Length < maxParticles)
        {
            particles = new ParticleSystem.Particle[maxParticles];
        }
        int count = particleSystem.GetParticles(particles);

        if (channel == ParticleColourChannel.Color)
        {
            for (int i = 0; i < count; i++)
            {
                particles[i].startColor = (Color)provider.GetColor(particleSystem, particles[i]);
            }
            particleSystem.SetParticles(particles, count);
        }
        else
        {
            customData.Clear();
            for (int i = 0; i < count; i++)
            {
                customData.Add(provider.GetColor(particleSystem, particles[i]));
            }
            ParticleSystemCustomData stream = channel == ParticleColourChannel.Custom1 ? ParticleSystemCustomData.Custom1 : ParticleSystemCustomData.Custom2;
            particleSystem.SetCustomParticleData(customData, stream);
        }
    }
}
