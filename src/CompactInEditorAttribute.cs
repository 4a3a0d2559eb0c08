using UnityEngine;

/// <summary>
/// Draws several sibling fields on one line under a single label.
/// </summary>
public class CompactInEditorAttribute : PropertyAttribute {
    public readonly string label;
    public readonly float width;
    public readonly string[] fields;

    public CompactInEditorAttribute(string label, params string[] fields) : this(label, 0f, fields) {
    }

    public CompactInEditorAttribute(string label, float width, string[] fields) {
        this.label = label;
        this.width = width;
        this.fields = fields;
    }
}
