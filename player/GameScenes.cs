using DarkTonic.MasterAudio;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Host;

namespace Player {
    /// <summary>
    /// The scenes of the game as the scene files would hold them, and the data assets they point at.
    /// Each builder only creates objects and writes their serialized fields; the game's own code does
    /// the rest once the scene is loaded.
    /// </summary>
    public static partial class GameScenes {
        public const string FirstScene = "Preloader";
        public const string Globals = "Globals";
        public const string Loading = "LoadingScreen";
        public const string DemoLoading = "DemoLoadingScreen";
        // The names the game's level select (SROptions) asks for.
        public const string Intro = "3_Intro";
        public const string Map = "2_OverworldLevelSelect";
        public const string Outro = "4_Outro";
        public const float ThankYouLength = 5f;
        public const float FinaleCutsceneLength = 6f;

        public static LevelSequenceList levels;

        /// <summary>Registers every scene's builder and the data assets with the stand-in player.</summary>
        public static void Register() {
            // The assets are made once per process, as Unity loads an asset once.
            if (levels == null) {
                levels = GameData.Create();
                CreateMenuAssets();
            }
            StandInPlayer.RegisterScene(FirstScene, BuildPreloader);
            StandInPlayer.RegisterScene(Globals, BuildGlobals);
            StandInPlayer.RegisterScene(Loading, BuildLoading);
            StandInPlayer.RegisterScene(Intro, BuildIntro);
            StandInPlayer.RegisterScene(Outro, BuildOutro);
            StandInPlayer.RegisterScene(Map, BuildMap);
            StandInPlayer.RegisterScene(Trailer, BuildTrailer);
            StandInPlayer.RegisterScene(levels.demoBuildData.thankyouScene.sceneName, BuildThankYou);
            RegisterGardens();
            StandInPlayer.RegisterResource(nameof(Localisation), GameData.Strings);
        }

        static void BuildPreloader() {
            var loader = Add<LoadFirstScene>("LoadFirstScene");
            loader.levelSequenceList = levels;
            loader.delay = 1f;
        }

