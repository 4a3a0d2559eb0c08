/// <summary>
/// Fills the field with a matching component on a parent.
/// </summary>
public class DefaultParentAttribute : DefaultAttribute
{
    public DefaultParentAttribute(PropertyFlags flags = PropertyFlags.NONE)
    {
    }
}
