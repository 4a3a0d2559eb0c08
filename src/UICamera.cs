using UnityEngine;

/// <summary>
/// Singleton behaviour to help the UI interact with this reference, even when the reference
/// is duplicated in prefabs.
/// </summary>
[RequireComponent(typeof(UnityEngine.Camera))]
public class UICamera : SingletonMonoBehaviour<UICamera> {

    /// <summary>
    /// Returns the referenced camera.
    /// </summary>
    public UnityEngine.Camera Camera
    {
        // Looks the Camera up on every access. RequireComponent keeps one on this object.
        get { return GetComponent<UnityEngine.Camera>(); }
    }
}
