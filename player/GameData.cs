/*
 * Builds in code the level-sequence data and the shared assets that the scenes and the loaded
 * settings point at. Create runs CreateGardenAssets first, which fills the public static fields,
 * and then builds the level list. That list gets the preloader, loading and globals scenes, the
 * demo screens, the intro, map and outro, and two memories that CreateMemory builds from parallel
 * arrays of scene names and ids. Garden turns each scene name into a GardenData asset.
 * GameScenes.RegisterGardens and the garden builders read the static fields, so Create must run
 * before them or they see nulls.
 */
using System.Collections.Generic;
using UnityEngine;
using static Player.Host;

namespace Player {
    /// <summary>
    /// The data assets the scenes point at (in Unity they are .asset files): the level sequence with
    /// its demo settings, one memory of two gardens and a snapshot, the finale, the intro, map and outro, and
    /// the gardens' character data and the settings loaded from Resources.
    /// </summary>
    public static class GameData {
        public const string Memory = "Memory_MovingIn";
        /// <summary>
        /// Gardens and GardenIds are parallel: entry i of each becomes the same GardenData. The
        /// snapshot must stay last, because Create takes the final entry as the memory's snapshot.
        /// </summary>
        public static readonly string[] Gardens = { "Garden_LanternIsland_G0", "Garden_MovingIn_G1_FrontDoor", "Garden_MovingIn_S1_Snapshot" };
        static readonly GardenID[] GardenIds = { GardenID.S01G1_MovingIn_LanternIsland, GardenID.S01G2_MovingIn_FrontDoor, GardenID.S01GX_MovingIn_Snapshot };
        // The last memory: the finale garden, then the cutscene of the storm clearing over the map,
        // which goes on to the outro (a cutscene's id is negative: it is never the last level played).
        public const string FinaleMemory = "Memory_Finale";
        public static readonly string[] FinaleScenes = { "Garden_Finale_G3", "Cutscene_Finale_OverworldStormDissipate" };
        static readonly GardenID[] FinaleIds = { GardenID.S20G3_Finale_G3, (GardenID)(-1) };

        /// <summary>
        /// Fills the static assets first, then assembles the list. Each memory is built before it
        /// is stored in memories, and _gardens is filled only after memories is assigned.
        /// </summary>
        public static LevelSequenceList Create() {
            CreateGardenAssets();
            var levels = Asset<LevelSequenceList>("LevelSequenceList");
            levels.preLoaderScene = new SceneReference { sceneName = GameScenes.FirstScene };
            levels.loadingScene = new SceneReference { sceneName = GameScenes.Loading };
            levels.globals = SceneRef(GameScenes.Globals);

            var demo = Asset<DemoBuildData>("DemoBuildData");
            demo.demoLoadingScreen = new SceneReference { sceneName = GameScenes.DemoLoading };
            demo.thankyouScene = SceneRef("ThankYou");
            levels.demoBuildData = demo;

            // The intro, map and outro are GardenData assets as well, but they carry GardenID.NONE
            // instead of a garden id.
            levels.IntroScene = Garden(GameScenes.Intro, GardenID.NONE);
            levels.OverworldMapScene = Garden(GameScenes.Map, GardenID.NONE);
            levels.OutroScene = Garden(GameScenes.Outro, GardenID.NONE);

            var memory = CreateMemory(Memory, Gardens, GardenIds);
            // With three gardens this is index 2, the "Garden_MovingIn_S1_Snapshot" data; it is
            // the same object that sits in gardens, not a copy.
            memory.snapshot = memory.gardens[Gardens.Length - 1];
            var finale = CreateMemory(FinaleMemory, FinaleScenes, FinaleIds);
            // Index 1 is the cutscene's GardenData, with id -1. Its scene name has no "Garden_"
            // prefix, so Garden leaves both its asset name and its gardenName equal to the scene
            // name.
            levels.OutroMapFinale = finale.gardens[1];
            levels.memories = new[] { memory, finale };
            // The gardens that PlayableGardens yields are copied into a new array and stored in
            // the list's private _gardens field.
            levels.Set("_gardens", new List<GardenData>(levels.PlayableGardens()).ToArray());
            return levels;
        }

        /// <summary>
        /// One GardenData per scene, in order. ids must have at least as many entries as scenes, or
        /// ids[i] throws IndexOutOfRangeException.
        /// </summary>
        static MemorySequenceData CreateMemory(string name, string[] scenes, GardenID[] ids) {
            var memory = Asset<MemorySequenceData>(name);
            memory.constellationSceneRef = SceneRef(name);
            memory.gardens = new GardenData[scenes.Length];
            for (int i = 0; i < scenes.Length; i++) {
                memory.gardens[i] = Garden(scenes[i], ids[i]);
                // Each garden points back at the memory that holds it.
                memory.gardens[i].memory = memory;
            }
            return memory;
        }

