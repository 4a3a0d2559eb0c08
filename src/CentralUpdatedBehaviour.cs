using UnityEngine;

/// <summary>
/// Basic MonoBehaviour that automatically adds it's self to the central updater
/// NOTE: currently only supports Update and LateUpdate, but could be expanded if needed
/// </summary>
public abstract class CentralUpdatedBehaviour : MonoBehaviour, ICentrallyUpdated
{
    public enum UpdateType { Update, LateUpdate }
    /// <summary>
    /// Read on both enable and disable; it must return the same value each time or removal targets
    /// the wrong list.
    /// </summary>
    public abstract UpdateType updateType { get; }

    #region ICentrallyUpdated
    public abstract void DoCentralUpdate();
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Overrides must call the base method, or the object is never registered.
    /// </summary>
    public virtual void OnEnable()
    {
        switch (updateType)
        {
            case UpdateType.Update:
                CentralUpdateManager.AddToUpdate(this);
                break;
            case UpdateType.LateUpdate:
                CentralUpdateManager.AddToLateUpdate(this);
                break;
        }
    }

    /// <summary>
    /// Overrides must call the base method, or the manager keeps calling a disabled or destroyed
    /// object.
    /// </summary>
    public virtual void OnDisable()
    {
        switch (updateType)
        {
            case UpdateType.Update:
                CentralUpdateManager.RemoveFromUpdate(this);
                break;
            case UpdateType.LateUpdate:
                CentralUpdateManager.RemoveFromLateUpdate(this);
                break;
        }
    }
    #endregion
}
