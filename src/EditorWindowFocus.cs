/*
 * A static query that reports whether a PlayMaker editor window has focus; it always returns
 * false.
 */
using UnityEngine;

public class EditorWindowFocus
{
    public static bool HasFocusedPlayMakerEditorWindow()
    {
        return false;
    }
}
