/*
 * Lets an animation event tell GardenConstellation to run its snapshot explosion.
 */
using UnityEngine;

public class AnimTrigger_SnapshotExplode : MonoBehaviour
{
    public void SnapshotExplode()
    {
        GardenConstellation.instance.SnapshotExplode();
    }
}
