using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reports the UI cancel action on the selected object it sits on.
/// </summary>
public class HandleUICancel : MonoBehaviour, ICancelHandler
{
    public event Action OnCancelPressed;

    public void OnCancel(BaseEventData eventData)
    {
        OnCancelPressed.CallSafe();
    }
}
