using System;
using System.Collections.Generic;

/// <summary>
/// A scene volume whose gates can block passage. IsBlocking and each gate's isBlocking are set
/// from outside (light-phobic areas, fire proximity); blockOffset is how far before the gate the
/// block sits.
/// </summary>
public class SceneGatedVolume : SceneVolume
{
    [Serializable]
    public class GatedVolume
    {
        public bool isBlocking;
    }

    public bool IsBlocking { get; set; }

    public float blockOffset;

    public CharacterTriggerObject triggerObject;

    public List<GatedVolume> gatedVolumes = new List<GatedVolume>();
}
