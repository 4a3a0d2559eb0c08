/*
 * Builds the overworld map scene in code. BuildMap is the entry point: it makes a managers object
 * whose modal manager holds the play-mode behaviour list, a three-node linear route, a boat driven
 * along that route by the stage clock, and the game-levels object that carries the levels manager,
 * its input controller, the map state controller and a PlayMaker machine. It then builds two
 * clusters of garden markers along the route with Island and GardenMarker. Island must run before
 * GardenMarker, because it creates the garden list that GardenMarker appends to. The first cluster
 * is built before the finale so that it can be passed in as the finale's previous memory.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using static Player.Host;

namespace Player {
    /// <summary>
    /// The overworld map: a boat route along which the memories' islands lie, the boat that sails it
    /// with the map clock, and a selectable marker for each garden of an island. The memory of
    /// GameData is the first island; the finale garden lies further on.
    /// </summary>
    public static partial class GameScenes {
        /// <summary>
        /// Distance along the route where the first island lies; its arrival time is this offset
        /// divided by the boat's speed.
        /// </summary>
        public const float IslandOffset = 10f;
        public const float FinaleOffset = 30f;

        static void BuildMap() {
            var managers = Object("Managers");
            var behaviours = new List<MonoBehaviour>();
            // The modal manager gets the list object itself before it is filled, so every
            // behaviour added below is in the list it holds.
            managers.AddComponent<ModalBehaviourManager>().playModeBehaviours_serialized = behaviours;
            behaviours.Add(managers.AddComponent<MapInputManager>());
            behaviours.Add(managers.AddComponent<StageTimeManager>());

            // The boat sails the route at walking speed as the map clock moves: the clock reads the
            // time it reaches each island.
            var route = Add<Spline>("BoatRoute");
            route.interpolationMode = Spline.InterpolationMode.Linear;
            // The nodes sit at x = 0, 20 and 40, so the route is 40 units long and both cluster
            // offsets (10 and 30) lie on it.
            for (int i = 0; i < 3; i++) {
                Add<SplineNode>("Node" + i, route.transform).transform.position = new Vector3(i * 20f, 0f, 0f);
            }
            OnSpline<LocomotionDirection>("Sail", route, 0f, behaviours);
            var boatObject = Object("Boat");
            var boat = boatObject.AddComponent<SplineObject>();
            // The boat starts at offset 0, the same place as the BoatStart spawn marker given to
            // its controller.
            boat.Set("_splinePos", SplinePosition.WithOffset(route, 0f));
            boat.Set("_data", GameData.HeroData);
            var sailing = boatObject.AddComponent<StageTimeObjectController>();
            sailing.Set("_splineObject", boat);
            sailing.spawnMarker = OnSpline<SplineObject>("BoatStart", route, 0f, behaviours);
            behaviours.Add(sailing);
            behaviours.Add(boat);

            var levelsObject = Object("GameLevels");
            var levels = levelsObject.AddComponent<GameLevelsManager>();
            var input = levelsObject.AddComponent<GameLevelsInputController>();
            // The input controller and the levels manager each hold a reference to the other.
            input.manager = levels;
            levels.inputController = input;
            levels.boat = boat;
            var sequence = MapSequence(levelsObject);   // its machine is running before the controller starts
            var state = levelsObject.AddComponent<MapStateController>();
            state.inputController = input;
            state.snapshotFocusCamera = Shot("SnapshotFocus", levelsObject.transform);
            state.finaleFocusCamera = Shot("FinaleFocus", levelsObject.transform);
            state.enterGardenCamera = Shot("EnterGarden", levelsObject.transform);
            state.enterSnapshotCamera = Shot("EnterSnapshot", levelsObject.transform);
            state.transitionStateMachine = sequence;

            // Entry 1 of the hero's speed table converts route distance into clock time; with a
            // speed of 5 the island is reached at 10 / 5 = 2 and the finale at 30 / 5 = 6.
            float speed = GameData.HeroData.movementSpeedValues[1];
            var island = Island(GameData.Memory, route, IslandOffset, IslandOffset / speed, null);
            // The GameScenes qualifier is needed because the local levels variable hides the
            // static levels field; this reads the first memory's gardens.
            foreach (var garden in GameScenes.levels.memories[0].gardens) {
                GardenMarker(garden, island);
            }
            // Up goes on to the next garden of the island, down back to the one before.
            for (int i = 0; i < island.gardens.Count; i++) {
                // With three gardens, garden 0 goes up to 1 and has no down, garden 1 goes up to 2
                // and down to 0, and garden 2 has no up; the ends do not wrap round as they do in
                // the menu panels.
                var navigation = new Navigation();
                navigation.selectOnUp = i + 1 < island.gardens.Count ? island.gardens[i + 1].selectable : null;
                navigation.selectOnDown = i > 0 ? island.gardens[i - 1].selectable : null;
                island.gardens[i].selectable.navigation = navigation;
            }
            // The finale takes the first island as its previous memory and gets only the
            // FinaleGarden marker, so FinaleGarden has to be set before this runs.
            var finale = Island("Finale", route, FinaleOffset, FinaleOffset / speed, island);
            GardenMarker(FinaleGarden, finale);
            // The clusters are listed in route order, the island first and the finale second.
            levels.memoryGroups = new List<MemoryCluster> { island, finale };
            BuildCamera();
        }

        /// <summary>
        /// Creates a cluster with a zone marker at the given route offset and an empty garden list
        /// for GardenMarker to fill; the zone gets a fresh behaviour list, not the scene's list.
        /// </summary>
        static MemoryCluster Island(string name, Spline route, float offset, float arrivalTime, MemoryCluster previous) {
            var cluster = Add<MemoryCluster>(name);
            cluster.splineZone = OnSpline<SplineObject>(name + "Zone", route, offset, new List<MonoBehaviour>());
            cluster.arrivalTime = arrivalTime;
            cluster.previousMemory = previous;
            cluster.gardens = new List<GardenReferenceObject>();
            return cluster;
        }

        /// <summary>
        /// Places one garden under its island: a selectable and a reference linking the garden,
        /// selectable and island, plus a marker child whose animator type depends on whether the
        /// garden is a snapshot; the reference is appended last, so marker order follows call
        /// order.
        /// </summary>
        static void GardenMarker(GardenData garden, MemoryCluster island) {
            var go = Object(garden.gardenName, island.transform);
            var selectable = go.AddComponent<SelectableInteractiveObject>();
            var reference = go.AddComponent<GardenReferenceObject>();
            reference.garden = garden;
            reference.selectable = selectable;
            reference.parentMemory = island;
            var marker = garden.IsSnapshot() ? Add<MapGameLevelAnimatorSnapshot>("Marker", go.transform) : Add<MapGameLevelAnimator>("Marker", go.transform);
            marker.animator = marker.gameObject.AddComponent<Animator>();
            foreach (var parameter in new[] { "boolSelected:selected", "boolUnlocked:unlocked", "boolDiscovered:discovered", "boolMemoryUnlocked:memoryUnlocked",
                                              "boolMemorySelected:memorySelected", "triggerOnEnteredLevel:onEnterLevel", "triggerSnapSelect:SnapSelect" }) {
                // Each entry reads "field:parameter": the part before the colon names the marker
                // field, and the part after it is hashed as the animator parameter; for example,
                // boolSelected gets the hash of "selected".
                var pair = parameter.Split(':');
                marker.Set(pair[0], Animator.StringToHash(pair[1]));
            }
            marker.offsetToBoat = Animator.StringToHash("BoatProximity");
            // The as-cast yields null for plain markers, so only snapshot markers get the four
            // extra hashes and the resolve event.
            var snapshot = marker as MapGameLevelAnimatorSnapshot;
            if (snapshot != null) {
                snapshot.Set("intLevelsRemaining", Animator.StringToHash("LevelsRemaining"));
                snapshot.Set("triggerShowConstellationResolve", Animator.StringToHash("ResolveSnapshot"));
                snapshot.Set("boolDiscoveredSequence", Animator.StringToHash("SequenceDiscovered"));
                snapshot.Set("triggerJustDiscovered", Animator.StringToHash("SequenceJustDiscovered"));
                // The resolve clip ends by reporting back.
                marker.gameObject.AddComponent<AnimationEvents>().OnTrigger("ResolveSnapshot").At(1.5f, snapshot.FinishedSnapshotResolve);
            }
            reference.gardenObject = marker;
            island.gardens.Add(reference);
        }

        /// <summary>
        /// Every focus camera shot is created under the levels object at the Focus priority layer.
        /// </summary>
        static CameraShotData Shot(string name, Transform parent) {
            var shot = Add<CameraShotData>(name, parent);
            shot._priority = CameraPriorityLayer.Focus;
            return shot;
        }

        /// <summary>
        /// The designer's map graph: after a memory is resolved, and on the first visit, the map
        /// sails on to the garden to play next.
        /// </summary>
        static PlayMakerFSM MapSequence(GameObject owner) {
            // The machine rests in Idle. Its global transitions let either event jump to a
            // selecting state from any state: GotoNewSequence sails to the highest unlocked garden
            // over 2 seconds, and FinshLanternIsland goes to the last-played garden over 1 second,
            // both on a linear curve.
            var machine = owner.AddComponent<PlayMakerFSM>();
            var fsm = machine.Fsm;
            fsm.AddState("Idle");
            fsm.AddState("SailOn", new MapSelectGarden { garden = MapSelectGarden.GardenType.HighestUnlocked, animationCurve = new FsmAnimationCurve { curve = Linear() }, duration = 2f, discoveredSequenceTriggerDelay = 0f });
            fsm.AddState("FirstVisit", new MapSelectGarden { garden = MapSelectGarden.GardenType.LastPlayed, animationCurve = new FsmAnimationCurve { curve = Linear() }, duration = 1f, discoveredSequenceTriggerDelay = 0f });
            fsm.AddGlobalTransition("GotoNewSequence", "SailOn");
            fsm.AddGlobalTransition("FinshLanternIsland", "FirstVisit");
            fsm.StartState = "Idle";
            return machine;
        }
    }
}
