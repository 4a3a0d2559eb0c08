// Stand-in for the DynamicBone asset's component (holds its blend weight, simulates nothing).
using UnityEngine;

public class DynamicBone : MonoBehaviour {
    float weight = 1f;

    public void SetWeight(float w) {
        weight = w;
    }
}
