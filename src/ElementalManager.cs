/*
 * Creates elementals from one prefab and places them. Every spawned light is parented under a
 * shared root, then either attached to a container at once or flown into a lantern. The root is
 * created on first use and again whenever it has been destroyed.
 */
using UnityEngine;

/// <summary>
/// A manager game object that controls the spawn, origins and eventual home of all Elemental objects.
/// </summary>
public class ElementalManager : SingletonScriptableObject<ElementalManager>
{
    #region Public fields
    public Elemental elementalPrefab;
    #endregion

    #region Private fields
    private Transform _elementContainer;
    #endregion

    #region Public properties
    public Transform ElementContainer
    {
        get
        {
            // Unity's null check also matches a destroyed object, so a destroyed root is replaced
            // with a new one.
            if (_elementContainer == null || _elementContainer.gameObject == null)
            {
                _elementContainer = new GameObject("ElementalBugs").transform;
            }

            return _elementContainer;
        }
    }
    #endregion

    #region Public functions
    public void SpawnInContainer(ElementalContainer container)
    {
        var e = GameObjectUtils.CreateFromPrefab(elementalPrefab);
        e.transform.SetParent(ElementContainer, false);
        // A null easing makes FlyToTransform skip the flight: the container owns the light and it
        // is pinned to the attach point immediately.
        e.AttachToContainer(container, null);
    }

    public void SpawnOnFlower(InteractiveFlower flower)
    {
        var e = GameObjectUtils.CreateFromPrefab(elementalPrefab);
        e.transform.SetParent(ElementContainer, false);
        e.AttachToContainer(flower.elementalArea, null);
    }

    public void SpawnOnLantern(Lantern lantern, Transform fromTx)
    {
        var e = GameObjectUtils.CreateFromPrefab(elementalPrefab);

        // Without a start transform the light appears at the lantern's own attach point, so its
        // flight covers no distance.
        if (fromTx == null)
        {
            fromTx = lantern.containerZone.attachPoint;
        }

        e.transform.position = fromTx.position;
        // Keeping the world pose lets the spawn position set just above survive reparenting.
        e.transform.SetParent(ElementContainer, true);
        
        e.TransferToLantern(lantern);
    }

    public void SpawnOnLantern(Lantern lantern, Transform fromTx, Elemental.QuickEase customEase)
    {
        var e = GameObjectUtils.CreateFromPrefab(elementalPrefab);

        if (fromTx == null)
        {
            fromTx = lantern.containerZone.attachPoint;
        }

        e.transform.position = fromTx.position;
        e.transform.SetParent(ElementContainer, true);

        e.TransferToLantern(lantern, customEase);
    }

    public void SpawnOnLantern(Lantern lantern, Transform fromTx, Vector3 scale, Elemental.QuickEase customEase)
    {
        var e = GameObjectUtils.CreateFromPrefab(elementalPrefab);

        if (fromTx == null)
        {
            fromTx = lantern.containerZone.attachPoint;
        }

        e.transform.position = fromTx.position;
        // Scale is set before reparenting with the world pose kept, so Unity may change the stored
        // local scale to preserve the world scale under the root.
        e.transform.localScale = scale;
        e.transform.SetParent(ElementContainer, true);

        e.TransferToLantern(lantern, customEase);
    }   

    #endregion
}
