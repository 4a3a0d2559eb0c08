// The flags are written both as DefaultAttribute.PropertyFlags and, in most files, as plain
// PropertyFlags; this alias makes the short name mean the same enum everywhere.
global using PropertyFlags = DefaultAttribute.PropertyFlags;

using UnityEngine;

/// <summary>
/// Base of the attributes that fill an empty reference field in the editor (from the object
/// itself, its parent, a child, a tag, an asset path).
/// </summary>
public abstract class DefaultAttribute : PropertyAttribute
{
    public enum PropertyFlags
    {
        NONE,
        /// <summary>
        /// The field is shown greyed out, so only the automatic value is used.
        /// </summary>
        DISABLED,
    }
}
