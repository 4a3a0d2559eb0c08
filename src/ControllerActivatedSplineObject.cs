using System;
using UnityEngine;

/// <summary>
/// A spline object that acts on the controllers passing it (stage directions, blockers). It can be
/// switched on and off, and whiteList limits it to some characters (empty: all of them). While
/// enabled it is listed in SplineNetworkManager under its spline.
/// </summary>
public abstract class ControllerActivatedSplineObject : SplineObject, IActivated
{
    public CharacterIdentifier[] whiteList = new CharacterIdentifier[0];

    [SerializeField]
    private bool _isActivated = true;

    public event Action OnActivated;
    public event Action OnDeactivated;

    /// <summary>
    /// A change while playing tells the controllers first (Activated/Deactivated), then the
    /// listeners; setting the same value again does nothing.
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
                    if (Application.isPlaying)
                    {
                        Activated();
                    }
                    OnActivated.CallSafe();
                }
                else
                {
                    if (Application.isPlaying)
                    {
                        Deactivated();
                    }
                    OnDeactivated.CallSafe();
                }
            }
        }
    }

    public bool IsActiveForController(StageTimeObjectController controller)
    {
        return _isActivated && whiteList.Matches(controller.characterIdentifier);
    }

    protected abstract void Activated();

    protected abstract void Deactivated();

    private void OnEnable()
    {
        SplineNetworkManager.Add(this);
    }

    private void OnDisable()
    {
        SplineNetworkManager.Remove(this);
    }
}
