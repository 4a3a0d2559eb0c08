/*
 * Puts this object's ocean material into the scene's SceneLightingController when linked for play
 * mode, and takes it out again when destroyed. The lighting settings are reapplied after each
 * change.
 */
using UnityEngine;

public class OceanMaterialOverride : MonoBehaviour, IEditModeBehaviour, IPlayModeBehaviour
{
    public Material oceanMaterialOverride;

    public void PlayMode_Initialise()
    {
    }

    public void PlayMode_Link()
    {
        SetOceanMaterialOverride();
    }

    public void PlayMode_Update()
    {
    }

    void SetOceanMaterialOverride()
    {
        SceneLightingController lightingController = SceneLightingController.instance;

        // Settings are reapplied only when the material actually changes, so repeated links cause
        // no extra ApplySettings calls.
        if (lightingController != null && lightingController.oceanMaterialOverride != oceanMaterialOverride)
        {
            lightingController.oceanMaterialOverride = oceanMaterialOverride;
            lightingController.ApplySettings();
        }
    }


    void OnDestroy()
    {
        SceneLightingController lightingController = SceneLightingController.instance;

        // Clears the override only if it still holds this object's material, so a material set
        // later by another source is kept.
        if (lightingController != null && lightingController.oceanMaterialOverride == oceanMaterialOverride)
        {
            lightingController.oceanMaterialOverride = null;
            lightingController.ApplySettings();
        }
    }
}
