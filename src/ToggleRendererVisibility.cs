using System;
using UnityEngine;

/// <summary>
/// Shows or hides a set of renderers. The component's enabled flag is the activated state, so
/// enabling it shows them and disabling it hides them; readers such as JumperSplineAudioEventPlayer
/// may test enabled directly.
/// </summary>
public class ToggleRendererVisibility : MonoBehaviour, IActivated
{
    public Renderer[] allVisibleChildren;

    public event Action OnActivated;
    public event Action OnDeactivated;

    public bool isActivated
    {
        get { return enabled; }
        set { enabled = value; }
    }

    private void OnEnable()
    {
        SetRenderersVisible(true);
        OnActivated.CallSafe();
    }

    private void OnDisable()
    {
        SetRenderersVisible(false);
        OnDeactivated.CallSafe();
    }

    private void SetRenderersVisible(bool visible)
    {
        if (allVisibleChildren == null)
        {
            return;
        }
        for (int i = 0; i < allVisibleChildren.Length; i++)
        {
            if (allVisibleChildren[i] != null)
            {
                allVisibleChildren[i].enabled = visible;
            }
        }
    }
}
