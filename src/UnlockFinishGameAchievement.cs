/*
 * Static handlers, hooked at load, set a pending flag when the end beacon is lit or the animated
 * level end fires while the current garden is the finale. The flag is never cleared here. Calling
 * UnlockAchievement on any instance unlocks FinishGame only once the flag is set.
 */
using UnityEngine;

public class UnlockFinishGameAchievement : MonoBehaviour
{
    public static bool IsFinishGameAchievementPending = false;

    #region MonoBehaviour
    [RuntimeInitializeOnLoadMethod]
    public static void InitOnLoad()
    {
        EndBeacon.OnBeaconLit += HandleOnBeaconLit;
        EndLevelFromAnimation.OnTriggeredEndLevel += HandleOnEndLevelFromAnimation;
    }
    #endregion

    static void CheckIfFinishedFinalLevel()
    {
        // Without a GameStateManager instance, the event leaves the flag unchanged.
        if (SingletonMonoBehaviour<GameStateManager>.HasInstance())
        {
            GardenData gardenData = GameStateManager.currentGarden;
            if (gardenData != null && gardenData.gardenId == GardenID.S20G3_Finale_G3)
            {
                IsFinishGameAchievementPending = true;
            }
        }
    }

    static void HandleOnEndLevelFromAnimation()
    {
        CheckIfFinishedFinalLevel();
    }

    static void HandleOnBeaconLit(EndBeacon endBeacon)
    {
        CheckIfFinishedFinalLevel();
    }

    public void UnlockAchievement()
    {
        if (IsFinishGameAchievementPending)
        {
            AchievementsManager.instance.UnlockAchievement(Achievement.FinishGame);
        }
    }

}
