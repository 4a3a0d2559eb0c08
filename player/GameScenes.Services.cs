using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Player.Host;

namespace Player {
    /// <summary>
    /// The parts of the scenes for the game's services: in Globals the rumble files the RumbleManager
    /// plays; in a garden its camera shots, look, music, time-synchronised sounds, rumble and the
    /// audio FSM; and the trailer capture scene.
    /// </summary>
    public static partial class GameScenes {
        // The garden's sound groups (in the Globals MasterAudio): the wind follows the scrub
        // direction over the first seconds of stage time, the bell rings as time crosses a mark.
        public const string WindForwards = "Garden_WindForwards";
        public const string WindBackwards = "Garden_WindBackwards";
        public const string Bell = "Garden_Bell";
        public const string ChimeSting = "Garden_ChimeSting";
        public const float WindStartTime = 1f;
        public const float BellTime = 2f;
        // The stage time at which the camera has moved over to the blocker's shot (before Frendt reaches it).
        public const float BlockerShotTime = 3f;
        // The songs of the garden playlists: by act, and the one glitch time plays.
        public const string IntroSong = "Garden_Loop";
        public const string Act2Song = "Garden_Act2";
        public const string GlitchSong = "Glitch";
        // The mixer snapshots the garden's audio FSM blends to.
        public static readonly AudioMixerSnapshot GardenSnapshot = new AudioMixerSnapshot { name = "Garden" };
        public static readonly AudioMixerSnapshot StruckSnapshot = new AudioMixerSnapshot { name = "ChimeStruck" };

        // The intro's and the constellation's sound banks report loaded with these events; the cinematic's second song.
        public const string IntroSoundsLoaded = "IntroSoundGroupsLoaded";
        public const string ConstellationSoundsLoaded = "ConstellationSoundGroupsLoaded";
        public const string IntroCutscenePart2 = "Intro_Cutscene_P2";
        // The rising sound while the snapshot's resolve button is held, and the one its completion plays.
        public const string SnapshotResolve = "Snapshot_Resolve";
        public const string SnapshotResolveEnd = "Snapshot_Resolve_End";

        public const string Trailer = "Trailer_LanternIsland";

        /// <summary>
        /// The trailer capture scene (opened beside Globals for recording): the garden's path and
        /// characters under the trailer's scrub control, with the switch of its stage-time display.
        /// </summary>
        static void BuildTrailer() {
            BuildStage<TrailerInputManager>();
            Add<TrailerTimeManager>("TrailerTime");
        }

        /// <summary>The rumble files of the Globals RumbleManager (designer data: short pulses and loops).</summary>
        static void RumbleFiles(RumbleManager rumble) {
            rumble.menuSubmit = Rumble("MenuSubmit", 0.15f, 0.6f);
            rumble.menuCancel = Rumble("MenuCancel", 0.15f, 0.4f);
            rumble.menuSliderUp = Rumble("MenuSliderUp", 0.1f, 0.3f);
            rumble.menuSliderDown = Rumble("MenuSliderDown", 0.1f, 0.2f);
            rumble.enableRumble = Rumble("EnableRumble", 0.5f, 1f);
            rumble.enterInteractionZone = Rumble("EnterInteractionZone", 0.2f, 0.5f);
            rumble.exitInteractionZone = Rumble("ExitInteractionZone", 0.2f, 0.3f);
            rumble.pushbackForwards = Rumble("PushbackForwards", 0.5f, 1f);
            rumble.pushbackBackwards = Rumble("PushbackBackwards", 0.5f, 1f);
        }

        /// <summary>A file whose amplitude holds at <paramref name="amp"/> for its duration.</summary>
        static RumbleFile Rumble(string id, float duration, float amp) {
            var file = Asset<RumbleFile>(id);
            file.id = id;
            file.duration = duration;
            file.ampCurve = new RumbleCurve { curve = AnimationCurve.Linear(0f, amp, duration, amp) };
            file.loAmpCurve = new RumbleCurve { curve = AnimationCurve.Linear(0f, amp, duration, amp) };
            file.hiAmpCurve = new RumbleCurve { curve = AnimationCurve.Linear(0f, amp, duration, amp) };
            file.loFreqCurve = new RumbleCurve { curve = AnimationCurve.Linear(0f, 160f, duration, 160f) };
            file.hiFreqCurve = new RumbleCurve { curve = AnimationCurve.Linear(0f, 320f, duration, 320f) };
            return file;
        }

