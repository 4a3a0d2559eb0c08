/*
 * Listens to the static deactivation event shared by all StageTimeBlockers. It unlocks
 * achievementToUnlock only when the deactivated blocker is the referenced one.
 */
using UnityEngine;

/// <summary>
/// Unlock an achievement when a StageTimeBlocker is removed
/// </summary>
public class UnlockBlockRemovedAchievement : MonoBehaviour
{
	[DefaultSelf]
	public StageTimeBlocker stageTimeBlocker;
	public Achievement achievementToUnlock;

    #region MonoBehaviour
    void Awake()
    {
        // The event is static, so the handler is removed in OnDestroy to stop destroyed instances
        // from being called.
        StageTimeBlocker.StaticOnDeactivated += HandleOnBlockerDeactivated;
    }

    void OnDestroy()
    {
        StageTimeBlocker.StaticOnDeactivated -= HandleOnBlockerDeactivated;
    }
    #endregion

    #region Private Methods
    void HandleOnBlockerDeactivated(StageTimeBlocker deactivatedBlocker)
    {
        if (stageTimeBlocker == deactivatedBlocker)
        {
            AchievementsManager.instance.UnlockAchievement(achievementToUnlock);
        }
    }
    #endregion
}
