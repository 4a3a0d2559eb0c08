/*
 * Keeps a static list of enabled ScreenSpaceLines and updates each one every frame with the main
 * camera's position and the resolution line multiplier. The manager object is created on the first
 * registration in play mode.
 */
using System.Collections.Generic;

using UnityEngine;

public class ScreenSpaceLinesManager : MonoBehaviour
{
    static ScreenSpaceLinesManager instance;

    public Camera mainCamera;

    public static void Add(ScreenSpaceLines lines)
    {
        activeLines.Add(lines);

        // In edit mode lines still join the list, but no manager is created.
        if (instance == null && Application.isPlaying)
            instance = new GameObject("ScreenSpaceLinesManager").AddComponent<ScreenSpaceLinesManager>();
    }
    public static void Remove(ScreenSpaceLines lines)
    {
        activeLines.Remove(lines);
    }

    static List<ScreenSpaceLines> activeLines = new List<ScreenSpaceLines>();

    public void Update()
    {
        if (mainCamera == null)
            mainCamera = Camera.main;

        float resolutionWidthMultiplier = CameraMain.activeResolution.lineMultiplier;
        var hasCam = mainCamera != null;
        var mainPos = hasCam ? mainCamera.transform.position : Vector3.zero;

        // Walking the list backwards lets an entry remove itself during the loop without another
        // entry being skipped.
        for (int i = activeLines.Count; i > 0;)
        {
            i--;
            activeLines[i].UpdateWithCamera(hasCam, mainPos, resolutionWidthMultiplier);
        }
    }
}
