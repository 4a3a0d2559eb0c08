using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using static Player.Host;

namespace Player {
    /// <summary>
    /// The memory's scenes: its constellation scene, two gardens and the snapshot. A garden is one
    /// path that Arina and Frendt walk along as stage time moves, turning at its end onto a short
    /// bridge to the end beacon. Something to use (a chime in the first garden, a flower with a light
    /// in the second) opens a blocker that holds time until then; Arina carries the lantern, whose
    /// light lights the beacon. The first garden also holds a hold moment, scenery that follows stage
    /// time and a recorded falling crate; the second starts with the lantern unlit, which Arina hands
    /// to Frendt once lit, and holds a glitch panel and light-shy vines on the bridge. The finale
    /// memory's garden is laid out as the first garden; its cutscene goes on to the outro.
    /// </summary>
    public static partial class GameScenes {
        // Where things sit (offsets in units along a spline). The characters walk 2 units a second.
        public const float PathLength = 18f;
        public const float BridgeLength = 6f;
        public const float FrendtSpawnOffset = 2f;
        public const float IntroEndOffset = 1f;
        public const float HoldMomentOffset = 3f;
        public const float KeyObjectOffset = 6f;   // the chime, or the flower
        public const float BlockerOffset = 10f;
        public const float GlitchPanelOffset = 14f;
        public const float VinesOffset = 3f;        // on the bridge
        public const float BeaconOffset = BridgeLength;
        public const float CrateFallsAt = 2f;       // stage time
        public const int GlitchLayer = 9;
        public const string Footstep = "Footstep_Grass";
        public const string HoldMomentBuildUp = "HoldMoment_Buildup";
        public const string HoldMomentFound = "HoldMoment_Found";

        static void RegisterGardens() {
            StandInPlayer.RegisterResource(nameof(ResolutionScale), GameData.Resolution);
            StandInPlayer.RegisterResource(nameof(ElementalManager), GameData.Elementals);
            StandInPlayer.RegisterResource(nameof(GlobalCameraControllerSettings), GameData.CameraSettings);
            StandInPlayer.RegisterResource(nameof(DebugSafeArea), GameData.SafeArea);
            StandInPlayer.RegisterScene(GameData.Memory, () => BuildConstellation(GameData.Gardens.Length));
            StandInPlayer.RegisterScene(GameData.Gardens[0], () => BuildGarden(0));
            StandInPlayer.RegisterScene(GameData.Gardens[1], () => BuildGarden(1));
            StandInPlayer.RegisterScene(GameData.Gardens[2], BuildSnapshot);
            // The finale is played as the first garden is; its cutscene goes on to the outro.
            StandInPlayer.RegisterScene(GameData.FinaleMemory, () => BuildConstellation(GameData.FinaleScenes.Length));
            StandInPlayer.RegisterScene(GameData.FinaleScenes[0], () => BuildGarden(0));
            StandInPlayer.RegisterScene(GameData.FinaleScenes[1], BuildFinaleCutscene);
        }

        /// <summary>The storm over the map clears to its music and ambience, then the outro loads.</summary>
        static void BuildFinaleCutscene() {
            var music = Add<OutroMapMusicAndAmbience>("OutroMapMusicAndAmbience");
            music.soundGroupLoadedEventName = OutroMapSoundsLoaded;
            music.gameObject.AddComponent<AnimationEvents>().At(0.1f, () => DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(OutroMapSoundsLoaded, music.transform.position));
            var load = Add<LoadToScene>("LoadToOutro");
            load.scene = levels.OutroScene.sceneRef;
            load.delay = FinaleCutsceneLength;
        }

        // ---- the constellation scene (open while the memory's gardens are swapped) ----

