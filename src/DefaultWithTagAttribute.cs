/// <summary>
/// Fills the field from the object with the given tag.
/// </summary>
public class DefaultWithTagAttribute : DefaultAttribute {
    public readonly string tag;

    public DefaultWithTagAttribute(string tag) : base(PropertyFlags.NONE) {
        this.tag = tag;
    }
}