        /// <summary>What a garden holds for its camera, look, sound, achievements and rumble (called at the end of the garden's builder).</summary>
        static void GardenServices(Stage stage, StageTimeBlocker blocker) {
            GardenCamera(stage);
            GardenLook(stage);

            // The garden's music by act (glitch time plays the glitch song) and its ambience.
            var music = Add<GardenMusicAndAmbience>("MusicAndAmbience");
            music.musicSets = new[] {
                new GardenMusicAndAmbience.GardenMusicSet { actsEnabledIn = new[] { Act.LevelIntro, Act.Act1 }, musicTrackName = IntroSong },
                new GardenMusicAndAmbience.GardenMusicSet { actsEnabledIn = new[] { Act.Act2, Act.LevelOuttro }, musicTrackName = Act2Song },
            };
            music.ambienceSets = new[] {
                new GardenMusicAndAmbience.GardenAmbienceSet { actsEnabledIn = (Act[])System.Enum.GetValues(typeof(Act)), ambienceTrackName = "Ambience_Loop" },
            };
            music.musicFadeInTime = 2f;

            // The wind plays forwards or backwards with the scrub over its window; the bell
            // rings each time stage time crosses its mark.
            var wind = Add<StageTimeAudioEvent>("Wind");
            wind.forwardsSoundGroup = WindForwards;
            wind.backwardsSoundGroup = WindBackwards;
            var windPlayer = wind.gameObject.AddComponent<StageTimeAudioEventPlayer>();
            windPlayer.audioEvent = wind;
            windPlayer._startTime = WindStartTime;
            stage.behaviours.Add(windPlayer);
            var bell = Add<StageTimeSFX>("Bell");
            bell.audio = bell.gameObject.AddComponent<AudioSource>();
            bell.sfx = new SFXGroupTrigger { groupname = Bell };
            bell.creationTime = BellTime;
            stage.behaviours.Add(bell);

            // Removing the blocker (the chime does it) earns an achievement.
            var unlock = blocker.gameObject.AddComponent<UnlockBlockRemovedAchievement>();
            unlock.stageTimeBlocker = blocker;
            unlock.achievementToUnlock = Achievement.LearnSaw;

            // Rumble as time pushes back at a blocker, and at the chime's zone.
            stage.managers.AddComponent<PushbackRumble>();
            stage.managers.AddComponent<InteractionZoneRumble>();

            // The audio FSM: the garden mix from the start; once the chime is struck (Act2) a
            // sting plays, the camera shakes and the mix blends to the struck snapshot.
            var fsm = Add<PlayMakerFSM>("AudioSequence").Fsm;
            fsm.AddState("Garden", new TransitionToSnapshot { audioSnapshot = GardenSnapshot, transitionTime = new FsmFloat(0f) });
            fsm.AddState("Struck",
                Action<MasterAudioPlaySoundAdvanced>(a => {
                    a.gameObject = new FsmOwnerDefault();
                    a.soundGroupName = new FsmString(ChimeSting);
                    a.useThisLocation = new FsmBool(false);
                }),
                new ShakeCameraAction { camera = Owner(stage.camera.camera.gameObject), settings = ShakeCameraSettings.Default },
                new TransitionToSnapshot { audioSnapshot = StruckSnapshot, transitionTime = new FsmFloat(1f) });
            fsm.AddGlobalTransition(Act.Act2.ToString(), "Struck");
        }

