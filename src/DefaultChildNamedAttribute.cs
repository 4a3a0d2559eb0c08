using System;

/// <summary>
/// Fills the field from the child whose name matches, optionally looking for a given component
/// type on it.
/// </summary>
public class DefaultChildNamedAttribute : DefaultAttribute
{
    public enum MatchType
    {
        EXACT,
        CONTAINS,
    }

    public DefaultChildNamedAttribute(Type type, string name, MatchType matchType)
    {
    }

    public DefaultChildNamedAttribute(string name, MatchType matchType)
    {
    }
}
