using System;
using UnityEngine;

/// <summary>
/// The plain IActivated component: it holds the activated state and raises OnActivated or
/// OnDeactivated when the state changes. Subclasses react to those events.
/// </summary>
public class SimpleActivatedGameObject : MonoBehaviour, IActivated
{
    [SerializeField]
    private bool _isActivated;

    public event Action OnActivated;
    public event Action OnDeactivated;

    /// <summary>
    /// Setting the same value again raises nothing.
    /// </summary>
    public bool isActivated
    {
        get { return _isActivated; }
        set
        {
            if (_isActivated != value)
            {
                _isActivated = value;
                if (_isActivated)
                {
                    OnActivated.CallSafe();
                }
                else
                {
                    OnDeactivated.CallSafe();
                }
            }
        }
    }
}
