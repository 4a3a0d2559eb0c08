/*
 * Lets an animation event tell GardenConstellation that the current level may unload.
 */
using UnityEngine;

public class AnimTrigger_AllowUnloadLevel : MonoBehaviour
{
    public void AllowUnloadLevel()
    {
        GardenConstellation.instance.AllowUnloadLevel();
    }
}
