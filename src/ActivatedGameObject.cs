/*
 * Serializable wrapper that keeps a Component and exposes it as IActivated; if the component
 * doesn't implement IActivated, isActivated reads false and writes are ignored.
 */
using UnityEngine;

[System.Serializable]
public struct ActivatedGameObject
{
    [SerializeField]
    private Component activatedObject;

    public IActivated activated
    {
        get { return activatedObject as IActivated; }
    }

    public bool isActivated
    {
        get { return activated != null && activated.isActivated; }

        set
        {
            if(activated != null) activated.isActivated = value;
        }
    }

    public void SetTarget(IActivated target)
    {
        this.activatedObject = (Component)target;
    }
};
