/// <summary>
/// Fills the field with the asset at the given project path.
/// </summary>
public class DefaultAssetPathAttribute : DefaultAttribute {
    public enum Flags {
        NONE,
        DISABLED,
    }

    public readonly string assetPath;
    public readonly Flags assetFlags;

    public DefaultAssetPathAttribute(string assetPath, Flags assetFlags) : base(PropertyFlags.NONE) {
        this.assetPath = assetPath;
        this.assetFlags = assetFlags;
    }
}
