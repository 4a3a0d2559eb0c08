/// <summary>
/// Fills the field with the asset at the given project path.
/// </summary>
public class DefaultAssetPathAttribute : DefaultAttribute
{
    public enum Flags
    {
        NONE,
        DISABLED,
    }

    public DefaultAssetPathAttribute(string assetPath, Flags assetFlags)
    {
    }
}
