/// <summary>
/// Marks a component that also does work in edit mode, the counterpart of IPlayModeBehaviour.
/// </summary>
public interface IEditModeBehaviour
{
}
