/*
 * Relays changes of a TimeAccumulator component into FSM events by adding up consecutive deltas in
 * one direction. OnEnter subscribes to OnChanged, or finishes if the component is missing, and
 * OnExit unsubscribes. A positive run resets the negative run, and the reverse is also true. An
 * event fires only when the current run reaches triggerAmount and the reported total is at least
 * minAccumulation.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker.Actions
{
    public class OnAccumulatorChanged : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(TimeAccumulator))]
        public FsmOwnerDefault accumulator;

        /// <summary>
        /// This is compared against the accumulator's total amount, not the delta.
        /// </summary>
        public float minAccumulation;

        /// <summary>
        /// Example: with 0.1, deltas of 0.04, 0.04 and 0.04 give a run of 0.12 on the third change,
        /// and the event fires. The run is not cleared after firing, so each further positive delta
        /// fires again.
        /// </summary>
        public float triggerAmount = 0.1f;

        public FsmEvent onMovedPositive;
        public FsmEvent onMovedNegative;

        private TimeAccumulator _accum;
        private float lastPosVariable;
        private float lastNegVariable;

        public override void OnEnter()
        {
            _accum = FsmHelp.GetOwnerComponent<TimeAccumulator>(accumulator, this);
            if (_accum == null)
            {
                Finish();
            }
            else
            {
                _accum.OnChanged += Accumulator_OnChanged;
            }
        }

        public override void OnExit()
        {
            if (_accum != null)
                _accum.OnChanged -= Accumulator_OnChanged;
        }

        private void Accumulator_OnChanged(float amount, float delta)
        {
            if (delta > 0.0f)
            {
                lastPosVariable = lastPosVariable + delta;
                lastNegVariable = 0;
                if (lastPosVariable >= triggerAmount && amount >= minAccumulation)
                {
                    Fsm.Event(onMovedPositive);
                }
            }
            else
            {
                lastPosVariable = 0;
                lastNegVariable = lastNegVariable + Mathf.Abs(delta);
                if (lastNegVariable >= triggerAmount && amount >= minAccumulation)
                {
                    Fsm.Event(onMovedNegative);
                }
            }
        }
    }
}