        /// <summary>
        /// The garden's look: lighting that blends from the start's to the blocker's as
        /// Arina walks, an ocean with a boat floating on its waves, a turning weathervane, and the HUD
        /// icon coloured from the lighting's palette, with a hint shown in Chinese only.
        /// </summary>
        static void GardenLook(Stage stage) {
            var ocean = Object("Ocean");
            var sea = new Material((Shader)null) { name = "Ocean" };
            sea.SetFloat("_WaveScale", 8f);
            sea.SetFloat("_WaveSpeed", 2f);
            sea.SetFloat("_WaveAlt", 0.5f);
            sea.SetTexture(Shader.PropertyToID("_BumpMap"), WaveTexture());
            var seaRenderer = ocean.AddComponent<MeshRenderer>();
            seaRenderer.sharedMaterial = sea;
            ocean.AddComponent<WorldBouyancyController>().oceanRenderer = seaRenderer;
            var boat = Object("Boat");
            boat.transform.position = new Vector3(4f, 0f, 8f);
            Add<FakeBouyancy>("Float", boat.transform);

            var vane = Add<Spin>("Weathervane");
            vane.speed = 90f;
            vane.timeType = TimeType.Realtime;

            var start = Lighting("StartLighting", new Color(0.2f, 0.3f, 0.6f, 1f), new Color(1f, 0.8f, 0.2f, 1f));
            var blocker = Lighting("BlockerLighting", new Color(0.6f, 0.3f, 0.2f, 1f), new Color(0.2f, 0.4f, 1f, 1f));
            var lighting = Add<SceneLightingController>("SceneLighting");
            lighting.settingsA = start;
            var blend = lighting.gameObject.AddComponent<SplineLightingControls>();
            blend.controller = stage.arina;
            blend.lightingPoints = new[] {
                LightingPoint("StartLight", stage.path, 0f, start, stage),
                LightingPoint("BlockerLight", stage.path, BlockerOffset, blocker, stage),
            };
            blend.writeToTextures = new[] { new Texture2D(4, 1), new Texture2D(4, 1) };

            var hud = Add<Canvas>("GardenHUD");
            var icon = Add<Image>("InteractIcon", hud.transform);
            var named = icon.gameObject.AddComponent<UINamedColour>();
            named.graphic = icon;
            named.colour = new SceneNamedColour(PathColour);
            var hint = Add<Text>("ChineseHint", hud.transform);
            var toggle = hint.gameObject.AddComponent<ToggleForLanguage>();
            toggle.target = hint;
            toggle.toggleForLang = GameLanguage.ChineseSimplified;
            toggle.isOn = true;
        }

        public const string PathColour = "Path";

        static SceneLightingSettings Lighting(string name, Color ambient, Color path) {
            var settings = Asset<SceneLightingSettings>(name);
            settings.ambientColour = ambient;
            settings.lightColour = Color.Lerp(ambient, Color.white, 0.5f);
            settings.skybox = new Material((Shader)null) { name = name + "Sky" };
            settings.oceanMaterial = new Material((Shader)null) { name = name + "Ocean" };
            settings.colourGroup = Asset<VPaintColourGroup>(name + "Palette");
            settings.colourGroup.colours = new[] { new VPaintColourGroup.NamedColour { name = PathColour, colour = path } };
            settings.globalMaterialProperties = Asset<RendererMaterialPropertyData>(name + "Globals");
            return settings;
        }

        static SplineLightingControlPoint LightingPoint(string name, Spline spline, float offset, SceneLightingSettings lighting, Stage stage) {
            var point = OnSpline<SplineLightingControlPoint>(name, spline, offset, stage.behaviours);
            point.lighting = lighting;
            point.texturesToLerp = new[] { Gradient(lighting.ambientColour), Gradient(lighting.lightColour) };
            return point;
        }

        static Texture2D Gradient(Color colour) {
            var texture = new Texture2D(4, 1);
            var pixels = new Color32[4];
            for (int i = 0; i < pixels.Length; i++) {
                pixels[i] = Color.Lerp(Color.black, colour, i / 3f);
            }
            texture.SetPixels32(pixels);
            return texture;
        }

        /// <summary>The ocean's normal map: the wave rises along x, so the water is higher further along.</summary>
        static Texture2D WaveTexture() {
            var texture = new Texture2D(16, 16);
            var pixels = new Color32[16 * 16];
            for (int y = 0; y < 16; y++) {
                for (int x = 0; x < 16; x++) {
                    pixels[x + 16 * y] = new Color32(128, (byte)(x * 16), 128, 128);
                }
            }
            texture.SetPixels32(pixels);
            return texture;
        }

        /// <summary>An action as the designer adds it (with its defaults) and then sets it.</summary>
        public static T Action<T>(System.Action<T> set) where T : FsmStateAction, new() {
            var action = new T();
            action.Reset();
            set(action);
            return action;
        }

        /// <summary>
        /// The stick's pitch and pan, and the garden's timeline shots: one over the start of the
        /// path, one over the blocker, blended as stage time moves between their keyframes.
        /// </summary>
        static void GardenCamera(Stage stage) {
            var controller = stage.camera;
            controller.pitchControl = controller.gameObject.AddComponent<CameraPitchInputController>();
            var timeline = Add<TimelineCameraSnapshots>("TimelineCameras");
            timeline.shots = new CameraShotGroup {
                shots = new[] {
                    Shot("Start", 0, new Vector3(0f, 0f, 0f), 30f),
                    Shot("Blocker", 1, new Vector3(BlockerOffset, 0f, 0f), 20f),
                },
            };
            timeline.keyFrames = new[] {
                new TimelineCameraSnapshots.SnapshotKeyFrame { time = 0f, snapShotKey = 0 },
                new TimelineCameraSnapshots.SnapshotKeyFrame { time = BlockerShotTime, snapShotKey = 1 },
            };
        }

