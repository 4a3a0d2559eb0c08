/// <summary>
/// The per-particle stream that PerParticleDataHelper writes colours into: the particle's colour or
/// one of its two custom data streams.
/// </summary>
public enum ParticleColourChannel
{
    Color,
    Custom1,
    Custom2,
}
