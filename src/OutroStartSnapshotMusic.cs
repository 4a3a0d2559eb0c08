using System;
using UnityEngine;

/// <summary>
/// Animation-event hook of the outro: StartSnapshotMusic brings the snapshot music back in.
/// </summary>
public class OutroStartSnapshotMusic : MonoBehaviour
{
    public static event Action OnStartSnapshotMusic;

    public void StartSnapshotMusic()
    {
        OnStartSnapshotMusic.CallSafe();
    }
}