        static void BuildConstellation(int gardens) {
            var go = Object("GardenConstellation");
            go.SetActive(false);
            var animator = go.AddComponent<Animator>();
            var constellation = go.AddComponent<GardenConstellation>();
            constellation.animator = animator;
            constellation.intConstellationLevel = Animator.StringToHash("Level");
            constellation.intRemainingLevels = Animator.StringToHash("LevelsRemaining");
            constellation.triggerFromMap = Animator.StringToHash("fromMap");
            constellation.beginGardenTransition = Animator.StringToHash("beginGardenTransition");
            constellation.snapshotAnimator = Add<Animator>("Snapshot", go.transform);
            // The transition clip: once the old garden has faded it may be unloaded.
            var unload = go.AddComponent<AnimTrigger_AllowUnloadLevel>();
            go.AddComponent<AnimationEvents>().OnTrigger("beginGardenTransition").At(1f, unload.AllowUnloadLevel);
            // The snapshot explosion clip lets the snapshot garden in.
            var explode = constellation.snapshotAnimator.gameObject.AddComponent<AnimTrigger_AllowLoadNextLevel>();
            explode.gameObject.AddComponent<AnimationEvents>().OnTrigger(constellation.explodeTrigger).At(1f, explode.AllowLoadNextLevel);

            // Held in a snapshot, the resolve button ends the memory: the level list marks the snapshot
            // finished and moves on to the map.
            var resolve = Add<PressAndHoldButton>("ResolveButton", go.transform);
            resolve.holdDuration = 2f;
            resolve.fadeSpeedMultiplier = 1f;   // a released hold drains as fast as it filled
            resolve.interactable = false;
            resolve.onComplete.AddListener((button, held) => levels.MarkCurrentSceneFinished());
            resolve.onComplete.AddListener((button, held) => levels.GotoNextLevel());
            constellation.resolveConstellationButton = resolve;
            ConstellationSounds(resolve);   // GameScenes.Services.cs

            var cluster = Add<GardenStarClusterGroup>("Stars", go.transform);
            constellation.starClusterController = cluster;
            cluster.stars = new GardenStarOrbitingPair[gardens];
            for (int i = 0; i < cluster.stars.Length; i++) {
                var star = Add<GardenStarOrbitingPair>("Star" + i, cluster.transform);
                star.animator = star.gameObject.AddComponent<Animator>();
                star.triggerDoReveal = Animator.StringToHash("DoReveal");
                star.triggerDoPreSnapshotReveal = Animator.StringToHash("DoQuickReveal");
                star.boolAnimatorIsComplete = Animator.StringToHash("IsComplete");
                star.boolIsCameraFocused = Animator.StringToHash("Focused");
                star.dot = Add<OrbitingStar>("Dot", star.transform);
                star.bubble = Add<OrbitingStar>("Bubble", star.transform);
                // The reveal clips end by telling the constellation that the star is in place.
                star.gameObject.AddComponent<AnimationEvents>().OnTrigger("DoReveal").At(2f, star.AllowConstellationCompletion);
                star.gameObject.AddComponent<AnimationEvents>().OnTrigger("DoQuickReveal").At(1f, star.AllowConstellationCompletion);
                cluster.stars[i] = star;
            }
            go.SetActive(true);
        }

        // ---- what every garden scene holds ----

        /// <summary>The managers, the path with the two characters on it, and the camera.</summary>
        sealed class Stage {
            public readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            public GameObject managers;
            public Spline path, bridge;
            public StageTimeObjectController arina, frendt;
            public CameraController camera;
        }

        static Stage BuildStage<TInput>() where TInput : InputManager {
            var stage = new Stage();
            var behaviours = stage.behaviours;
            var managers = stage.managers = Object("Managers");
            // Play-mode order: input, then the clock, then what moves with it.
            managers.AddComponent<ModalBehaviourManager>().playModeBehaviours_serialized = behaviours;
            behaviours.Add(managers.AddComponent<TInput>());
            behaviours.Add(managers.AddComponent<StageTimeManager>());
            managers.AddComponent<StageTimeBlockers>();
            managers.AddComponent<ActManager>();

            // The path: four nodes along x, the last shared with the bridge that turns off it.
            var path = stage.path = Add<Spline>("Path");
            path.interpolationMode = Spline.InterpolationMode.Linear;
            var bridge = stage.bridge = Add<Spline>("Bridge");
            bridge.interpolationMode = Spline.InterpolationMode.Linear;
            SplineNode junction = null;
            for (int i = 0; i < 4; i++) {
                var node = Add<SplineNode>("Node" + i, path.transform);
                node.transform.position = new Vector3(i * PathLength / 3f, 0f, 0f);
                path.splineNodesArray.Add(node);
                junction = node;
            }
            var bridgeEnd = Add<SplineNode>("BridgeEnd", bridge.transform);
            bridgeEnd.transform.position = junction.transform.position + new Vector3(0f, 0f, BridgeLength);
            bridge.splineNodesArray.Add(junction);
            bridge.splineNodesArray.Add(bridgeEnd);
            var filter = junction.gameObject.AddComponent<SplinePathFilter>();
            filter.splineNode = junction;
            filter.characterExit = new[] { bridge, bridge, bridge };

            // Both start walking where they spawn.
            OnSpline<LocomotionDirection>("ArinaWalk", path, 0f, behaviours).whiteList = new[] { CharacterIdentifier.Arina };
            OnSpline<LocomotionDirection>("FrendtWalk", path, FrendtSpawnOffset, behaviours).whiteList = new[] { CharacterIdentifier.Frendt };
            stage.arina = Character("Arina", CharacterIdentifier.Arina, Spawn("ArinaSpawn", CharacterIdentifier.Arina, path, 0f), behaviours);
            stage.frendt = Character("Frendt", CharacterIdentifier.Frendt, Spawn("FrendtSpawn", CharacterIdentifier.Frendt, path, FrendtSpawnOffset), behaviours);
            stage.camera = BuildCamera();
            return stage;
        }

