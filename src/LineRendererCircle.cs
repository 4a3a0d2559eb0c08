using UnityEngine;

/// <summary>
/// A circle drawn around this object by its LineRenderer; the debug panel switches these on and off.
/// </summary>
public class LineRendererCircle : MonoBehaviour
{
}
