/*
 * Also running in the editor, this turns the vines' active state each frame into a blocked flag
 * after the base visual update. It pushes that flag to the blockers, to two sets of activated
 * objects with opposite polarity, and to an optional gated volume.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class LightPhobicControlArea : LightPhobicVisualControl
{
    public SceneGatedVolume blockArea;
    public StageTimeBlocker[] blockers;
    public ActivatedGameObject[] activateWhenBlocked;
    public ActivatedGameObject[] deactivateWhenBlocked;
    
    public bool blocksByDefault;

    protected override void Update()
    {
        base.Update();

        // With blocksByDefault, active vines block; otherwise blocking holds only while the vines
        // are inactive.
        bool blocked = (blocksByDefault) ? VinesAreActive() : !VinesAreActive();

        SetBlocked(blocked);
    }

    void SetBlocked(bool blocked)
    {
        if (blockers != null)
        {
            for (int i = 0; i < blockers.Length; ++i)
            {
                if (blockers[i] != null)
                {
                    blockers[i].isActivated = blocked;
                }
            }
        }

        // Objects in this set mirror the blocked flag, while the deactivate set below receives its
        // inverse.
        if (activateWhenBlocked != null)
        {
            for (int i = 0; i < activateWhenBlocked.Length; ++i)
            {
                if (activateWhenBlocked[i].activated != null)
                {
                    activateWhenBlocked[i].activated.isActivated = blocked;
                }
            }
        }

        if (deactivateWhenBlocked != null)
        {
            for (int i = 0; i < deactivateWhenBlocked.Length; ++i)
            {
                if (deactivateWhenBlocked[i].activated != null)
                {
                    deactivateWhenBlocked[i].activated.isActivated = !blocked;
                }
            }
        }

        if (blockArea != null)
        {
            blockArea.IsBlocking = blocked;

            // Only in default-blocking mode is the volume's offset copied from its trigger
            // object's squish time, and this repeats every frame.
            if (blocksByDefault)
            {
                blockArea.blockOffset = blockArea.triggerObject.blockerSquishTime;
            }
        }
    }
}
