using UnityEngine;

/// <summary>
/// Unlock an achievement when this object is activated
/// </summary>
public class UnlockAchievementOnActivated : SimpleActivatedGameObject
{
    public Achievement achievementToUnlock;

    #region MonoBehaviour
    void Start()
    {
        // Not unsubscribed; the handler lives as long as this object's event.
        OnActivated += UnlockAchievementOnActivated_OnActivated;
    }
    #endregion

    #region OneActivationObject
    void UnlockAchievementOnActivated_OnActivated()
    {
        AchievementsManager.instance.UnlockAchievement(achievementToUnlock);
    }
    #endregion
}
