using System;

/// <summary>
/// Fills the field from the child whose name matches, optionally looking for a given component
/// type on it.
/// </summary>
public class DefaultChildNamedAttribute : DefaultAttribute {
    public enum MatchType {
        EXACT,
        CONTAINS,
    }

    public readonly Type type;
    public readonly string name;
    public readonly MatchType matchType;

    public DefaultChildNamedAttribute(Type type, string name, MatchType matchType) : base(PropertyFlags.NONE) {
        this.type = type;
        this.name = name;
        this.matchType = matchType;
    }

    public DefaultChildNamedAttribute(string name, MatchType matchType) : this(null, name, matchType) {
    }
}
