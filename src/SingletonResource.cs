using UnityEngine;

/// <summary>
/// Singleton component made on demand from the prefab in Resources named after the type, and kept
/// across scene loads. instance stays null until SafeInit has run.
/// </summary>
public class SingletonResource<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance { get; private set; }

    public static bool IsInitialised()
    {
        return instance != null;
    }

    /// <summary>
    /// Creates the instance unless one exists. Without a prefab the component is added to a new,
    /// empty GameObject.
    /// </summary>
    public static void SafeInit()
    {
        if (instance != null)
        {
            return;
        }
        T prefab = Resources.Load<T>(typeof(T).Name);
        instance = prefab != null ? Instantiate(prefab) : new GameObject(typeof(T).Name).AddComponent<T>();
        DontDestroyOnLoad(instance.gameObject);
    }
}
