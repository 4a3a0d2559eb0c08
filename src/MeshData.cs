using UnityEngine;

/// <summary>
/// A saved copy of a mesh's vertex streams and triangles, used to rebuild a cloth's playback mesh.
/// </summary>
public class MeshData : ScriptableObject
{
    public Vector3[] vertices;
    public Vector3[] normals;
    public Vector4[] tangents;
    public Vector2[] uv;
    public Vector2[] uv2;
    public Vector2[] uv3;
    public Vector2[] uv4;
    public Color[] colors;
    public int[] triangles;
}
