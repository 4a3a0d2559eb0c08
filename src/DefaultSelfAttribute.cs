/// <summary>
/// Fills the field with a matching component on the same GameObject.
/// </summary>
public class DefaultSelfAttribute : DefaultAttribute
{
    public DefaultSelfAttribute(PropertyFlags flags = PropertyFlags.NONE)
    {
    }
}
