// Stand-in for Camera Filter Pack's VHS-rewind camera effect (holds its settings, draws nothing).
using UnityEngine;

public class CameraFilterPack_TV_VHS_Rewind : MonoBehaviour {
    public float Cryptage = 1f;
    public float Parasite = 9f;
    public float Parasite2 = 12f;
    public float Blend = 1f;
}
