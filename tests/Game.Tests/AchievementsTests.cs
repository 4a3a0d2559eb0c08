using Facepunch.Steamworks;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>Achievements unlock through the Globals AchievementsManager on Steam.</summary>
    public class AchievementsTests {
        [Fact]
        public void StrikingTheChimeRemovesTheBlockerAndUnlocksItsAchievementOnSteam() {
            GardenPlay.Load(0);
            using (var steam = new Client()) {
                GardenPlay.ScrubTo(3f);
                Press(8);
                Assert.Equal(new[] { "LearnSaw" }, steam.Achievements.Triggered);
            }
        }

        [Fact]
        public void AnActivatedObjectUnlocksItsOwnAndAnotherBlockerUnlocksNothing() {
            TestGame.Boot(3.5f);   // the start menu is up
            var cloth = new GameObject("Cloth").AddComponent<UnlockAchievementOnActivated>();
            cloth.achievementToUnlock = Achievement.CatchCloth;
            var watched = new GameObject("Gate").AddComponent<StageTimeBlocker>();
            var other = new GameObject("Fence").AddComponent<StageTimeBlocker>();
            var unlock = watched.gameObject.AddComponent<UnlockBlockRemovedAchievement>();
            unlock.stageTimeBlocker = watched;
            unlock.achievementToUnlock = Achievement.LearnSaw;
            TestGame.Run(TestGame.Frame);

            cloth.isActivated = true;   // no Steam client: the unlock is skipped without an error
            using (var steam = new Client()) {
                other.isActivated = false;
                cloth.isActivated = false;
                cloth.isActivated = true;
                Assert.Equal(new[] { "CatchCloth" }, steam.Achievements.Triggered);
                GameStateManager.DisableAllBlockers();   // the debug combo: every blocker goes
                Assert.Equal(new[] { "CatchCloth", "LearnSaw" }, steam.Achievements.Triggered);
            }
        }

        [Fact]
        public void FinishingAGardenOtherThanTheFinaleLeavesTheFinishGameAchievementNotPending() {
            TestGame.Boot(3.5f);   // the start menu is up
            var finish = new GameObject("Credits").AddComponent<UnlockFinishGameAchievement>();
            using (var steam = new Client()) {
                EndLevelFromAnimation.DoEndLevel();   // no garden is current: not the finale
                finish.UnlockAchievement();
                Assert.False(UnlockFinishGameAchievement.IsFinishGameAchievementPending);
                Assert.Empty(steam.Achievements.Triggered);
            }
        }
    }
}
