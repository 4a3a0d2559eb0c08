// Stand-in for Camera Filter Pack's VHS-rewind camera effect (holds its settings, draws nothing).
using UnityEngine;

public class CameraFilterPack_TV_VHS_Rewind : MonoBehaviour {
    public float Cryptage;
    public float Parasite;
    public float Parasite2;
    public float Blend;
}
