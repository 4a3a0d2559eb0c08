/*
 * Base class for option menu entries: a subclass builds its control into a container and reports
 * its Selectable, and GetBestSelectable turns that into an active entry for focus. When the
 * control itself is inactive, it follows the navigation links downward, or upward if there is no
 * down link, for at most 8 further hops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class AddOptionsComponent : MonoBehaviour
{
    public abstract Selectable AddToMenu(Transform container);

    public abstract Selectable GetSelectable();

    public Selectable GetBestSelectable()
    {
        Selectable baseSelectable = GetSelectable();

        if (baseSelectable != null)
        {
            if (IsGoodSelectable(baseSelectable))
            {
                return baseSelectable;
            }
            if (baseSelectable.navigation.selectOnDown != null)
            {
                return GetBestDownChain(baseSelectable.navigation.selectOnDown, 8);
            }
            else if (baseSelectable.navigation.selectOnUp != null)
            {
                return GetBestUpChain(baseSelectable.navigation.selectOnUp, 8);
            }
        }
        return baseSelectable;
    }

    private Selectable GetBestUpChain(Selectable s, int depth)
    {
        // Stops at null, at the first active entry, or when depth reaches zero; in that last case
        // the entry reached is returned even if it is inactive.
        if (s != null && !IsGoodSelectable(s) && depth > 0)
        {
            return GetBestUpChain(s.navigation.selectOnUp, depth - 1);
        }
        return s;
    }

    private Selectable GetBestDownChain(Selectable s, int depth)
    {
        if (s != null && !IsGoodSelectable(s) && depth > 0)
        {
            return GetBestDownChain(s.navigation.selectOnDown, depth - 1);
        }
        return s;
    }

    private bool IsGoodSelectable(Selectable s)
    {
        return s.IsActive();
    }
}
