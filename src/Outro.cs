using System;
using UnityEngine;

/// <summary>
/// Marks an outro scene; when it starts, the game enters its outro cinematic state.
/// </summary>
public class Outro : MonoBehaviour
{
    public enum OutroType
    {
        OutroScene
    }

    public static event Action<OutroType> OnOutroStarted;

    public OutroType outroType;

    void Start()
    {
        OnOutroStarted.CallSafe(outroType);
    }
}
