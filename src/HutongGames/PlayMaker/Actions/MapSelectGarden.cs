/*
 * Chooses a garden, either the one already selected or one derived from the player's saved
 * progression, optionally moves that choice by a step offset, and asks the level input controller
 * to animate the selection to it. OnEnter resolves the garden through the static GetGarden
 * overloads and can schedule a delayed discovery check on that same garden object. When
 * waitForFinish is set, the action stays running until the input controller's static
 * OnArrivedAtNewSequence event fires. OnExit always removes that handler.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class MapSelectGarden : FsmStateAction
    {
        /// <summary>
        /// Selected keeps the input controller's current selection. The other values each read one
        /// progression field.
        /// </summary>
        public enum GardenType
        {
            Selected,
            LastPlayed,
            LastDiscovered,
            HighestUnlocked,
            HighestCompleted
        }

        public GardenType garden;
        /// <summary>
        /// The curve and duration are passed unchanged to SelectNewGarden to shape the move.
        /// </summary>
        public FsmAnimationCurve animationCurve;
        public float duration;

        public bool waitForFinish;
        /// <summary>
        /// A nonzero value steps from the resolved garden's id through
        /// GardenUtils.GetGardenPlusOffset. Zero returns the resolved garden itself.
        /// </summary>
        public FsmInt offset = 0;
        /// <summary>
        /// A negative value turns off the discovery check. With 0 or more, for example 1.5,
        /// CheckToDiscoverLevel is queued on the chosen garden 1.5 seconds after entry.
        /// </summary>
        public float discoveredSequenceTriggerDelay = -1f;

        public override void Reset()
        {
            garden = GardenType.Selected;
            discoveredSequenceTriggerDelay = -1f;
            base.Reset();
        }

        public override void OnEnter()
        {
            // The garden is resolved once, so the selection and the delayed discovery check work
            // on the same object.
            var gard = GetGarden(garden, offset.Value);
            GameLevelsManager.instance.inputController.SelectNewGarden(gard, animationCurve.curve, duration);
            if (discoveredSequenceTriggerDelay >= 0f)
            {
                CoroutineRunner.DoAfterDelay(discoveredSequenceTriggerDelay, () => { gard.CheckToDiscoverLevel(); });
            }

            if (waitForFinish)
            {
                // The event is static, so the subscription has to be removed in OnExit.
                GameLevelsInputController.OnArrivedAtNewSequence += GameLevelsInputController_OnArrivedAtNewSequence;
            }
            else
            {
                Finish();
            }
        }

        public override void OnExit()
        {
            // This runs even when nothing was subscribed. Removing a handler that was never added
            // leaves a C# event unchanged.
            GameLevelsInputController.OnArrivedAtNewSequence -= GameLevelsInputController_OnArrivedAtNewSequence;
            base.OnExit();
        }

        /// <summary>
        /// The arrived garden is not checked. Any arrival finishes the action.
        /// </summary>
        private void GameLevelsInputController_OnArrivedAtNewSequence(GardenReferenceObject obj)
        {
            Finish();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        /// <summary>
        /// Selected breaks out to the final return. HighestUnlocked takes the highest completed id
        /// and passes it through GardenUtils.GetNextGarden.
        /// </summary>
        public static GardenReferenceObject GetGarden(GardenType g)
        {
            switch (g)
            {
                case GardenType.Selected:
                    break;
                case GardenType.LastPlayed:
                    var lp = Progression.activePlayerData.gameProgression.LastLevelPlayed;
                    return GameLevelsManager.instance.GetGardenWithId(lp);
                case GardenType.LastDiscovered:
                    var ld = Progression.activePlayerData.gameProgression.HighestLevelDiscovered;
                    return GameLevelsManager.instance.GetGardenWithId(ld);
                case GardenType.HighestUnlocked:
                    var hU = Progression.activePlayerData.gameProgression.HighestLevelCompleted;
                    var next = GardenUtils.GetNextGarden(hU);
                    return GameLevelsManager.instance.GetGardenWithId(next);
                case GardenType.HighestCompleted:
                    var hC = Progression.activePlayerData.gameProgression.HighestLevelCompleted;
                    return GameLevelsManager.instance.GetGardenWithId(hC);
            }

            return GameLevelsManager.instance.inputController.selectedGarden;
        }

        public static GardenReferenceObject GetGarden(GardenType g, int offset)
        {
            var result = GetGarden(g);
            if (offset != 0)
            {
                // When the offset is nonzero, result.garden is dereferenced, so the base lookup
                // has to return a garden.
                var offsetSelection = GardenUtils.GetGardenPlusOffset(result.garden.gardenId, offset);
                var garden = GameLevelsManager.instance.GetGardenWithId(offsetSelection);
                return garden;
            }
            else
            {
                return result;
            }
        }
    }
}