        static SplineObject Spawn(string name, CharacterIdentifier character, Spline spline, float offset) {
            var marker = Object(name);
            var position = marker.AddComponent<SplineObject>();
            position.Set("_splinePos", SplinePosition.WithOffset(spline, offset));
            var spawn = marker.AddComponent<CharacterSpawnMarker>();
            spawn.character = character;
            spawn.markerPosition = position;
            return position;
        }

        /// <summary>A character on its spline, with its rig: body, hand, feet, gaze and IK.</summary>
        static StageTimeObjectController Character(string name, CharacterIdentifier id, SplineObject spawn, List<MonoBehaviour> behaviours) {
            var go = Object(name);
            var splineObject = go.AddComponent<SplineObject>();
            splineObject.Set("_splinePos", spawn.splinePosition);
            splineObject.Set("_data", GameData.HeroData);
            var character = go.AddComponent<Character>();
            character.identifier = id;
            character.data = GameData.Characters;
            character.splineObject = splineObject;
            var animator = go.AddComponent<Animator>();
            go.AddComponent<ObjectOutliner>();

            var body = Add<SkinnedMeshRenderer>("Body", go.transform);
            body.sharedMesh = GameData.BodyMesh;
            body.sharedMaterials = new[] { GameData.Characters.defaultMaterial };
            var head = Object("Head", go.transform).transform;
            head.localPosition = new Vector3(0f, 1.5f, 0f);
            var bigHead = head.gameObject.AddComponent<BigHairCheat>();   // the Big Head cheat doubles the head
            bigHead.target = head;
            bigHead.addScale = Vector3.one;
            var hand = Object("Hand", go.transform).transform;
            hand.localPosition = new Vector3(0.3f, 1f, 0f);

            var holder = go.AddComponent<LanternHolder>();
            holder.Set("attachToBones", new[] { hand });
            character.lanternHolder = holder;

            // Gaze: a look-at target kept ahead on the path, weighted by the animation.
            var lookAtIK = go.AddComponent<LookAtIK>();
            lookAtIK.solver.head.transform = head;
            lookAtIK.solver.bodyWeight = 0.5f;
            var lookAhead = Add<CharacterLookAhead>("LookAt", go.transform);
            lookAhead.lookAtIKSolver = lookAtIK;
            lookAhead.sampleDistance = 2f;
            character.lookAtController = lookAhead;
            character.lookAtTarget = lookAhead.transform;
            var mapping = go.AddComponent<IKAnimationMapping>();
            mapping.animator = animator;
            mapping.lookAtController = lookAhead;
            mapping.lookAtComponent = lookAtIK;
            mapping.lookAtAnimWeight = Animator.StringToHash("LookAtWeight");
            mapping.lookAtBodyWeight = Animator.StringToHash("LookAtBodyWeight");

            var footsteps = go.AddComponent<FootstepPlayer>();
            footsteps.leftFoot = Object("LeftFoot", go.transform).transform;
            footsteps.rightFoot = Object("RightFoot", go.transform).transform;

            var controller = go.AddComponent<StageTimeObjectController>();
            controller.Set("_splineObject", splineObject);
            controller.spawnMarker = spawn;
            lookAhead.controller = controller;
            behaviours.Add(controller);
            behaviours.Add(splineObject);
            behaviours.Add(character);
            return controller;
        }

        static void BuildSnapshot() {
            var stage = BuildStage<SnapshotInputManager>();
            // A snapshot's own hold moment, where Arina stands half way through its time.
            var moment = OnSpline<HoldMomentSplineMarker>("SnapshotMoment", stage.path, 2f, stage.behaviours);
            moment.trackObject = stage.arina;
            var unlock = moment.gameObject.AddComponent<UnlockHoldMomentAchievement>();
            unlock.holdMomentToUnlockFrom = moment;
            unlock.achievementToUnlock = Achievement.MovingInSnapshot;
        }

