using UnityEngine;

/// <summary>
/// Puts the controller prompt GUI for this platform under this object when it wakes; the created
/// instance is kept for the FSMs that drive its animator.
/// </summary>
public class CreatePlatformControllerGUI : MonoBehaviour
{
    public GameObject prefab;
    public GameObject created;

    void Awake()
    {
        if (prefab != null && created == null)
        {
            created = Instantiate(prefab, transform);
        }
    }
}
