using UnityEngine;


public class HideLanternOnHiddenJumper : MonoBehaviour {

    public ToggleRendererVisibility lanternVisToggle;
    public LanternHolder lanternHolder;

    public ToggleRendererVisibility jumperVisToggle;

    /// <summary>
    /// Visibility is recomputed when the jumper is shown or hidden and when the holder's elemental
    /// state changes.
    /// </summary>
    private void OnEnable()
    {
        jumperVisToggle.OnActivated += UpdateVisibility;
        jumperVisToggle.OnDeactivated += UpdateVisibility;

        lanternHolder.OnElementalStateChanged += UpdateVisibility;
    }

    private void OnDisable()
    {
        jumperVisToggle.OnActivated -= UpdateVisibility;
        jumperVisToggle.OnDeactivated -= UpdateVisibility;

        lanternHolder.OnElementalStateChanged -= UpdateVisibility;
    }

    private void UpdateVisibility()
    {
        //jumper disabled, cascade to all lantern children
        if (lanternHolder.HasLantern())
        {
            lanternVisToggle.isActivated = jumperVisToggle.isActivated;

            if (lanternHolder.lantern.IsLit())
            {
                //special case - also go to child renderers in lantern itself
                Elemental el = lanternHolder.lantern.containerZone.GetElement();

                ToggleRendererVisibility vis = el.GetOrAddComponent<ToggleRendererVisibility>();
                // The renderer list is gathered once, including inactive children; line renderers
                // are kept from disabling themselves when at zero so the toggle stays in control
                // of them.
                if(vis.allVisibleChildren == null || vis.allVisibleChildren.Length == 0)
                {
                    vis.allVisibleChildren = vis.GetComponentsInChildren<Renderer>(true);
                    //add preventautohide to line renderers
                    foreach(Renderer rend in vis.allVisibleChildren)
                    {
                        ScreenSpaceLines lines = rend.GetComponent<ScreenSpaceLines>();
                        if(lines != null)
                        {
                            lines.preventDisableRendererWhenZero = true;
                        }
                    }
                }

                //spoofing this for our purposes
                //if the jumper is deactivated, we want to turn off elemental renderers
                //but if its not - defer to lanterns state
                vis.isActivated = lanternVisToggle.isActivated;
            }
        }
        else
            lanternVisToggle.isActivated = true;
    }
}
