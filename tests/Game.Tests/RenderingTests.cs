/*
 * Checks three rendering behaviours by driving the game through the GardenPlay helpers and
 * TestGame. Ambient light and the interact icon's colour blend with the player's place on the
 * path, then hold past the blocker. A float's height follows the water surface, and a weathervane
 * turns at a fixed rate. A lighting controller added without settings still gets a directional
 * light, and recolours it once settings are assigned.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>The garden's lighting blends along the path, the boat rides the waves, the vane spins.</summary>
    public class RenderingTests {
        static readonly Color StartAmbient = new Color(0.2f, 0.3f, 0.6f, 1f);
        static readonly Color BlockerAmbient = new Color(0.6f, 0.3f, 0.2f, 1f);

        /// <summary>
        /// Compares only red, green and blue to two decimal places, so alpha is ignored.
        /// </summary>
        static void Near(Color expected, Color actual) {
            Assert.Equal(expected.r, actual.r, 2);
            Assert.Equal(expected.g, actual.g, 2);
            Assert.Equal(expected.b, actual.b, 2);
        }

        [Fact]
        public void WalkingThePathBlendsTheLightingAndPastTheLastPointItHolds() {
            Load(0);
            Near(StartAmbient, RenderSettings.ambientLight);

            ScrubTo(2.5f);   // Arina at 5 of the 10 between the two lighting points
            // The expected colours are computed with this fraction, so the checks follow wherever
            // the scrub actually lands rather than assuming an exact half.
            float ratio = Arina.transform.position.x / Player.GameScenes.BlockerOffset;
            Near(Color.Lerp(StartAmbient, BlockerAmbient, ratio), RenderSettings.ambientLight);
            Near(Color.Lerp(new Color(1f, 0.8f, 0.2f), new Color(0.2f, 0.4f, 1f), ratio), GameObject.Find("InteractIcon").GetComponent<Image>().color);

            UseTheKeyObject();   // the chime lets time on past the blocker
            ScrubTo(6.5f);
            // Confirms the player really passed the blocker before checking that ambient light
            // stays at the final colour.
            Assert.True(Arina.splineObject.splinePosition.offset > Player.GameScenes.BlockerOffset);
            Near(BlockerAmbient, RenderSettings.ambientLight);
        }

        [Fact]
        public void TheBoatRidesTheWaveAsTheSeaMovesWithTimeAndTheVaneTurnsAtItsSpeed() {
            Load(0);
            var vane = GameObject.Find("Weathervane").transform;
            float turned = vane.rotation.eulerAngles.y;
            TestGame.Run(1f);
            // One second adds 90 degrees. The modulo handles wraparound, and precision 0 compares
            // whole degrees.
            Assert.Equal((turned + 90f) % 360f, vane.rotation.eulerAngles.y, 0);

            var boat = GameObject.Find("Float").transform;
            float before = boat.position.y;
            ScrubTo(1.5f);
            Assert.NotEqual(before, boat.position.y);
            // The float's height must match the water height sampled under its parent, to three
            // decimals.
            Assert.Equal(WorldBouyancyController.instance.materialSettings.GetWaterHeight(boat.parent.position).y, boat.position.y, 3);
        }

        [Fact]
        public void AControllerWhoseSettingsComeLaterStartsWithALightAndColoursItWhenTheyCome() {
            TestGame.Boot(3.5f);   // the start menu is up
            var lighting = new GameObject("SceneLighting").AddComponent<SceneLightingController>();
            var log = new StringWriter();
            var console = Console.Out;
            // Console output is captured for one frame and restored in finally, so a failure
            // cannot leave it redirected.
            try {
                Console.SetOut(log);
                TestGame.Run(TestGame.Frame);
            } finally {
                Console.SetOut(console);
            }
            Assert.DoesNotContain("Exception", log.ToString());
            Assert.NotNull(lighting.directionalLight);

            var settings = ScriptableObject.CreateInstance<SceneLightingSettings>();
            settings.lightColour = Color.red;
            lighting.settings = settings;
            // The colour is checked with no extra frame, so assigning settings must apply the
            // colour at once.
            Assert.Equal(Color.red, lighting.directionalLight.color);
        }
    }
}
