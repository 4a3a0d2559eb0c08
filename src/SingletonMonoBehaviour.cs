using UnityEngine;

/// <summary>
/// Base of the game's one-of-a-kind components: Awake registers the component as the instance and
/// OnDestroy clears it again, so instance reads null when no such component is alive.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance { get; private set; }

    public static bool HasInstance()
    {
        return instance != null;
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        // A later duplicate may have taken the slot; only the registered one clears it.
        if (instance == this)
        {
            instance = null;
        }
    }
}
