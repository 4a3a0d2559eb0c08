using System;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// A serialized Master Audio call on one sound group, fired from code: flat (Fire) or placed at a
/// transform (FireWithTransform).
/// </summary>
[Serializable]
public class SFXGroupTrigger
{
    [SoundGroup]
    public string groupname;
    public SFXEventType action = SFXEventType.Play;
    public float playVolume = 1f;

    public void Fire()
    {
        if (action == SFXEventType.Play && !string.IsNullOrEmpty(groupname))
        {
            MasterAudio.PlaySound(groupname, playVolume);
        }
    }

    public void FireWithTransform(Transform transform)
    {
        if (action == SFXEventType.Play && !string.IsNullOrEmpty(groupname))
        {
            MasterAudio.PlaySound3DAtTransform(groupname, transform, playVolume);
        }
    }
}
