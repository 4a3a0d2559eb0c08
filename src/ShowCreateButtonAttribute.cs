using UnityEngine;

/// <summary>
/// Adds a button that creates the referenced object at the given hierarchy path.
/// </summary>
public class ShowCreateButtonAttribute : PropertyAttribute
{
    public enum Type
    {
        Absolute,
    }

    public ShowCreateButtonAttribute(string path, Type type)
    {
    }
}
