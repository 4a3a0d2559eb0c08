/*
 * Lets an animation event tell GardenConstellation that the next level may load.
 */
using UnityEngine;

public class AnimTrigger_AllowLoadNextLevel : MonoBehaviour
{
    public void AllowLoadNextLevel()
    {
        GardenConstellation.instance.AllowLoadNextLevel();
    }
}
