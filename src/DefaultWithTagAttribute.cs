/// <summary>
/// Fills the field from the object with the given tag.
/// </summary>
public class DefaultWithTagAttribute : DefaultAttribute
{
    public DefaultWithTagAttribute(string tag)
    {
    }
}