        /// <summary>The characters' movement data: speeds (units a second) by movement speed index.</summary>
        public static SplineObjectData HeroData;
        public static CharacterData Characters;
        public static Mesh BodyMesh;
        public static RecordedStageTimePhysicsData CrateFall;
        public static ResolutionScale Resolution;
        public static ElementalManager Elementals;
        public static GlobalCameraControllerSettings CameraSettings;
        public static GameObject SafeArea;
        public static Localisation Strings;

        /// <summary>The assets the garden scenes point at and the settings the code loads from Resources.</summary>
        static void CreateGardenAssets() {
            HeroData = Asset<SplineObjectData>("HeroData");
            // Indexed by movement speed: index 0 stands still, 1 is 2 units a second and 2 is 4.
            HeroData.movementSpeedValues = new[] { 0f, 2f, 4f };
            Characters = Asset<CharacterData>("CharacterData");
            Characters.heroData = HeroData;
            Characters.defaultMaterial = new Material((Shader)null) { name = "CharacterSkin", color = new Color(0.9f, 0.7f, 0.6f, 1f) };
            // 3000 is Unity's Transparent render queue, so ghosts draw after the opaque geometry.
            Characters.ghostData.ghostMaterials = new[] { new Material((Shader)null) { name = "Ghost", renderQueue = 3000 } };
            BodyMesh = new Mesh { name = "Body" };
            BodyMesh.vertices = new[] { new Vector3(-0.3f, 0f, 0f), new Vector3(0.3f, 0f, 0f), new Vector3(0f, 1.6f, 0f) };
            BodyMesh.triangles = new[] { 0, 1, 2 };

            // A crate's fall off a 2 m ledge, sampled every 0.1 s: it drops, bounces once and comes to rest.
            CrateFall = Asset<RecordedStageTimePhysicsData>("CrateFall");
            CrateFall.step = 0.1f;
            var fall = new List<QuantTx>();
            // Thirteen samples at t = 0.0 to 1.2. Until t = 0.64 (about √(2/4.9)) the crate falls
            // freely from 2 m, so at t = 0.6 it is at 0.236. After that it bounces up at 1.5 m/s:
            // 0.072 at 0.7, 0.115 at 0.8, 0.059 at 0.9. At 1.0 the formula gives about −0.095,
            // which Mathf.Max clamps to 0, so it rests from then on. Meanwhile z moves forward 1.2
            // units and the crate turns 45° a second about z, ending at 54°.
            for (int i = 0; i <= 12; i++) {
                float t = i * 0.1f;
                float height = t < 0.64f ? 2f - 4.9f * t * t : Mathf.Max(0f, 1.5f * (t - 0.64f) - 4.9f * (t - 0.64f) * (t - 0.64f));
                fall.Add(new QuantTx(new Vector3(8f, height, 2f + t), Quaternion.Euler(0f, 0f, 45f * t)));
            }
            CrateFall.transformHistory = fall.ToArray();

            Resolution = Asset<ResolutionScale>("ResolutionScale");
            // Every platform's scale, across these two lines, shares the single
            // ResolutionScale.DefaultData value.
            Resolution._576pScale = Resolution._720pScale = Resolution._1080pScale = Resolution._4KScale = Resolution._5KScale = ResolutionScale.DefaultData;
            Resolution._SwitchScale = Resolution._1080pSwitchScale = Resolution._PS4Scale = Resolution._PS4_4KScale = ResolutionScale.DefaultData;

            // Glitch time blends its camera layers in and out over half a second.
            CameraSettings = Asset<GlobalCameraControllerSettings>("GlobalCameraControllerSettings");
            CameraSettings.glitchSettings = new AltTimeManager.GlitchTimeBlendingSettings {
                cameraIn = AnimationCurveUtils.EaseIn, cameraOut = AnimationCurveUtils.EaseOutDown, blendInTime = 0.5f, blendOutTime = 0.5f,
            };

            // The debug panel's safe-area overlay: a frame whose anchors mark the safe area.
            SafeArea = StandInPlayer.CreatePrefab(nameof(DebugSafeArea), root => root.AddComponent<DebugSafeArea>().modifyTransform = Add<RectTransform>("Frame", root.transform));

            // The string table: the menus' strings (start menu, options rows and their values, panels, cheats).
            Strings = Asset<Localisation>("Localisation");
            Strings.englishStrings = new[] {
                new Localisation.Entry("NEW_GAME", "New Game"),
                new Localisation.Entry("CONTINUE", "Continue"),
                new Localisation.Entry("OPTIONS", "Options"),
                new Localisation.Entry("CREDITS", "Credits"),
                new Localisation.Entry("BACK", "Back"),
                new Localisation.Entry("AUDIO", "Audio"),
                new Localisation.Entry("GRAPHICS", "Graphics"),
                new Localisation.Entry("CONTROLS", "Controls"),
                new Localisation.Entry("CHEATS", "Cheats"),
                new Localisation.Entry("MUSIC_VOLUME", "Music Volume"),
                new Localisation.Entry("SFX_VOLUME", "Sound Volume"),
                new Localisation.Entry("VIBRATION", "Vibration"),
                new Localisation.Entry("CONTROLLER_SOUNDS", "Controller Sounds"),
                new Localisation.Entry("FULLSCREEN", "Fullscreen"),
                new Localisation.Entry("RESOLUTION", "Resolution"),
                new Localisation.Entry("QUALITY", "Quality"),
                new Localisation.Entry("SHADOWS", "Shadows"),
                new Localisation.Entry("ANTI_ALIASING", "Anti-Aliasing"),
                new Localisation.Entry("ANISOTROPIC_FILTERING", "Anisotropic Filtering"),
                new Localisation.Entry("VSYNC", "V-Sync"),
                new Localisation.Entry("FRAME_LIMIT", "Frame Limit"),
                new Localisation.Entry("REFLECTIONS", "Reflections"),
                new Localisation.Entry("BIG_HEAD_MODE", "Big Head Mode"),
                new Localisation.Entry("SPEED_RUNNER", "Speed Runner"),
                new Localisation.Entry("SPEED_RUNNER_HINT", "{0} Hold to speed up time"),
                new Localisation.Entry("ON", "On"),
                new Localisation.Entry("OFF", "Off"),
                new Localisation.Entry("LOW", "Low"),
                new Localisation.Entry("MEDIUM", "Medium"),
                new Localisation.Entry("HIGH", "High"),
                new Localisation.Entry("VERY_HIGH", "Very High"),
                new Localisation.Entry("X2", "2x"),
                new Localisation.Entry("X4", "4x"),
                new Localisation.Entry("X8", "8x"),
                new Localisation.Entry("FORCED", "Forced"),
                new Localisation.Entry("EVERY_VBLANK", "Every V-Blank"),
                new Localisation.Entry("EVERY_SECOND_VBLANK", "Every Second V-Blank"),
                new Localisation.Entry("FPS30", "30 FPS"),
                new Localisation.Entry("FPS60", "60 FPS"),
            };

            Elementals = Asset<ElementalManager>("ElementalManager");
            // Builds the elemental prefab and keeps its Elemental component, which the
            // ElementalManager spawns from.
            Elementals.elementalPrefab = StandInPlayer.CreatePrefab("Elemental", root => {
                var glob = root.AddComponent<StarLightGlob>();
                glob.Set("animator", root.AddComponent<Animator>());
                var elemental = root.AddComponent<Elemental>();
                elemental.elementAnimator = glob;
                elemental.flyingTransform = root.transform;
                // Each of the five ease fields, named by string, gets its own 0.5 s QuickEase.
                foreach (var ease in new[] { "lightBridgeAbsorb", "beaconAbsorb", "toLantern", "toVacuum", "toVoid" }) {
                    elemental.Set(ease, new Elemental.QuickEase { duration = 0.5f });
                }
            }).GetComponent<Elemental>();
        }

        public static GardenData Garden(string scene, GardenID id) {
            // For example, "Garden_MovingIn_G1_FrontDoor" gives the asset
            // "GardenData_MovingIn_G1_FrontDoor" and the gardenName "MovingIn_G1_FrontDoor".
            // Replace swaps every occurrence of "Garden_", not only a leading one.
            var garden = Asset<GardenData>(scene.Replace("Garden_", "GardenData_"));
            garden.sceneRef = SceneRef(scene);
            garden.gardenName = scene.Replace("Garden_", string.Empty);
            garden.gardenId = id;
            return garden;
        }

        static AssetBundleSceneReference SceneRef(string scene) {
            // Scenes are in the build, not in bundles: the bundle name is empty, as Unity serializes it.
            return new AssetBundleSceneReference { sceneName = scene }.Set("_assetBundleName", string.Empty);
        }
    }
}
