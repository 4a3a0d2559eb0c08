/// <summary>
/// Fills the field with the child component that matches the field best.
/// </summary>
public class DefaultBestChildAttribute : DefaultAttribute
{
}