        static void BuildGlobals() {
            // Each manager is a root object: they keep themselves across scenes.
            Add<GameStateManager>("GameStateManager").levelSequenceList = levels;
            Add<RewiredInput>("RewiredInput");
            var audioManager = Add<AudioManager>("AudioManager");
            audioManager.mainMixer = new AudioMixer { name = "MainMixer" };
            // The footstep for any ground (the entry without a physic material).
            audioManager.footstepPhysicsSoundMappings = new[] { new FootstepPhysicsSoundMapping { forwardsFootstep = Footstep } };
            Add<GraphicsQualityManager>("GraphicsQualityManager").defaultQuality = QualityPresets();
            Add<AchievementsManager>("AchievementsManager").SteamAchievementIDs = System.Enum.GetNames(typeof(Achievement));
            RumbleFiles(Add<RumbleManager>("RumbleManager"));
            Add<CentralUpdateManager>("CentralUpdateManager");
            SRDebugger.Settings.Instance.IsEnabled = true;   // a development build: the debug panel and its key combos are on
            Add<AlienFXManagedWrapper.AlienFXManager>("AlienFXManager").gameObject.AddComponent<AlienFXExamples>();   // the SDK sample: keys r/g/b/1-4/space/z/o/x

            var audio = Add<MasterAudio>("MasterAudio");
            audio.musicPlaylists.Add(Playlist("IntroAmbience", "Intro_Loop"));
            audio.musicPlaylists.Add(Playlist("GardenMusic", IntroSong, Act2Song, GlitchSong));
            audio.musicPlaylists.Add(Playlist("GardenAmbience", "Ambience_Loop"));
            audio.musicPlaylists.Add(Playlist(OutroMusicAndAmbience.MUSIC_PLAYLIST_NAME, OutroMusicAndAmbience.OUTRO_MUSIC, OutroMusicAndAmbience.CREDITS_MUSIC));
            audio.musicPlaylists.Add(Playlist(OutroMusicAndAmbience.AMBIENCE_PLAYLIST_NAME, "Outro_Ambience"));
            foreach (var controller in new[] { "PlaylistControllerAmbience", "PlaylistControllerGardenMusic", "PlaylistControllerGardenAmbience", OutroMusicAndAmbience.MUSIC_PLAYLIST_CONTROLLER_NAME }) {
                Add<PlaylistController>(controller);
            }
            audio.customEventNames.Add(OutroSoundsLoaded);
            // The finale cutscene's, on the same controllers.
            audio.musicPlaylists.Add(Playlist(OutroMapMusicAndAmbience.MUSIC_PLAYLIST_NAME, OutroMapMusicAndAmbience.OUTRO_MUSIC));
            audio.musicPlaylists.Add(Playlist(OutroMapMusicAndAmbience.AMBIENCE_PLAYLIST_NAME, OutroMapMusicAndAmbience.OUTRO_AMBIENCE));
            audio.customEventNames.Add(OutroMapSoundsLoaded);
            // The intro's music (the ambience plays IntroAmbience) and the constellation's.
            audio.musicPlaylists.Add(Playlist(IntroMusicAndAmbience.MUSIC_PLAYLIST_NAME, IntroMusicAndAmbience.INTRO_MUSIC_LOOP, IntroMusicAndAmbience.INTRO_MUSIC_CUTSCENE, IntroCutscenePart2));
            audio.musicPlaylists.Add(Playlist("Constellation", "Transition", "Snapshot"));
            Add<PlaylistController>("PlaylistControllerConstellationMusic");
            audio.customEventNames.Add(IntroSoundsLoaded);
            audio.customEventNames.Add(ConstellationSoundsLoaded);
            // The sound groups (in Unity the menus' and the gardens' sound banks add them), with their clips' lengths.
            foreach (var group in new[] { ButtonPress, VolumeUp, VolumeDown, Footstep, HoldMomentBuildUp, HoldMomentFound }) {
                SoundGroup(audio, group, 0.1f);
            }
            SoundGroup(audio, WindForwards, 2f);
            SoundGroup(audio, WindBackwards, 2f);
            SoundGroup(audio, Bell, 1f);
            SoundGroup(audio, ChimeSting, 1f);
            SoundGroup(audio, SnapshotResolve, 2f);
            SoundGroup(audio, SnapshotResolveEnd, 1f);

            var events = Add<EventSystem>("EventSystem");
            var module = events.gameObject.AddComponent<RewiredStandaloneInputModule>();
            module.horizontalActionId = UIHorizontal;
            module.verticalActionId = UIVertical;
            module.submitActionId = 4;
            module.cancelActionId = 5;
            Add<HideInactiveMouseCursor>("HideInactiveMouseCursor").inputModule = module;

            var ui = Object("UI").transform;
            Add<UICamera>("UICamera", ui).gameObject.AddComponent<Camera>();
            var letterbox = Add<LetterboxHelper>("Letterbox", ui);
            letterbox.letterboxCanvas = letterbox.gameObject.AddComponent<Canvas>();
            letterbox.topBar = Add<RectTransform>("TopBar", letterbox.transform);
            letterbox.bottomBar = Add<RectTransform>("BottomBar", letterbox.transform);
            Add<TouchInputCanvasControl>("TouchInput", ui).canvasGroup = Object("TouchCanvas", ui).AddComponent<CanvasGroup>();
            Add<ActiveControllerUI>("ActiveControllerUI", ui);
            var pause = Add<PauseMenu>("PauseMenu", ui);
            pause.gameObject.AddComponent<ShowHideCanvasManager>();
            pause.pausePanel = Panel("PausePanel", pause.transform);
            Link(Options(pause.transform, pause.pausePanel).GetSelectable());   // the pause panel's one row
        }

        /// <summary>The settings each quality preset starts with, one per GraphicsQuality value.</summary>
        static GraphicsQualitySettings[] QualityPresets() {
            var presets = new GraphicsQualitySettings[System.Enum.GetValues(typeof(GraphicsQuality)).Length];
            for (int i = 0; i < presets.Length; i++) {
                int level = Mathf.Min(i, 2);   // Low, Medium, High; the console presets as High
                presets[i] = new GraphicsQualitySettings {
                    graphicsQuality = (GraphicsQuality)i,
                    shadowLevel = (ShadowLevel)(level + 1),
                    antiAliasing = (AntiAliasing)level,
                    anisotropicFiltering = level == 0 ? AnisotropicFilteringQuality.Disable : AnisotropicFilteringQuality.Enable,
                    frameLimitingOption = FrameLimitingOption.Off,
                    reflections = level == 0 ? ReflectionQuality.Off : ReflectionQuality.On,
                    vsync = VSync.EveryVBlank,
                };
            }
            return presets;
        }

