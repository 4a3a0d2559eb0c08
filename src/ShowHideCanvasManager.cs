using System;
using UnityEngine;

/// <summary>
/// Keeps one panel of a menu showing at a time: the panels are the CanvasGroupShowHideAnimators
/// below this object.
/// </summary>
public class ShowHideCanvasManager : MonoBehaviour
{
    /// <summary>
    /// Shows the panel and hides every other one.
    /// </summary>
    public void ShowPanel(CanvasGroupShowHideAnimator panel, string context = null, Action onFinished = null)
    {
        foreach (CanvasGroupShowHideAnimator other in GetPanels())
        {
            if (other != panel && other.IsShowing)
            {
                other.Hide();
            }
        }
        panel.Show(context, onFinished);
    }

    public void HideAll()
    {
        foreach (CanvasGroupShowHideAnimator panel in GetPanels())
        {
            if (panel.IsShowing)
            {
                panel.Hide();
            }
        }
    }

    /// <summary>
    /// Hides every panel at once, with no fade.
    /// </summary>
    public void SnapHideAll()
    {
        foreach (CanvasGroupShowHideAnimator panel in GetPanels())
        {
            panel.SnapHide();
        }
    }

    CanvasGroupShowHideAnimator[] GetPanels()
    {
        return GetComponentsInChildren<CanvasGroupShowHideAnimator>(true);
    }
}
