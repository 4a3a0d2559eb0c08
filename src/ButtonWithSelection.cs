using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Button that tells listeners when it is selected and deselected.
/// </summary>
public class ButtonWithSelection : Button, ISelectableAccessor
{
    [SerializeField]
    private SelectionHelper.SelectionChangedEvent _onSelectionChanged = new SelectionHelper.SelectionChangedEvent();

    public Selectable selectable
    {
        get { return this; }
    }

    public SelectionHelper.SelectionChangedEvent onSelectionChanged
    {
        get { return _onSelectionChanged; }
    }

    public bool IsSelected()
    {
        return SelectionHelper.IsSelected(this);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        _onSelectionChanged.Invoke(this, SelectionHelper.UISelectionState.Selected);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        _onSelectionChanged.Invoke(this, SelectionHelper.UISelectionState.Normal);
    }
}
