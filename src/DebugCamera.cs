/*
 * Singleton resource holding the Camera that RequireComponent guarantees on this object.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DebugCamera : SingletonResource<DebugCamera>
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public Camera camera;
}
