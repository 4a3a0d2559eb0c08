using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Selection state shared by the menus' selectables and the listeners that recolour them.
/// </summary>
public static class SelectionHelper
{
    public enum UISelectionState
    {
        Normal,
        Selected
    }

    [Serializable]
    public class SelectionChangedEvent : UnityEvent<ISelectableAccessor, UISelectionState>
    {
    }

    /// <summary>
    /// True when the event system has this selectable's object selected.
    /// </summary>
    public static bool IsSelected(Selectable selectable)
    {
        return selectable != null && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == selectable.gameObject;
    }
}
