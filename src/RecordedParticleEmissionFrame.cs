using System;

/// <summary>
/// One recorded snapshot of a particle system's emission, an entry of RecordedParticleLoop's frame
/// lists.
/// </summary>
[Serializable]
public class RecordedParticleEmissionFrame
{
}
