// Stand-in for the VPaint vertex-painting asset's VPaintObject component (global namespace; paints nothing).
// The asset's data types that the game's Mivolia.VPaint fork builds on live with that fork in src/Mivolia/VPaint/.
using UnityEngine;

public class VPaintObject : MonoBehaviour {
}
