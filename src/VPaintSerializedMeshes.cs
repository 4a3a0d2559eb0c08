using UnityEngine;

/// <summary>
/// Asset holding a garden's baked vertex-painted meshes; GardenData points at it by path.
/// </summary>
public class VPaintSerializedMeshes : ScriptableObject
{
}
