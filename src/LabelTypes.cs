/// <summary>
/// Which members of a compactly drawn struct get a label.
/// </summary>
public enum LabelTypes
{
    All,
    /// <summary>
    /// Only members whose meaning is not clear from their place.
    /// </summary>
    AmbiguousOnly,
}
