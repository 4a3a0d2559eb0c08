/*
 * Drives the start menu with MenuInput's presses and axis pushes, and checks which options panels
 * show and which object the event system has selected. The first test walks from the title menu to
 * Options, into Audio and back. The second checks that a row builds its dropdown only once, with
 * translated labels, and that the Continue row falls back to another selectable when its own is
 * inactive. The third builds a show-panel row by hand and checks that it shows its panel alone and
 * hides its button under one build flag.
 */
using DarkTonic.MasterAudio;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>Option rows, sub-panels opened and closed with the selection following, row building.</summary>
    public class OptionsTests {
        [Fact]
        public void TheControllerOpensOptionsAndASubPanelAndBackReturnsToTheRowItCameFrom() {
            var menu = StartMenu();
            // Submit opens the title menu and two downs reach its Options row, the same path
            // OpenOptions takes.
            Press(Submit);
            Down();
            Down();
            var options = Row<AddOptionsShowHideButton>(menu, "Options");
            Assert.Equal(options.button.gameObject, Selected);
            Press(Submit);
            Assert.True(options.panelsToShow[0].IsShowing);
            Assert.False(menu.titleMenuPanel.IsShowing);
            // Opening a panel selects its Back row, so one Down lands on Audio.
            Assert.Equal(options.backButton.gameObject, Selected);

            Down();
            var audio = Row<AddOptionsShowHideButton>(menu, "Audio");
            Assert.Equal(audio.button.gameObject, Selected);
            // The press is split by hand so the button sound can be checked while it still plays,
            // before the 0.4 s fade.
            Rewired.StandInInput.SetButton(Submit, true);
            TestGame.Run(TestGame.Frame * 2);
            Rewired.StandInInput.SetButton(Submit, false);
            Assert.True(MasterAudio.FindGroupTransform(GameScenes.ButtonPress).GetComponentInChildren<SoundGroupVariation>().IsPlaying);
            TestGame.Run(0.4f);
            Assert.True(audio.panelsToShow[0].IsShowing);
            Assert.False(options.panelsToShow[0].IsShowing);

            Press(Submit);   // Back
            Assert.False(audio.panelsToShow[0].IsShowing);
            Assert.True(options.panelsToShow[0].IsShowing);
            // Back returns the selection to the row that opened the sub-panel.
            Assert.Equal(audio.button.gameObject, Selected);
        }

        [Fact]
        public void RowsBuildOnceWithLocalisedOptionsAndTheBestSelectableSkipsHiddenRows() {
            var menu = StartMenu();
            var shadows = Row<AddOptionsShadowQualityDropdown>(menu, "Shadows");
            Assert.Equal(new[] { "Off", "Low", "Medium", "High", "Very High" }, shadows.dropdown.dropdown.options.ConvertAll(o => o.text));
            Assert.Equal("Shadows", shadows.dropdown.label.text.text);

            // Calling AddToMenu again on a row that is already built must not add a second
            // dropdown.
            shadows.AddToMenu(shadows.transform);
            TestGame.Run(TestGame.Frame);
            Assert.Single(shadows.GetComponentsInChildren<MenuDropdown>(true));

            Press(Submit);
            var continueRow = Row<AddContinueGameButton>(menu, "Continue");
            // With no save, the Continue row's own selectable is inactive, so its best selectable
            // is the new-game button.
            Assert.False(continueRow.GetSelectable().IsActive());   // no save in progress
            Assert.Same(menu.newGameButton, continueRow.GetBestSelectable());
        }

        [Fact]
        public void AShowPanelButtonShowsItsPanelAloneAndAChinaOnlyRowIsHiddenThere() {
            var menu = StartMenu();
            var prefab = Row<AddOptionsButton>(menu, "Back").buttonPrefab;
            var graphics = Row<AddOptionsShowHideButton>(menu, "Graphics").panelsToShow[0];
            var rowObject = new GameObject("ShowGraphics");
            // The object stays inactive while its fields are set and the row is built, and is
            // activated only afterwards.
            rowObject.SetActive(false);   // as saved in a scene: built before it wakes
            var row = rowObject.AddComponent<AddOptionsShowGraphicsPanelButton>();
            row.buttonPrefab = prefab;
            row.canvasManager = menu.canvasManager;
            row.panelToShow = graphics;
            row.AddToMenu(row.transform);
            rowObject.SetActive(true);

            // The click is invoked directly, without going through the controller.
            row.button.button.onClick.Invoke();
            TestGame.Run(0.4f);
            Assert.True(graphics.IsShowing);
            Assert.False(menu.canvas.IsShowing);

            GameScenes.levels.demoBuildData.ChinaMOCBuild = true;
            try {
                row.disableInMOC = true;
                // Disabling and re-enabling the row makes it check the build flag again. The
                // finally block resets the flag so later tests run under the normal build.
                row.enabled = false;
                row.enabled = true;
                Assert.False(row.button.gameObject.activeSelf);
            } finally {
                GameScenes.levels.demoBuildData.ChinaMOCBuild = false;
            }
        }
    }
}