        static CameraShot Shot(string name, int id, Vector3 focus, float distance) {
            var target = Add<CameraTargetWeight>(name + "Focus");
            target.transform.position = focus;
            // The point the camera looks from lies beyond the focus: the camera sits on the near side, looking along +z.
            var yaw = Object(name + "Yaw", target.transform).transform;
            yaw.localPosition = new Vector3(0f, 0f, 10f);
            var settings = Asset<CameraControllerSettings>(name + "Camera");
            var values = CameraSettings.Default;
            values.baseCameraDistance = distance;
            values.pitchModRange = new FloatRange(-15f, 15f);
            values.yawModRange = new FloatRange(-30f, 30f);
            settings.CameraSettings = values;
            return new CameraShot {
                name = name,
                uniqueID = id,
                cameraSettings = settings,
                yawTarget = yaw,
                trackingPositions = new[] { new CameraShot.CameraTarget(target) },
                lookAtTargets = new CameraShot.CameraTarget[0],
            };
        }

        /// <summary>
        /// The camera's time distortion: a look for time running each way, held by a blocker,
        /// and the pause look, blended in over a quarter of a second while the game is paused.
        /// </summary>
        static void PauseDistortion(GameObject camera) {
            var effect = camera.AddComponent<TimePauseDistortEffect>();
            effect.targetCam = camera;
            effect.offData = Distortion("Off", Color.clear, 1f);
            effect.pauseData = effect.speedPauseData = effect.pauseMenu = Distortion("Paused", new Color(0.2f, 0.2f, 0.4f, 1f), 0f);
            effect.timeForwards = effect.speedTimeForwards = Distortion("Forwards", new Color(0.4f, 0.6f, 1f, 1f), 2f);
            effect.timeBackwards = effect.speedTimeBackwards = Distortion("Backwards", new Color(1f, 0.6f, 0.4f, 1f), -2f);
            effect.blockedForwards = Distortion("BlockedForwards", new Color(1f, 0.2f, 0.2f, 1f), 0.2f);
            effect.blockedBackwards = Distortion("BlockedBackwards", new Color(1f, 0.2f, 0.2f, 1f), -0.2f);
            effect.gamePauseMenuTime = 0.25f;
            effect.gamePauseMenuFogColourOn = Fog(Color.clear, effect.pauseData.colour);
            effect.gamePauseMenuFogColourOff = Fog(effect.pauseData.colour, Color.clear);
            // Any speed or block, either way, blends its look in fully.
            effect.timeBlendingCurve = new AnimationCurve(new Keyframe(-1f, 1f), new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            effect.blockBlendingCurve = new AnimationCurve(new Keyframe(-1f, 1f), new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        }

        static TimePauseDistortEffect.TimeDistortData Distortion(string name, Color colour, float timeFlow) {
            var material = new Material((Shader)null) { name = "Distort" + name };
            material.SetColor("_DepthColor", colour);
            material.SetFloat("_ShaderTime", 0f);
            return new TimePauseDistortEffect.TimeDistortData { material = material, colour = colour, timeFlow = timeFlow };
        }

        static Gradient Fog(Color from, Color to) {
            var fog = new Gradient();
            fog.SetKeys(new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) }, new[] { new GradientAlphaKey(from.a, 0f), new GradientAlphaKey(to.a, 1f) });
            return fog;
        }

        /// <summary>
        /// The constellation's music, started once the scene's sound groups report loaded, and the
        /// sounds of holding the snapshot's resolve button.
        /// </summary>
        static void ConstellationSounds(PressAndHoldButton resolve) {
            var music = Add<ConstellationMusic>("ConstellationMusic");
            music.soundGroupLoadedEventName = ConstellationSoundsLoaded;
            music.gameObject.AddComponent<AnimationEvents>().At(0.1f, () => DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(ConstellationSoundsLoaded, music.transform.position));
            music.gameObject.AddComponent<ConstellationResolveSounds>().pressAndHoldButton = resolve;
        }
    }
}
