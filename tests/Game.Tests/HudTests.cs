/*
 * Checks the letterbox bars, the HUD's palette colours and a hint shown in only one language. The
 * bars are in while a garden loads and during its level intro, and out once Act1 begins. Blocking
 * input for a cinematic brings them in, and if that block is lifted halfway they go back out from
 * where they were. Blocking only for alt time and a menu keeps them out, but it still makes the
 * touch controls non-interactive.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>The letterbox, the HUD's named colours and the language toggles.</summary>
    public class HudTests {
        /// <summary>
        /// This is the lower edge of the top bar: 1 when the bar is out of view and 0.96 when it is
        /// fully in.
        /// </summary>
        static float Top {
            get { return LetterboxHelper.instance.topBar.anchorMin.y; }
        }

        /// <summary>
        /// This is the upper edge of the bottom bar: 0 when the bar is out of view and 0.04 when it
        /// is fully in.
        /// </summary>
        static float Bottom {
            get { return LetterboxHelper.instance.bottomBar.anchorMax.y; }
        }

        [Fact]
        public void TheLetterboxShowsWhileLoadingAndInTheGardensIntroAndGoesForItsFirstAct() {
            TestGame.Boot(4f);
            GameLoadingScreen.LoadIntoGarden(Garden(0));
            TestGame.Run(0.5f);
            Assert.Equal(GameStateManager.State.Loading, GameStateManager.state);
            Assert.Equal((0.96f, 0.04f), (Top, Bottom));

            TestGame.Run(2.5f);
            Assert.Equal(Act.LevelIntro, ActManager.instance.currentAct);
            Assert.Equal((0.96f, 0.04f), (Top, Bottom));

            ScrubTo(1f);   // past the intro's end: Act1
            Assert.Equal((1f, 0f), (Top, Bottom));
        }

        [Fact]
        public void BlockingInputBringsTheBarsInUnlessOnlyForAltTimeOrAMenuAndTakesTheTouchControlsAway() {
            Load(0);
            ScrubTo(1f);
            var touch = Object.FindObjectOfType<TouchInputCanvasControl>().canvasGroup;
            Assert.True(touch.interactable);

            InputManager.instance.BlockInput(InputManager.BlockReason.ALT_TIME | InputManager.BlockReason.MENU);
            TestGame.Run(0.5f);
            Assert.Equal(1f, Top);
            Assert.False(touch.interactable);

            InputManager.instance.BlockInput(InputManager.BlockReason.CINEMATIC);
            TestGame.Run(0.1f);
            float halfway = Top;
            // After 0.1 s the top bar is partway in, between its 0.96 in-position and 1.
            Assert.InRange(halfway, 0.961f, 0.999f);
            InputManager.instance.UnblockInput(InputManager.BlockReason.CINEMATIC);   // turned back mid-way
            TestGame.Run(TestGame.Frame);
            Assert.InRange(Top, halfway, 0.999f);   // from where the bars were, not from fully in
            TestGame.Run(0.5f);
            Assert.Equal(1f, Top);

            InputManager.instance.UnblockInput(InputManager.BlockReason.ALT_TIME | InputManager.BlockReason.MENU);
            Assert.True(touch.interactable);
        }

        [Fact]
        public void TheHudIconTakesThePalettesColourAndAHintShowsOnlyInItsLanguage() {
            Load(0);
            var icon = GameObject.Find("InteractIcon").GetComponent<Image>();
            Assert.Equal(new Color(1f, 0.8f, 0.2f, 1f), icon.color);   // the start lighting's "Path"

            var hint = GameObject.Find("ChineseHint").GetComponent<Text>();
            Assert.False(hint.enabled);
            try {
                // English is set again in finally, so the language change does not carry into
                // other tests.
                Localisation.instance.SetLang(GameLanguage.ChineseSimplified);
                Assert.True(hint.enabled);
            } finally {
                Localisation.instance.SetLang(GameLanguage.English);
            }
            Assert.False(hint.enabled);

            icon.GetComponent<UINamedColour>().colour = new SceneNamedColour("NoSuchColour");
            // ApplySettings makes the named colour be read again, so the unknown name takes effect
            // before the check.
            SceneLightingController.instance.ApplySettings();
            Assert.Equal(Color.white, icon.color);   // a name the palette lacks reads white
        }
    }
}
