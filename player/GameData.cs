using UnityEngine;
using static Player.Host;

namespace Player {
    /// <summary>
    /// The data assets the scenes point at (in Unity they are .asset files): the level sequence with
    /// its demo settings, one memory of two gardens and a snapshot, and the intro, map and outro.
    /// </summary>
    public static class GameData {
        public const string Memory = "Memory_MovingIn";
        public static readonly string[] Gardens = { "Garden_LanternIsland_G0", "Garden_MovingIn_G1_FrontDoor", "Garden_MovingIn_S1_Snapshot" };
        static readonly GardenID[] GardenIds = { GardenID.S01G1_MovingIn_LanternIsland, GardenID.S01G2_MovingIn_FrontDoor, GardenID.S01GX_MovingIn_Snapshot };

        public static LevelSequenceList Create() {
            var levels = Asset<LevelSequenceList>("LevelSequenceList");
            levels.preLoaderScene = new SceneReference { sceneName = GameScenes.FirstScene };
            levels.loadingScene = new SceneReference { sceneName = GameScenes.Loading };
            levels.globals = SceneRef(GameScenes.Globals);

            var demo = Asset<DemoBuildData>("DemoBuildData");
            demo.demoLoadingScreen = new SceneReference { sceneName = GameScenes.DemoLoading };
            demo.thankyouScene = SceneRef("ThankYou");
            levels.demoBuildData = demo;

            levels.IntroScene = Garden(GameScenes.Intro, GardenID.NONE);
            levels.OverworldMapScene = Garden(GameScenes.Map, GardenID.NONE);
            levels.OutroScene = Garden(GameScenes.Outro, GardenID.NONE);
            levels.OutroMapFinale = levels.OverworldMapScene;

            var memory = Asset<MemorySequenceData>(Memory);
            memory.constellationSceneRef = SceneRef(Memory);
            memory.gardens = new GardenData[Gardens.Length];
            for (int i = 0; i < Gardens.Length; i++) {
                memory.gardens[i] = Garden(Gardens[i], GardenIds[i]);
                memory.gardens[i].memory = memory;
            }
            memory.snapshot = memory.gardens[Gardens.Length - 1];
            levels.memories = new[] { memory };
            levels.Set("_gardens", memory.gardens);
            return levels;
        }

        static GardenData Garden(string scene, GardenID id) {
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
