// Stand-in for the DynamicBone asset's component (simulates nothing, so the blend weight has no effect).
using UnityEngine;

public class DynamicBone : MonoBehaviour {
    public void SetWeight(float w) {
    }
}
