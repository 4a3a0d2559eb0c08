/*
 * Drives the Graphics page of the start menu's options with Up, Down, Submit and Cancel, and
 * checks that QualitySettings, the screen and the frame rate follow each row. Choosing the Low
 * preset sets its shadow, anti-aliasing, filtering and reflection values and moves the Shadows row
 * to match. A later Shadows choice and frame limit are written to playerprefs.json and applied
 * again after a restart. The other tests check three things: entering a garden lowers reflections
 * only for the untouched Medium preset, the resolution and fullscreen rows change the screen, and
 * a preset the platform lacks leaves the quality level alone.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>Graphics rows apply the quality preset and its overrides, saved and re-applied at start.</summary>
    public class GraphicsTests {
        /// <summary>
        /// Gives the name of the active quality level, so presets can be compared by name.
        /// </summary>
        static string QualityName() {
            return QualitySettings.names[QualitySettings.GetQualityLevel()];
        }

        [Fact]
        public void APresetAndAnOverrideChosenInTheMenuAreSavedAndAppliedAgainAtTheNextStart() {
            var menu = StartMenu();
            OpenOptions(2);   // Graphics
            Assert.True(Row<AddOptionsShowHideButton>(menu, "Graphics").panelsToShow[0].IsShowing);
            var quality = Row<AddOptionsQualityDropdown>(menu, "Quality").dropdown.dropdown;
            var shadows = Row<AddOptionsShadowQualityDropdown>(menu, "Shadows").dropdown.dropdown;
            // Medium is the starting preset, and the Up and Down counts below are measured from
            // it.
            Assert.Equal((int)GraphicsQuality.Medium, quality.value);

            Down();   // Back -> Quality
            Press(Submit);
            Up();   // Medium -> Low
            Press(Submit);
            Assert.Equal("Low", QualityName());
            Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
            Assert.Equal(ShadowResolution.Low, QualitySettings.shadowResolution);
            Assert.Equal(0, QualitySettings.antiAliasing);
            Assert.Equal(AnisotropicFiltering.Disable, QualitySettings.anisotropicFiltering);
            Assert.Equal(TCP2_PlanarReflection.ReflectionQuality.SKYBOX_ONLY, TCP2_PlanarReflection.reflectionsEnabled);
            Assert.Equal((int)ShadowLevel.Low, shadows.value);   // the row follows the new preset

            Down();
            Press(Submit);
            Down();
            Press(Cancel);   // closes the list unchanged: the next submit opens it again
            Assert.Equal((int)ShadowLevel.Low, shadows.value);
            Press(Submit);
            for (int i = 0; i < 4; i++) Down();   // Low -> VeryHigh, past the end
            Press(Submit);
            for (int i = 0; i < 4; i++) Down();   // Shadows -> FrameLimit
            Press(Submit);
            Down();   // Off -> FPS30
            Press(Submit);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Contains("\"shadowLevel\":4", File.ReadAllText(Path.Combine(TestGame.Saves, "playerprefs.json")).Replace("\\u0022", "\""));

            // After the restart the Low preset is still active, but the saved Shadows choice
            // overrides its shadow resolution and distance, and the 30 frame limit is set again.
            TestGame.Restart(5.5f);
            Assert.Equal("Low", QualityName());
            Assert.Equal(ShadowResolution.VeryHigh, QualitySettings.shadowResolution);
            Assert.Equal(100f, QualitySettings.shadowDistance);
            Assert.Equal(30, Application.targetFrameRate);
            menu = Object.FindObjectOfType<IntroStartMenu>();
            OpenOptions(2);
            Assert.Equal((int)ShadowLevel.VeryHigh, Row<AddOptionsShadowQualityDropdown>(menu, "Shadows").dropdown.dropdown.value);
        }

        [Fact]
        public void OnlyTheUntouchedMediumPresetIsLightenedInAGarden() {
            // A fresh boot with no graphics change, so entering the garden lowers the reflections
            // to REDUCED.
            TestGame.Boot(8f);
            GameLoadingScreen.LoadIntoFirstGarden();
            TestGame.Run(5f);
            Assert.Equal(GameStateManager.State.Garden, GameStateManager.state);
            Assert.Equal(TCP2_PlanarReflection.ReflectionQuality.REDUCED, TCP2_PlanarReflection.reflectionsEnabled);

            TestGame.Boot(8f);
            // A VSync setting counts as a player's change to the preset, so the garden that
            // follows keeps NORMAL reflections.
            GraphicsQualityManager.instance.VSync = VSync.EverySecondVBlank;   // a choice of the player's
            Assert.Equal(2, QualitySettings.vSyncCount);
            GameLoadingScreen.LoadIntoFirstGarden();
            TestGame.Run(5f);
            Assert.Equal(GameStateManager.State.Garden, GameStateManager.state);
            Assert.Equal(TCP2_PlanarReflection.ReflectionQuality.NORMAL, TCP2_PlanarReflection.reflectionsEnabled);
        }

        [Fact]
        public void ResolutionAndFullscreenRowsChangeTheScreenAndAnUnknownPresetKeepsTheLevel() {
            var menu = StartMenu();
            OpenOptions(2);
            // The finally puts the screen back to 1920 x 1080 fullscreen, so later tests start
            // from the resolution this test asserts at its start.
            try {
                var resolution = Row<AddResolutionDropDown>(menu, "Resolution").dropdown.dropdown;
                Assert.Equal("1920 x 1080", resolution.options[resolution.value].text);
                Up();
                Up();   // Back -> Resolution
                Press(Submit);
                Up();
                Up();   // 1920 x 1080 -> 1280 x 720
                Press(Submit);
                Assert.Equal(720, Screen.height);
                Assert.True(Screen.fullScreen);

                Row<AddOptionsFullscreenToggle>(menu, "Fullscreen").toggle.button.onClick.Invoke();
                Assert.False(Screen.fullScreen);
                Assert.Equal(1280, Screen.width);

                // The level name is read before the unknown preset is set, so it can be shown that
                // the level did not move.
                string level = QualityName();
                GraphicsQualityManager.instance.GraphicsQuality = GraphicsQuality.Switch;   // no such level on this platform
                Assert.Equal(level, QualityName());
            } finally {
                Screen.SetResolution(1920, 1080, true);
            }
        }
    }
}
