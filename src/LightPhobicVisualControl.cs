using UnityEngine;

/// <summary>
/// Light-phobic vines under this object: they are out (active) until the lit lantern comes within
/// lightRadius, and they draw back while it stays there. While any of the vines is locked they keep
/// the state they have.
/// </summary>
[ExecuteInEditMode]
public class LightPhobicVisualControl : MonoBehaviour
{
    public float lightRadius = 3f;

    private bool vinesActive = true;

    public bool VinesAreActive()
    {
        return vinesActive;
    }

    protected virtual void Update()
    {
        if (!IsLocked())
        {
            vinesActive = !IsLightNear();
        }
    }

    private bool IsLocked()
    {
        foreach (LightPhobicVines vines in GetComponentsInChildren<LightPhobicVines>())
        {
            if (vines.isLocked)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsLightNear()
    {
        if (!LanternController.HasInstance() || LanternController.instance.lantern == null)
        {
            return false;
        }
        Lantern lantern = LanternController.instance.lantern;
        return lantern.IsLit() && (lantern.transform.position - transform.position).sqrMagnitude < lightRadius * lightRadius;
    }
}
