/*
 * Tests the lantern in garden 1. Using the flower raises OnReceivedLightGlobal once, lights the
 * lantern and its animator flag, and empties the flower's elemental area; in Act2 the lantern
 * passes from Arina's holder to Frendt's. While the lantern is lit the vines give way, so Frendt
 * gets past VinesOffset on the bridge. While it is unlit they block him, and if he is already
 * standing in them they stay down until he has left.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>The lantern takes a flower's light, changes hands, and its light drives the light-shy vines back.</summary>
    public class LanternTests {
        [Fact]
        public void TheFlowersLightGoesIntoTheLanternWhichFrendtCarriesThroughTheVines() {
            Load(1);
            var lantern = LanternController.instance.lantern;
            var vines = Object.FindObjectOfType<LightPhobicControlArea>();
            Assert.False(lantern.IsLit());
            Assert.Same(Arina.lanternHolder, lantern.lanternHolder);
            // received counts OnReceivedLightGlobal raisings during the flower's use only, since
            // the handler is removed in finally.
            int received = 0;
            System.Action<Lantern> onReceived = l => received++;
            Lantern.OnReceivedLightGlobal += onReceived;
            try {
                UseTheKeyObject();   // the flower
            } finally {
                Lantern.OnReceivedLightGlobal -= onReceived;
            }
            Assert.Equal(1, received);
            Assert.True(lantern.IsLit());
            Assert.True(lantern.animator.GetBool(Animator.StringToHash("isLit")));
            Assert.False(Object.FindObjectOfType<InteractiveFlower>().elementalArea.HasElemental());
            // Act2: Arina hands it to Frendt.
            Assert.Same(Frendt.lanternHolder, lantern.lanternHolder);
            Assert.True(Frendt.lanternHolder.HasLight());
            Assert.False(Arina.lanternHolder.HasLantern());

            Assert.True(vines.VinesAreActive());
            ScrubTo(10f);
            Assert.False(vines.VinesAreActive());
            Assert.True(Frendt.transform.position.z > Player.GameScenes.VinesOffset);   // past the vines on the bridge
        }

        [Fact]
        public void WithoutLightTheVinesHoldTheWayAndTheyStayPutWhileSomeoneStandsInThem() {
            Load(1);
            UseTheKeyObject();
            // The lantern is put out right after the flower is used, so the vines must stay up for
            // the walk that follows.
            GameStateManager.UnlightLantern();
            var vines = Object.FindObjectOfType<LightPhobicControlArea>();

            Scrub(1f, 10f);
            Assert.True(vines.VinesAreActive());
            Assert.True(Frendt.transform.position.z < Player.GameScenes.VinesOffset);
            GameStateManager.LightLantern();
            // Once lit again, the vines are down within 1.5 s.
            TestGame.Run(1.5f);
            Assert.False(vines.VinesAreActive());

            ScrubTo(9.5f);   // Frendt in the vines
            GameStateManager.UnlightLantern();
            TestGame.Run(0.5f);
            // The vines are still down after 0.5 s unlit, because Frendt is standing in them.
            Assert.False(vines.VinesAreActive());
            ScrubTo(9.95f);  // Frendt out of them, and the light is out: the vines come back
            Assert.True(vines.VinesAreActive());
        }
    }
}
