/*
 * Gives animation events three methods, each firing one named trigger on the assigned animator to
 * dissipate, quickly dissipate or respawn the clouds.
 */
using UnityEngine;

public class AnimTrigger_ConstellationClouds : MonoBehaviour
{
    public Animator animator;

    /// <summary>
    /// Each trigger name must match a parameter in the animator controller.
    /// </summary>
    public string dissipateTrigger = "CloudDissipate";
    public string quickDissipateTrigger = "CloudQuickDissipate";
    public string respawnTrigger = "CloudRespawn";

    public void DissipateClouds()
    {
        animator.SetTrigger(dissipateTrigger);
    }

    public void RespawnClouds()
    {
        animator.SetTrigger(respawnTrigger);
    }

    public void QuickDissipateClouds()
    {
        animator.SetTrigger(quickDissipateTrigger);
    }
}
