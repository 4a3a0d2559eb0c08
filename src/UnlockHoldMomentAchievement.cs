/*
 * Listens to the static event that every HoldMomentSplineMarker raises when its moment is found.
 * It unlocks achievementToUnlock only for the referenced marker.
 */
using UnityEngine;

/// <summary>
/// Unlock an achievement when some [HoldMomentSplineMarker] is activated
/// </summary>
public class UnlockHoldMomentAchievement : MonoBehaviour
{
    public Achievement achievementToUnlock;
    [DefaultSelf]
    public HoldMomentSplineMarker holdMomentToUnlockFrom;

    #region MonoBehaviour
    void Awake()
    {
        HoldMomentSplineMarker.OnFoundHoldMoment += HandleOnFoundMoment;
    }

    void OnDestroy()
    {
        // Removed on destroy because the static event would otherwise keep calling this instance.
        HoldMomentSplineMarker.OnFoundHoldMoment -= HandleOnFoundMoment;
    }
    #endregion

    #region Private Methods
    void HandleOnFoundMoment(HoldMomentSplineMarker holdMoment)
    {
        if (holdMomentToUnlockFrom == holdMoment)
        {
            AchievementsManager.instance.UnlockAchievement(achievementToUnlock);
        }
    }
    #endregion
}