        // ---- a garden ----

        static void BuildGarden(int index) {
            var stage = BuildStage<GardenInputManager>();
            var behaviours = stage.behaviours;
            var path = stage.path;
            var bridge = stage.bridge;
            var arina = stage.arina;
            stage.managers.AddComponent<InteractiveOutlineManager>().outlineSettings = Asset<OutlineSettings>("OutlineSettings");
            stage.managers.AddComponent<InteractiveGUI>();
            var ghosts = stage.managers.AddComponent<TimeBlockingGhosts>();
            ghosts.evaporation = new CharacterGhost.EvaporationData { duration = 0.5f, timeType = TimeType.RealTime, alphaCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f), scaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f) };

            // The press prompt shown while something can be used.
            var prompt = Add<InteractiveTutorialGUI>("TutorialPrompt");
            prompt.animator = prompt.gameObject.AddComponent<Animator>();
            prompt.boolShowing = Animator.StringToHash("Showing");
            prompt.boolPress = Animator.StringToHash("Press");
            prompt.boolShowForwards = Animator.StringToHash("Forwards");
            prompt.boolShowBackwards = Animator.StringToHash("Backwards");
            prompt.boolNoLantern = Animator.StringToHash("NoLantern");

            // The lantern starts with Arina: lit in the first garden, to be lit from a flower in the second.
            var lanternObject = Object("Lantern");
            var lantern = lanternObject.AddComponent<Lantern>();
            lanternObject.AddComponent<ObjectOutliner>();
            lantern.animator = lanternObject.AddComponent<Animator>();
            lantern.boolIsLit = Animator.StringToHash("isLit");
            lantern.containerZone = lanternObject.AddComponent<ElementalContainer>();
            lantern.lanternMimicBones = new[] { Add<MimicTransform>("LanternBone", lanternObject.transform) };
            var lanterns = lanternObject.AddComponent<LanternController>();
            lanterns.lantern = lantern;
            lanterns.startsWithLantern = arina.GetLanternHolder();
            lanterns.startsLit = index == 0;

            // The key object: using it moves Act1 on to Act2, which opens the blocker.
            InteractiveObject key;
            if (index == 0) {
                key = Interactable<InteractiveChime>("Chime", path, KeyObjectOffset, behaviours);
                key.interaction = Interaction(1f);
            } else {
                var flower = Interactable<InteractiveFlower>("Flower", path, KeyObjectOffset, behaviours);
                flower.elementalArea = Add<ElementalContainer>("Bloom", flower.transform);
                key = flower;
            }
            var blocker = OnSpline<StageTimeBlocker>("Blocker", path, BlockerOffset, behaviours);
            blocker.blockDirection = global::Direction.Forwards;
            blocker.blockTime = 0.5f;
            blocker.gameObject.AddComponent<ActivateInAct>().actsEnabledIn = new[] { Act.LevelIntro, Act.Act1 };

            var beacon = Interactable<EndBeacon>("EndBeacon", bridge, BeaconOffset, behaviours, 2f);
            beacon.animator = beacon.gameObject.AddComponent<Animator>();
            beacon.topTransform = Object("Top", beacon.transform).transform;
            beacon.aborbsLightHere = beacon.topTransform;

            if (index == 0) {
                HoldMoment(stage);
                Scenery(stage);
                Crate(stage);
            } else {
                GlitchPanel(stage);
                Vines(stage);
                // Once the flower has lit it, Arina hands the lantern to Frendt, who leads with it.
                var handover = Object("LanternHandover");
                handover.AddComponent<SnapLanternToNewHolder>().newHolder = stage.frendt.GetLanternHolder();
                handover.AddComponent<ActivateInAct>().actsEnabledIn = new[] { Act.Act2 };
            }

            // The designer's graph: the intro (LevelIntro, while the constellation shows) ends once
            // Arina has walked past the intro marker; using the key object moves Act1 on to Act2.
            var introEnd = OnSpline<SplineObject>("IntroEnd", path, IntroEndOffset, behaviours);
            var fsm = Add<PlayMakerFSM>("GardenSequence").Fsm;
            fsm.AddState("Intro", new OnPassedSplineMarker {
                splineMarker = Owner(introEnd.gameObject),
                stageTimeController = new FsmGameObject { Value = arina.gameObject },
                onAfterMarker = FsmEvent.GetFsmEvent("INTRO_DONE"),
            });
            fsm.AddState("Act1", new SetAct { act = Act.Act1 }, new OnInteractedWithObject {
                interactable = Owner(key.gameObject),
                onDidInteract = FsmEvent.GetFsmEvent("USED"),
            });
            fsm.AddState("Act2", new SetAct { act = Act.Act2 });
            fsm.AddTransition("Intro", "INTRO_DONE", "Act1");
            fsm.AddTransition("Act1", "USED", "Act2");
            fsm.StartState = "Intro";

