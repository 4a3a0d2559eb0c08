/// <summary>
/// When a component draws its gizmos in the editor.
/// </summary>
public enum GizmoMode
{
    ALWAYS,
    SELECTED,
}
