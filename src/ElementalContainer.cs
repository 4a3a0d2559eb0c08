using UnityEngine;

/// <summary>
/// A container that can hold a single elemental.
/// </summary>
public class ElementalContainer : MonoBehaviour
{
    public delegate void ElementalDelegate(ElementalContainer container, Elemental element);

    [UnityEngine.SerializeField] private Transform _attachPoint;

    public Transform attachPoint
    {
        get
        {
            // Falls back to this container's own transform when no attach point is set.
            return _attachPoint == null ? transform : _attachPoint;
        }
    }

    public event ElementalDelegate OnRecievedElemental;
    public event ElementalDelegate OnLostElemental;

    #region Public Properties

    /// <summary>
    /// Has an Elemental been added
    /// </summary>
    public bool hasElement
    {
        get
        {
            return element != null;
        }
    }

    #endregion

    #region Private fields
    [System.NonSerialized] private Elemental element;
    #endregion

    #region Unity functions
    /// <summary>
    /// A held elemental is destroyed along with its container rather than left without an owner.
    /// </summary>
    public void OnDestroy()
    {
        if (HasElemental())
        {
            // PopElemental raises the lost event before Die runs.
            PopElemental().Die();
        }
    }
    #endregion

    #region Public functions

    public Elemental GetElement()
    {
        return element;
    }

    /// <summary>
    /// Is an Elemental currently held by this container
    /// </summary>
    /// <returns></returns>
    public bool HasElemental()
    {
        return element != null;
    }

    /// <summary>
    /// Add an Elemental to be held by this container
    /// </summary>
    /// <returns></returns>
    public void AddElemental(Elemental element)
    {
        this.element = element;

        if (OnRecievedElemental != null)
        {
            OnRecievedElemental.Invoke(this, element);
        }
    }

    /// <summary>
    /// Remove this elemental from this container
    /// </summary>
    /// <returns></returns>
    public Elemental PopElemental()
    {
        var old = element;

        element = null;

        if (OnLostElemental != null)
        {
            OnLostElemental.Invoke(this, old);
        }

        return old;
    }

    /// <summary>
    /// Does nothing unless the given elemental is the one held, so a stale owner cannot clear a
    /// newer occupant.
    /// </summary>
    public void RemoveElemental(Elemental elementToRemove)
    {
        if (element == elementToRemove)
        {
            PopElemental();
        }
    }

    /// <summary>
    /// Is this container free from Elemental's and able to recieve one
    /// </summary>
    /// <returns></returns>
    public bool CanRecieveElemental()
    {
        return !hasElement;
    }

    public bool CanRecieveElemental(Elemental element)
    {
        return CanRecieveElemental();
    }

    /// <summary>
    /// Clearing the owner goes through RemoveElemental and so already raises the lost event once.
    /// The explicit call below raises it only if the container still holds the elemental.
    /// </summary>
    public void KillAll()
    {
        if (HasElemental())
        {
            var e = element;
            e.currentOwner = null;

            if (element == e && OnLostElemental != null)
            {
                OnLostElemental.Invoke(this, e);
            }
            
            e.Die();
        }
    }

    #endregion
}