            GardenServices(stage, blocker);   // camera, music, stage-time sounds, rumble (GameScenes.Services.cs)
        }

        /// <summary>Where Arina may stand still for a while to find the garden's secret.</summary>
        static void HoldMoment(Stage stage) {
            var moment = OnSpline<HoldMomentSplineMarker>("HoldMoment", stage.path, HoldMomentOffset, stage.behaviours);
            moment.trackObject = stage.arina;
            moment.holdDuration = 3f;
            moment.targetHoldObjectAnimator = Add<Animator>("Secret", moment.transform);
            moment.foundAnimationParam = Animator.StringToHash("found");
            moment.hintAmountParam = Animator.StringToHash("hintAmount");
            var unlock = moment.gameObject.AddComponent<UnlockHoldMomentAchievement>();
            unlock.holdMomentToUnlockFrom = moment;
            unlock.achievementToUnlock = Achievement.TouchTheSky;
            var sound = moment.gameObject.AddComponent<HoldMomentAudioPlayer>();
            sound.gardenHoldMoment = true;
            sound.position = moment.transform;
        }

        /// <summary>
        /// Scenery that follows stage time: a windmill, a clock that counts the time travelled while
        /// the town bell rings (stage time 1 to 3), a tree that sways once from stage time 1.
        /// </summary>
        static void Scenery(Stage stage) {
            var windmill = Add<StageTimeSpin>("Windmill");
            windmill.timeScale = TimeType.StageTime;
            windmill.speed = 30f;
            windmill.spinAxis = Vector3.forward;
            var clock = Add<TimeAccumulator>("TownClock");
            clock.timeType = TimeType.StageTime;
            clock.timeRange = new FloatRange(1f, 3f);
            var tree = Object("Tree");
            tree.AddComponent<Animator>();
            var sway = tree.AddComponent<SimpleStageTimeAnimator>();
            sway.timeType = TimeType.StageTime;
            sway.startTime = 1f;
            stage.behaviours.Add(sway);
        }

        /// <summary>
        /// A crate that falls from a ledge once stage time passes CrateFallsAt: its fall was recorded
        /// once (a sample every 0.1 s of a 2 m drop and a bounce) and is played back from stage time.
        /// </summary>
        static void Crate(Stage stage) {
            var crate = Object("Crate");
            var body = crate.AddComponent<Rigidbody>();
            crate.AddComponent<FixedJoint>();   // held on the ledge until the fall is played back
            var physics = crate.AddComponent<StageTimePhysics>();
            physics.timeType = TimeType.StageTime;
            physics.setStartTimeOnEnable = false;
            physics.startTime = CrateFallsAt;
            physics.bodiesToRecord = new List<Rigidbody> { body };
            physics.data = GameData.CrateFall;
        }

        /// <summary>A panel that switches glitch time on and off, and the glitch clock it works.</summary>
        static void GlitchPanel(Stage stage) {
            var alt = stage.managers.AddComponent<AltTimeManager>();
            alt.glitchTimeEndBlock = 10f;
            stage.managers.GetComponent<StageTimeManager>().glitchManager = alt;
            Interactable<InteractiveGlitchPanel>("GlitchPanel", stage.path, GlitchPanelOffset, stage.behaviours).altTimeManager = alt;
            // The garden as it is in glitch time: drawn on its own layer while glitch time runs.
            var glitchWorld = Add<GlitchTimeLayerToggle>("GlitchWorld");
            glitchWorld.normalLayer = 0;
            glitchWorld.glitchTimeLayer = GlitchLayer;
            glitchWorld.doAllChildren = true;
            Object("Echo", glitchWorld.transform);
        }

        /// <summary>
        /// Light-shy vines across the bridge: they block the way until the lit lantern comes near, and
        /// hold still while a character stands in them.
        /// </summary>
        static void Vines(Stage stage) {
            var area = Add<LightPhobicControlArea>("Vines");
            area.transform.position = stage.bridge.GetPositionOnSpline(VinesOffset / BridgeLength);
            area.lightRadius = 3f;
            area.blocksByDefault = true;
            var blocker = OnSpline<StageTimeBlocker>("VineBlocker", stage.bridge, VinesOffset, stage.behaviours);
            blocker.blockDirection = global::Direction.Forwards;
            blocker.blockTime = 0.5f;
            area.blockers = new[] { blocker };
            var vines = Add<LightPhobicVines>("Tendrils", area.transform);
            var locking = area.gameObject.AddComponent<LightPhobicSplineLocking>();
            var inVines = OnSpline<SplineMarker>("InVines", stage.bridge, VinesOffset, stage.behaviours);
            inVines.sweetSpotSize = 1f;
            locking.splineAreas = new[] { inVines };
            locking.vinesToLock = new[] { vines };
            locking.watchControllers = new[] { stage.arina, stage.frendt };
        }

        /// <summary>
        /// The stage-time interaction an object plays when used (the class has no default
        /// constructor: the serializer fills every field, as here).
        /// </summary>
        static StageTimeController_Interaction.StageTimeInteractionSettings Interaction(float duration) {
            var settings = (StageTimeController_Interaction.StageTimeInteractionSettings)System.Runtime.CompilerServices.RuntimeHelpers
                .GetUninitializedObject(typeof(StageTimeController_Interaction.StageTimeInteractionSettings));
            settings.cameraData = new GlobalCameraControllerSettings.FocusCameraSettings { focusCamera = Asset<CameraControllerSettings>("InteractionFocus") };
            settings.amplifyColorPower = Linear();
            settings.inCurve = AnimationCurveUtils.EaseIn;
            settings.outCurve = AnimationCurveUtils.EaseOutDown;
            settings.letterboxCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
            settings.animSpeedMultiplier = 1f;
            settings.pauseDuration = 0.2f;
            settings.animationDuration = duration;
            return settings;
        }

        static FsmOwnerDefault Owner(GameObject go) {
            return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject { Value = go } };
        }

        static T OnSpline<T>(string name, Spline spline, float offset, List<MonoBehaviour> behaviours) where T : SplineObject {
            var go = Object(name);
            var splineObject = go.AddComponent<T>();
            splineObject.Set("_splinePos", SplinePosition.WithOffset(spline, offset));
            behaviours.Add(splineObject);
            return splineObject;
        }

        /// <summary>An interactable with its zone (tutorial prompts included): a spline marker where the object is offered.</summary>
        static T Interactable<T>(string name, Spline spline, float offset, List<MonoBehaviour> behaviours, float size = 1f) where T : InteractiveObject {
            var go = Object(name);
            var target = go.AddComponent<T>();
            go.AddComponent<ObjectOutliner>();
            var zone = OnSpline<SplineMarker>(name + "Zone", spline, offset, behaviours);
            zone.sweetSpotSize = size;
            var interaction = zone.gameObject.AddComponent<InteractionZoneTutorial>();
            interaction.zone = zone;
            interaction.targetObject = target;
            go.transform.position = spline.GetPositionOnSpline(offset / spline.Length);
            return target;
        }

        /// <summary>The main camera under the rig's pivot and offset, which the camera controller moves.</summary>
        static CameraController BuildCamera() {
            var rig = Object("CameraRig");
            var gameCamera = rig.AddComponent<GameCamera>();
            var offset = Object("Offset", rig.transform).transform;
            var main = Object("MainCamera", offset);
            gameCamera.Set("pivot", rig.transform);
            gameCamera.Set("offset", offset);
            gameCamera.Set("cam", main.AddComponent<UnityEngine.Camera>());
            main.AddComponent<CameraMain>();
            main.AddComponent<PostProcessingEffect>();   // switched on and off by the post-processing setting
            PauseDistortion(main);   // GameScenes.Services.cs
            // The listener, which the camera places from each shot's focus; the newest scene's listener is the one heard.
            var listener = Object("Audio Listener", rig.transform);
            listener.AddComponent<AudioListener>();
            listener.AddComponent<SceneAudioListener>();
            gameCamera.Set("_audioListener", listener.transform);
            var controller = rig.AddComponent<CameraController>();
            controller.gameCamera = gameCamera;
            // One weight per priority layer; the garden's own shots and the base layer count fully.
            var weights = new float[(int)CameraPriorityLayer.MAX];
            weights[(int)CameraPriorityLayer.Default] = 1f;
            weights[(int)CameraPriorityLayer.Garden] = 1f;
            controller.priorities.Set("layerWeights", weights);
            return controller;
        }
    }
}
