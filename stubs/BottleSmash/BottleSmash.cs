// Stand-in for the bottle-smash liquid asset's BottleSmash and LiquidVolumeAnimator (hold values; no liquid).
using UnityEngine;

public class BottleSmash : MonoBehaviour {
    public Color color = Color.white;

    // A direction picked at random each time it is asked.
    public Vector3 GetRandomRotation() {
        return Random.insideUnitSphere.normalized;
    }
}

public class LiquidVolumeAnimator : MonoBehaviour {
    public float level = 1f;
}
