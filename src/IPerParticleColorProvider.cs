using UnityEngine;

/// <summary>
/// Gives a colour (or custom data value) for one particle; PerParticleDataHelper writes it back.
/// </summary>
public interface IPerParticleColorProvider
{
    Vector4 GetColor(ParticleSystem particleSystem, ParticleSystem.Particle particle);
}
