/*
 * Pairs a ulong id with a vertex array; the constructor keeps the caller's array reference.
 */
using UnityEngine;
namespace Mivolia.VPaint
{
[System.Serializable]
public class VPaintVertexCacheRef {

    public ulong uuid;
    public Vector3[] vertices;

    public VPaintVertexCacheRef(ulong uuid, Vector3[] verticies) {

        this.uuid = uuid;
        this.vertices = verticies;
        }
} // End class
}
