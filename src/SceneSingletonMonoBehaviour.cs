using UnityEngine;

/// <summary>
/// Singleton that belongs to one scene: it is not kept across scene loads, so the instance goes
/// away with its scene.
/// </summary>
public class SceneSingletonMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
}
