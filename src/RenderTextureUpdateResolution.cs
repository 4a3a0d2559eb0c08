/*
 * Once at Start, resizes the camera's target texture to screen size times resolutionScale,
 * truncated. For example, 1920×1080 at 0.5 gives 960×540.
 */
using UnityEngine;

public class RenderTextureUpdateResolution : MonoBehaviour {

    public Camera renderCamera;
    public float resolutionScale = 1.0f;

    void Start()
    {
        RenderTexture rt = renderCamera.targetTexture;
        rt.width = (int)(Screen.width * resolutionScale);
        rt.height = (int)(Screen.height * resolutionScale);

        Debug.Log("New Resolution: " + rt.width + "," + rt.height);
    }
    void Update()
    {
    }
}
