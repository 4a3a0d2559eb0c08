using System;
using UnityEngine;

/// <summary>
/// Marks an outro scene; when it starts, the game enters its outro cinematic state.
/// </summary>
public class Outro : MonoBehaviour {
    /// <summary>
    /// The finale on the overworld map, or the closing outro scene.
    /// </summary>
    public enum OutroType {
        MapFinale,
        OutroScene
    }

    public static event Action<OutroType> OnOutroStarted;

    public OutroType outroType;

    void Start() {
        OnOutroStarted.CallSafe(outroType);
    }
}
