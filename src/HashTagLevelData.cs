using UnityEngine;

/// <summary>
/// The scene's copy of the hash-tagged object lists, written by HashTagManager.
/// </summary>
public class HashTagLevelData : MonoBehaviour
{
    public HashTagManager.TaggedObjects[] taggedObjects;
}