        static MasterAudio.Playlist Playlist(string name, params string[] songs) {
            var playlist = new MasterAudio.Playlist();
            playlist.playlistName = name;
            playlist.songNames.AddRange(songs);
            return playlist;
        }

        static void SoundGroup(MasterAudio audio, string name, float seconds) {
            var variation = Add<AudioSource>(name + "_1", Object(name, audio.transform).transform);
            variation.clip = AudioClip.Create(name, Mathf.RoundToInt(seconds * 44100), 1, 44100, false);
            variation.gameObject.AddComponent<SoundGroupVariation>();
        }

        static void BuildLoading() {
            var screen = Object("GameLoadingScreen");
            screen.SetActive(false);
            var loading = screen.AddComponent<GameLoadingScreen>();
            loading.fadeGroup = screen.AddComponent<CanvasGroup>();
            loading.spinnerAnimator = Add<Animator>("Spinner", screen.transform);
            loading.fadeInTime = 0.5f;
            loading.fadeOutTime = 0.5f;
            loading.fadeInCurve = Linear();
            loading.fadeOutCurve = Linear();
            loading.minimumLoadTime = 1f;
            screen.SetActive(true);
        }

        /// <summary>The thank-you card (the title menu's hidden V+O+X hold): it goes back to the start menu.</summary>
        static void BuildThankYou() {
            var back = Add<LoadToScene>("LoadToStartScreen");
            back.scene = levels.IntroScene.sceneRef;
            back.delay = ThankYouLength;
        }

        static void BuildIntro() {
            var menuObject = Object("IntroStartMenu");
            menuObject.SetActive(false);
            var menu = menuObject.AddComponent<IntroStartMenu>();
            menu.canvasManager = menuObject.AddComponent<ShowHideCanvasManager>();
            menu.canvas = Panel("StartPanel", menuObject.transform);
            menu.mainAnimator = Add<Animator>("IntroAnimation");
            menu.triggerContinueAnimation = Animator.StringToHash("start");
            menu.startButton = Add<Button>("StartButton", menu.canvas.transform);
            menu.startButton.gameObject.AddComponent<ButtonSFX>().button = menu.startButton;
            menu.startButtonText = Add<LocalisedUIText>("StartButtonText", menu.startButton.transform);
            menu.startButtonText.text = menu.startButtonText.gameObject.AddComponent<Text>();
            menu.startStringNewGame = new LocalisedString("NEW_GAME");
            menu.startStringContinue = new LocalisedString("CONTINUE");
            TitleMenu(menu);
            menu.skipButton = Add<PressAndHoldButton>("SkipButton", menuObject.transform);
            menu.skipButton.holdDuration = 1f;

            // The cinematic's end switches on the object that loads the first garden.
            var loader = Object("LoadToGarden");
            loader.SetActive(false);
            menu.gardenLoader = loader.AddComponent<LoadToGarden>();
            menu.gardenLoader.load = LoadToGarden.Scene.Garden;
            menu.gardenLoader.gardenData = levels.memories[0].gardens[0];

            // The title animation's event brings the menu up; the "start" trigger plays the cinematic.
            var trigger = menu.mainAnimator.gameObject.AddComponent<IntroTriggerStartMenu>();
            trigger.startMenu = menu;
            menu.mainAnimator.gameObject.AddComponent<AnimationEvents>().At(2f, trigger.TriggerStartMenu);
            var cinematic = menu.mainAnimator.gameObject.AddComponent<AnimationEvents>().OnTrigger("start").At(IntroCinematicLength, () => loader.SetActive(true));

            // The intro's music and ambience, started once its sound groups report loaded; the
            // cinematic's clip events move its music on to the second part, then fade both out.
            var music = Add<IntroMusicAndAmbience>("IntroMusicAndAmbience");
            music.soundGroupLoadedEventName = IntroSoundsLoaded;
            music.gameObject.AddComponent<AnimationEvents>().At(0.1f, () => MasterAudio.FireCustomEvent(IntroSoundsLoaded, music.transform.position));
            var sfx = menu.mainAnimator.gameObject.AddComponent<IntroSFXEventPlayer>();
            cinematic.At(IntroCinematicLength / 2f, () => sfx.ChangeMusic(IntroCutscenePart2))
                .At(IntroCinematicLength - 2f, () => sfx.FadeMusic(2f))
                .At(IntroCinematicLength - 2f, () => sfx.FadeAmbience(2f));
            menuObject.SetActive(true);
        }
    }
}
