/*
 * Builds the menu content in code. CreateMenuAssets must run first: it sets FinaleGarden, which
 * the map and the Credits row read, and it builds the four row prefabs that every row helper
 * copies. Each row helper adds an option component, gives it its prefab and localised title, runs
 * an optional setup, and only then calls the component's AddToMenu. Panel makes hidden panels,
 * SubPanelRow pairs a panel with a Back row and the row that opens it, and Link wires the
 * selectables of each panel into a loop. TitleMenu and Options assemble the panels from these
 * pieces, and BuildOutro lays out the outro's timed events and credits.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using static Player.Host;

namespace Player {
    /// <summary>
    /// The menus as the scene files hold them: the intro's title menu, the options panels (behind the
    /// title menu and the pause menu), and the outro scene with its credits. The option rows are built
    /// by the game's own AddToMenu, as the editor builds them into the scene, and each panel's rows are
    /// joined by explicit up/down navigation that wraps round.
    /// </summary>
    public static partial class GameScenes {
        /// <summary>The Rewired action ids of the UI module's move axes (Rewired input manager data).</summary>
        public const int UIHorizontal = 0;
        public const int UIVertical = 1;
        public const float IntroCinematicLength = 10f;
        /// <summary>
        /// Seconds into the outro timeline at which the credits object is activated.
        /// </summary>
        public const float CreditsStart = 3f;
        /// <summary>
        /// Together with the 3-second fade-out, this sets when the outro ends: 3 + 15 + 3 = 21
        /// seconds.
        /// </summary>
        public const float CreditsDuration = 15f;
        /// <summary>
        /// The same constant is used both as the event fired through MasterAudio and as the event
        /// the outro music waits for, so the two names always match.
        /// </summary>
        public const string OutroSoundsLoaded = "OutroSoundGroupsLoaded";
        public const string OutroMapSoundsLoaded = "OutroMapSoundGroupsLoaded";
        public const string ButtonPress = "ButtonPress";
        /// <summary>
        /// Sound names handed to each volume slider row, for raising and lowering the volume.
        /// </summary>
        public const string VolumeUp = "UI_VolumeUp";
        public const string VolumeDown = "UI_VolumeDown";

        /// <summary>The last garden of the game, whose completion opens the credits and the cheats.</summary>
        public static GardenData FinaleGarden;

        /// <summary>
        /// Row prefabs filled by CreateMenuAssets; the row helpers copy whatever they hold, so rows
        /// built before that call get null prefabs.
        /// </summary>
        static MenuButton buttonPrefab;
        static MenuToggle togglePrefab;
        static MenuDropdown dropdownPrefab;
        static MenuSlider sliderPrefab;

        static void CreateMenuAssets() {
            // The finale is the first garden of the second memory.
            FinaleGarden = levels.memories[1].gardens[0];

            // Each prefab is built by a callback on a new root object, and the row component is
            // then fetched back from the returned object; button rows get click sound and submit
            // rumble, both tied to the row's Button.
            buttonPrefab = StandInPlayer.CreatePrefab("MenuButton", root => {
                var row = root.AddComponent<MenuButton>();
                row.button = root.AddComponent<Button>();
                row.label = Label("Label", root.transform);
                root.AddComponent<ButtonSFX>().button = row.button;
                root.AddComponent<ButtonSubmitRumble>().button = row.button;
            }).GetComponent<MenuButton>();

            togglePrefab = StandInPlayer.CreatePrefab("MenuToggle", root => {
                var row = root.AddComponent<MenuToggle>();
                row.button = root.AddComponent<Button>();
                row.label = Label("Label", root.transform);
                row.subtitle = Label("Subtitle", root.transform);
                // Two option labels, matching the two option keys that every toggle row in this
                // file passes.
                row.options = new[] { new MenuToggle.Option { label = Label("Option0", root.transform) }, new MenuToggle.Option { label = Label("Option1", root.transform) } };
                root.AddComponent<ButtonSFX>().button = row.button;
                root.AddComponent<ButtonSubmitRumble>().button = row.button;
            }).GetComponent<MenuToggle>();

            dropdownPrefab = StandInPlayer.CreatePrefab("MenuDropdown", root => {
                var row = root.AddComponent<MenuDropdown>();
                row.label = Label("Label", root.transform);
                var dropdown = Add<Dropdown>("Dropdown", root.transform);
                dropdown.captionText = Add<Text>("Caption", dropdown.transform);
                // The dropdown is stored through Set into the row's _dropdown field.
                row.Set("_dropdown", dropdown);
            }).GetComponent<MenuDropdown>();

            sliderPrefab = StandInPlayer.CreatePrefab("MenuSlider", root => {
                var row = root.AddComponent<MenuSlider>();
                row.label = Label("Label", root.transform);
                row.slider = Add<Slider>("Slider", root.transform);
                var bar = row.slider.gameObject.AddComponent<UITextSlider>();
                bar.slider = row.slider;
                // The slider's text bar is divided into 10 steps, using On and Off text children.
                bar.totalCount = 10;
                bar.onText = Add<Text>("On", row.slider.transform);
                bar.offText = Add<Text>("Off", row.slider.transform);
            }).GetComponent<MenuSlider>();
        }

        /// <summary>
        /// A localised label with a Text component on the same object for it to write into.
        /// </summary>
        static LocalisedUIText Label(string name, Transform parent) {
            var label = Add<LocalisedUIText>(name, parent);
            label.text = label.gameObject.AddComponent<Text>();
            return label;
        }

        /// <summary>A menu panel saved hidden: transparent and taking no input until shown.</summary>
        static CanvasGroupShowHideAnimator Panel(string name, Transform parent) {
            // The panel's CanvasGroup is taken from the object after the animator is added, and is
            // made invisible, non-interactive and transparent to clicks.
            var panel = Add<CanvasGroupShowHideAnimator>(name, parent);
            var group = panel.GetComponent<CanvasGroup>();
            group.alpha = 0f;
            group.interactable = false;
            group.blocksRaycasts = false;
            return panel;
        }

        /// <summary>Wraps round: the last row leads down to the first and the first up to the last.</summary>
        static void Link(params Selectable[] rows) {
            // The row's existing Navigation is copied, changed and assigned back, since it is a
            // struct and its other settings are kept. With four rows, row 0 goes up to (0 + 3) % 4
            // = 3 and down to 1, and row 3 goes down to 4 % 4 = 0. A single row leads to itself
            // both ways.
            for (int i = 0; i < rows.Length; i++) {
                var navigation = rows[i].navigation;
                navigation.selectOnUp = rows[(i + rows.Length - 1) % rows.Length];
                navigation.selectOnDown = rows[(i + 1) % rows.Length];
                rows[i].navigation = navigation;
            }
        }

        /// <summary>
        /// The setup callback runs before AddToMenu, so the fields it sets are in place when the
        /// row builds its contents under its own transform.
        /// </summary>
        static T ButtonRow<T>(string name, Transform panel, string title, System.Action<T> setup = null) where T : AddOptionsButton {
            var row = Add<T>(name, panel);
            row.buttonPrefab = buttonPrefab;
            row.title = new LocalisedString(title);
            setup?.Invoke(row);
            row.AddToMenu(row.transform);
            return row;
        }

        /// <summary>
        /// Same as the overload below, with no setup step.
        /// </summary>
        static T ToggleRow<T>(string name, Transform panel, string title, params string[] options) where T : AddOptionsToggle {
            return ToggleRow<T>(name, panel, title, null, options);
        }

        static T ToggleRow<T>(string name, Transform panel, string title, System.Action<T> setup, params string[] options) where T : AddOptionsToggle {
            var row = Add<T>(name, panel);
            row.togglePrefab = togglePrefab;
            row.title = new LocalisedString(title);
            // Option keys become localised strings in the given order, which is the order the
            // options appear in.
            row.options = System.Array.ConvertAll(options, key => new LocalisedString(key));
            setup?.Invoke(row);
            row.AddToMenu(row.transform);
            return row;
        }

        static T DropdownRow<T>(string name, Transform panel, string title, params string[] options) where T : AddOptionsDropdown {
            var row = Add<T>(name, panel);
            row.dropdownPrefab = dropdownPrefab;
            row.title = new LocalisedString(title);
            row.optionStrings = System.Array.ConvertAll(options, key => new LocalisedString(key));
            row.AddToMenu(row.transform);
            return row;
        }

        /// <summary>
        /// The slider row is told which panel it sits on and gets the shared slider prefab, the
        /// volume channel and the up/down sounds.
        /// </summary>
        static AddOptionsVolumeSlider VolumeRow(string name, CanvasGroupShowHideAnimator panel, string title, VolumeType type) {
            var row = Add<AddOptionsVolumeSlider>(name, panel.transform);
            row.parentPanel = panel;
            row.sliderPrefab = sliderPrefab;
            row.titleString = new LocalisedString(title);
            row.volType = type;
            row.sfx_increaseVolume = VolumeUp;
            row.sfx_decreaseVolume = VolumeDown;
            row.AddToMenu(row.transform);
            return row;
        }

        /// <summary>
        /// A row that opens a panel in place of the one it sits on; the new panel's Back row (its last
        /// row) brings the old one back.
        /// </summary>
        static AddOptionsShowHideButton SubPanelRow(string name, string title, CanvasGroupShowHideAnimator from, CanvasGroupShowHideAnimator to) {
            // The Back row is created on the target panel before the caller adds that panel's
            // other rows; Link calls then place it last in the navigation order.
            var back = ButtonRow<AddOptionsButton>("Back", to.transform, "BACK");
            // Back goes back: in this row the button's submit rumble is replaced by the cancel one.
            UnityEngine.Object.DestroyImmediate(back.button.GetComponent<ButtonSubmitRumble>());
            back.button.gameObject.AddComponent<ButtonCancelRumble>().button = back.button.button;
            // The new row on the old panel shows the target and hides the old panel, and is given
            // the Back button's Button.
            return ButtonRow<AddOptionsShowHideButton>(name, from.transform, title, row => {
                row.panelsToShow = new[] { to };
                row.panelsToHide = new[] { from };
                row.backButton = back.button.button;
            });
        }

        /// <summary>
        /// The title menu under the start button: Continue (shown with a save in progress), New Game,
        /// Options and Credits (open once the finale is complete). Down from the start button leads to
        /// New Game.
        /// </summary>
        static void TitleMenu(IntroStartMenu menu) {
            // The panel is stored on the start menu as its title panel and is then filled with
            // rows.
            var title = menu.titleMenuPanel = Panel("TitleMenu", menu.transform);
            var continueRow = ButtonRow<AddContinueGameButton>("Continue", title.transform, "CONTINUE", row => {
                row.canvasManager = menu.canvasManager;
                row.canvasParent = title;
            });
            var newGame = ButtonRow<AddStartMenuContinueButton>("NewGame", title.transform, "NEW_GAME", row => row.startMenu = menu);
            // Options is built between New Game and Credits, so its row is the third row on the
            // title panel; the panels behind it sit under the start menu itself.
            var options = Options(menu.transform, title);
            var credits = ButtonRow<AddStartMenuCreditsButton>("Credits", title.transform, "CREDITS", row => row.finaleGarden = FinaleGarden);
            // The four title rows form one loop, from Continue down to Credits and back round to
            // Continue.
            Link(continueRow.GetSelectable(), newGame.GetSelectable(), options.GetSelectable(), credits.GetSelectable());

            // Navigation is a struct, so it is copied, changed and written back; changing the
            // property's copy in place would not stick.
            var navigation = menu.startButton.navigation;
            navigation.selectOnDown = menu.newGameButton;
            menu.startButton.navigation = navigation;
        }

        /// <summary>
        /// The Options row on the given panel and the panels behind it: Audio, Graphics, Controls and
        /// Cheats, each with a Back row, which is where the selection lands when a panel opens.
        /// </summary>
        static AddOptionsShowHideButton Options(Transform parent, CanvasGroupShowHideAnimator from) {
            // The Options panel and each panel behind it are hidden siblings under the same
            // parent, shown only through their rows.
            var options = Panel("OptionsPanel", parent);
            var row = SubPanelRow("Options", "OPTIONS", from, options);

            var audio = Panel("AudioPanel", parent);
            var audioRow = SubPanelRow("Audio", "AUDIO", options, audio);
            Link(VolumeRow("SoundVolume", audio, "SFX_VOLUME", VolumeType.SFX).GetSelectable(),
                VolumeRow("MusicVolume", audio, "MUSIC_VOLUME", VolumeType.MUSIC).GetSelectable(),
                audioRow.backButton);

            var graphics = Panel("GraphicsPanel", parent);
            var graphicsRow = SubPanelRow("Graphics", "GRAPHICS", options, graphics);
            // Each graphics dropdown is told it sits on the graphics panel, and its option keys
            // are listed in display order.
            var quality = DropdownRow<AddOptionsQualityDropdown>("Quality", graphics.transform, "QUALITY", "LOW", "MEDIUM", "HIGH");
            quality.canvasParent = graphics;
            var shadows = DropdownRow<AddOptionsShadowQualityDropdown>("Shadows", graphics.transform, "SHADOWS", "OFF", "LOW", "MEDIUM", "HIGH", "VERY_HIGH");
            shadows.canvasParent = graphics;
            var antiAliasing = DropdownRow<AddOptionsAntiAliasingDropdown>("AntiAliasing", graphics.transform, "ANTI_ALIASING", "OFF", "X2", "X4", "X8");
            antiAliasing.canvasParent = graphics;
            var anisotropic = DropdownRow<AddOptionsAnisotropicFilteringDropdown>("Anisotropic", graphics.transform, "ANISOTROPIC_FILTERING", "OFF", "ON", "FORCED");
            anisotropic.canvasParent = graphics;
            var vsync = DropdownRow<AddOptionVsyncDropdown>("VSync", graphics.transform, "VSYNC", "OFF", "EVERY_VBLANK", "EVERY_SECOND_VBLANK");
            vsync.canvasParent = graphics;
            var frameLimit = DropdownRow<AddOptionsFrameLimitDropdown>("FrameLimit", graphics.transform, "FRAME_LIMIT", "OFF", "FPS30", "FPS60");
            frameLimit.canvasParent = graphics;
            var reflections = ToggleRow<AddOptionsReflectionsToggle>("Reflections", graphics.transform, "REFLECTIONS", "OFF", "ON");
            reflections.canvasParent = graphics;
            var resolution = DropdownRow<AddResolutionDropDown>("Resolution", graphics.transform, "RESOLUTION");
            // Fullscreen lists ON before OFF, while Reflections lists OFF before ON.
            var fullscreen = ToggleRow<AddOptionsFullscreenToggle>("Fullscreen", graphics.transform, "FULLSCREEN", "ON", "OFF");
            Link(quality.GetSelectable(), shadows.GetSelectable(), antiAliasing.GetSelectable(), anisotropic.GetSelectable(),
                vsync.GetSelectable(), frameLimit.GetSelectable(), reflections.GetSelectable(), resolution.GetSelectable(),
                fullscreen.GetSelectable(), graphicsRow.backButton);

            var controls = Panel("ControlsPanel", parent);
            var controlsRow = SubPanelRow("Controls", "CONTROLS", options, controls);
            var vibration = ToggleRow<AddOptionsVibrationToggle>("Vibration", controls.transform, "VIBRATION", "ON", "OFF");
            vibration.canvasParent = controls;
            var controllerSounds = ToggleRow<AddOptionsControllerSoundsToggle>("ControllerSounds", controls.transform, "CONTROLLER_SOUNDS", "ON", "OFF");
            controllerSounds.canvasParent = controls;
            Link(vibration.GetSelectable(), controllerSounds.GetSelectable(), controlsRow.backButton);

            // The cheat rows sit in a group of their own that the CheatPanel shows once the game is finished.
            var cheats = Panel("CheatsPanel", parent);
            var cheatsRow = SubPanelRow("Cheats", "CHEATS", options, cheats);
            // The cheat panel gets the outer panel as its parent canvas and an inner group as the
            // canvas it controls; the cheat toggles are built inside that inner group, while their
            // canvasParent is the outer panel.
            var cheatPanel = cheats.gameObject.AddComponent<CheatPanel>();
            cheatPanel.parentCanvas = cheats;
            cheatPanel.canvas = Add<CanvasGroup>("Cheats", cheats.transform);
            var bigHead = ToggleRow<AddOptionsCheatsToggle>("BigHeadMode", cheatPanel.canvas.transform, "BIG_HEAD_MODE", "ON", "OFF");
            bigHead.cheat = AddOptionsCheatsToggle.Cheat.BigHeadMode;
            bigHead.canvasParent = cheats;
            // The subtitle and the two text fields are set in the setup step, so the toggle is
            // built with them.
            var speedRunner = ToggleRow<AddOptionsCheatsToggle>("SpeedRunner", cheatPanel.canvas.transform, "SPEED_RUNNER", row => {
                row.subTitle = new LocalisedString("SPEED_RUNNER_HINT");
                row.buttonParam = "Shift";
                row.consoleSpace = "   ";
            }, "ON", "OFF");
            speedRunner.cheat = AddOptionsCheatsToggle.Cheat.SpeedRunner;
            speedRunner.canvasParent = cheats;
            Link(bigHead.GetSelectable(), speedRunner.GetSelectable(), cheatsRow.backButton);

            // The Options panel's loop runs Audio, Graphics, Controls, Cheats, then its own Back
            // row.
            Link(audioRow.GetSelectable(), graphicsRow.GetSelectable(), controlsRow.GetSelectable(), cheatsRow.GetSelectable(), row.backButton);
            return row;
        }

        /// <summary>
        /// The outro: its music and ambience start once its sound groups report loaded, the credits
        /// roll, the finish-game achievement is handed out and the game goes back to the start menu.
        /// </summary>
        static void BuildOutro() {
            // The global qualifier selects the Outro type from the global namespace rather than a
            // name inside Player.
            var outro = Add<global::Outro>("Outro");
            outro.outroType = global::Outro.OutroType.OutroScene;
            Add<OutroMusicAndAmbience>("OutroMusicAndAmbience").soundGroupLoadedEventName = OutroSoundsLoaded;

            var credits = Object("Credits");
            // Credits and the scene loader start inactive; the outro timeline switches them on.
            credits.SetActive(false);
            var roll = credits.AddComponent<Credits>();
            roll.duration = CreditsDuration;
            roll.fadeOutDuration = 3f;
            var layout = Add<CreditsLayout>("Content", credits.transform);
            var section = Add<CreditsSection>("Section", layout.transform);
            // There is one credits section; its two lines use the formats {0} (one key) and {1}
            // (two keys).
            layout.sections = new[] { new CreditsLayout.SectionData { section = section, tableHeading = "Credits" } };
            CreditsLine(section.transform, "{0}", "CREDITS");
            CreditsLine(section.transform, "{1}", "Role", "Name");

            var finish = outro.gameObject.AddComponent<UnlockFinishGameAchievement>();
            var loader = Object("LoadToStartScreen");
            loader.SetActive(false);
            loader.AddComponent<LoadToGarden>().load = LoadToGarden.Scene.StartScreen;

            // The outro's timeline: MasterAudio reports the scene's sound groups loaded, then the roll.
            float end = CreditsStart + CreditsDuration + roll.fadeOutDuration;
            // After 0.1 seconds the sound-groups-loaded event is fired at the outro's position.
            // The credits start at 3 seconds, and at 21 seconds the finish achievement is unlocked
            // and then the start-screen loader is activated, in that listed order.
            outro.gameObject.AddComponent<AnimationEvents>()
                .At(0.1f, () => MasterAudio.FireCustomEvent(OutroSoundsLoaded, outro.transform.position))
                .At(CreditsStart, () => credits.SetActive(true))
                .At(end, finish.UnlockAchievement)
                .At(end, () => loader.SetActive(true));
        }

        /// <summary>
        /// Each credits line turns its keys into localised strings and gives them one Text with the
        /// given format string.
        /// </summary>
        static void CreditsLine(Transform parent, string format, params string[] keys) {
            var line = Add<CreditsLineItem>("Line", parent);
            line.stringList = System.Array.ConvertAll(keys, key => new LocalisedString(key));
            line.labels = line.gameObject.AddComponent<UIFormatMultiLabel>();
            line.labels.formatlabels = new[] { new UIFormatMultiLabel.FormatLabel { label = Add<Text>("Text", line.transform), formatString = format } };
        }
    }
}
