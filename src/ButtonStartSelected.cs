using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fix for the awful default button navigation behaviour
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonStartSelected: MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public Button button;

    void Start()
    {
        // Deferred via the coroutine runner so selection happens after the UI has started.
        CoroutineRunner.CallbackThisFrame(() => { button.Select(); });
    }
}
