/*
 * Tells whether a garden is its own memory's snapshot garden.
 */
using UnityEngine;

public static class GardenDataUtils
{

    public static bool IsSnapshot(this GardenData thiz)
    {
        return thiz != null && thiz.memory != null && thiz.memory.snapshot == thiz;
    }
}
