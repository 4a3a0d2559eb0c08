using UnityEngine;

/// <summary>
/// Gizmo helpers for components with a GizmoMode setting.
/// </summary>
public static class GizmoUtils
{
    /// <summary>
    /// Objects can only be selected in the editor, so here SELECTED draws nothing and only ALWAYS
    /// draws.
    /// </summary>
    public static bool ShouldShowGizmos(Component component, GizmoMode mode)
    {
        return mode == GizmoMode.ALWAYS;
    }
}
