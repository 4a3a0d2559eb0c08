using UnityEngine;

/// <summary>
/// Shows or hides the stage-time clock overlay used when capturing trailers (a debug option).
/// </summary>
public class TrailerTimeManager : SingletonMonoBehaviour<TrailerTimeManager> {
    public bool showTrailerTime;
    public GameObject timeDisplay;

    void Update() {
        if (timeDisplay != null && timeDisplay.activeSelf != showTrailerTime) {
            timeDisplay.SetActive(showTrailerTime);
        }
    }
}
