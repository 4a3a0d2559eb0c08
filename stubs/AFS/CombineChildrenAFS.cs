// Stand-in for Advanced Foliage Shader's CombineChildrenAFS (a parent for grass meshes; combines nothing).
using UnityEngine;

public class CombineChildrenAFS : MonoBehaviour {
}
