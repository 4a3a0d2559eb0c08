using UnityEngine.UI;

/// <summary>
/// A selectable that reports when it gains or loses the selection.
/// </summary>
public interface ISelectableAccessor
{
    Selectable selectable { get; }

    SelectionHelper.SelectionChangedEvent onSelectionChanged { get; }

    bool IsSelected();
}
