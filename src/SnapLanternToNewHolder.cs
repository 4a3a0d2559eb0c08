using System;
using UnityEngine;

/// <summary>
/// While activated the lantern is snapped onto newHolder; deactivating snaps it back to the holder
/// it was taken from, if it is still on newHolder.
/// </summary>
public class SnapLanternToNewHolder : MonoBehaviour, IActivated {
    public LanternHolder newHolder;

    [NonSerialized]
    private LanternHolder previousHolder;

    [SerializeField]
    private bool _isActivated;

    public event Action OnActivated;
    public event Action OnDeactivated;

    public bool isActivated {
        get { return _isActivated; }
        set {
            if (_isActivated != value) {
                _isActivated = value;
                if (_isActivated) {
                    SnapToNewHolder();
                    OnActivated.CallSafe();
                } else {
                    SnapBack();
                    OnDeactivated.CallSafe();
                }
            }
        }
    }

    /// <summary>
    /// Default lerp settings make the lantern's bones jump straight to the new holder.
    /// </summary>
    private void SnapToNewHolder() {
        Lantern lantern = LanternController.instance.lantern;
        if (lantern.lanternHolder != newHolder) {
            previousHolder = lantern.lanternHolder;
            Lantern.TransferFromTo(previousHolder, newHolder);
        }
    }

    private void SnapBack() {
        Lantern lantern = LanternController.instance.lantern;
        if (previousHolder != null && lantern.lanternHolder == newHolder) {
            Lantern.TransferFromTo(newHolder, previousHolder);
        }
        previousHolder = null;
    }
}
