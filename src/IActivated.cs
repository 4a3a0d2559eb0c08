using System;

/// <summary>
/// A component that can be switched on and off from outside (ActivatedGameObject, ActivateInAct,
/// PlayMaker); the events fire when the state actually changes.
/// </summary>
public interface IActivated
{
    bool isActivated { get; set; }

    event Action OnActivated;
    event Action OnDeactivated;
}
