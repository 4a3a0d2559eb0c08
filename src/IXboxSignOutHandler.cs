/// <summary>
/// Marks a menu that must react when the console profile signs out; nothing here signs out.
/// </summary>
public interface IXboxSignOutHandler
{
}
