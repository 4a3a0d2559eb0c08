/*
 * Makes this object's camera render a depth texture, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DepthTexture : MonoBehaviour
{
    void Start()
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
}
