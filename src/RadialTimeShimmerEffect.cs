/*
 * Drives zoom and spin on a per-instance copy of a material from the chosen time source. Each is
 * time times stageTimeFlowSensitivity times its amount, so at time 10 with sensitivity 1 and
 * spinAmount 0.5, the spin is 5.
 */
using UnityEngine;

public class RadialTimeShimmerEffect : MonoBehaviour
{
    public Material mat;
    Material shaderMat;

    public TimeType timeScale;
    float stageTime;
    public float stageTimeFlowSensitivity= 1f;
    public float spinAmount = 1f;
    public float zoomAmount = 1f;

    void Start()
    {
        shaderMat = Instantiate(mat);
    }

    void Update()
    {
        GetTime();
        gameObject.GetComponent<MeshRenderer>().material = shaderMat;
        shaderMat.SetFloat("_ZoomAmount", stageTime * stageTimeFlowSensitivity * zoomAmount);
        shaderMat.SetFloat("_SpinAmount", stageTime * stageTimeFlowSensitivity * spinAmount);
    }

    void GetTime()
    {
        stageTime = TimeTypeUtils.GetTime(timeScale);
    }
}
