using UnityEngine;

//humble little class to to tie position and rotation together for network
[System.Serializable]
public struct QuantTx {
    public Vector3 pos;
    public Quaternion rot;
    /// <summary>
    /// takes world space position and rotation, not local.
    /// </summary>
    public QuantTx(Transform bake) { pos = bake.position; rot = bake.rotation; }
    public QuantTx(Vector3 position, Quaternion rotation) { pos = position; rot = rotation; }

    /// <summary>
    /// ratio is clamped to 0..1, so 0 gives A, 1 gives B, 0.5 the midpoint.
    /// </summary>
    public static QuantTx Lerp(QuantTx A, QuantTx B, float ratio) {
        return new QuantTx(Vector3.Lerp(A.pos, B.pos, ratio), Quaternion.Slerp(A.rot, B.rot, ratio));
    }
}
