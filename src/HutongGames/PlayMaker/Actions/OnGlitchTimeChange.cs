/*
 * Relays the AltTimeManager's static glitch-time enable and disable events to the FSM as two
 * events. OnEnter subscribes before the optional checkOnEnter step, which sends the event matching
 * AltTimeManager.IsActive so the state starts with the current mode. OnExit removes both handlers,
 * which the static events would otherwise keep.
 */
using System;
using HutongGames.PlayMaker;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class OnGlitchTimeChange : FsmStateAction
    {
        public FsmEvent onEnterGlitchTime;
        public FsmEvent onExitedGlitchTime;

        /// <summary>
        /// When this is off, nothing is sent until the mode actually changes.
        /// </summary>
        public bool checkOnEnter;

        public override void Reset()
        {
            onEnterGlitchTime = null;
            onExitedGlitchTime = null;
            base.Reset();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            AltTimeManager.OnEnabledGlitchTime += AltTimeManager_OnEnabledGlitchTime;
            AltTimeManager.OnDisabledGlitchTime += AltTimeManager_OnDisabledGlitchTime;
            if (checkOnEnter)
            {
                if (AltTimeManager.IsActive)
                {
                    Fsm.Event(onEnterGlitchTime);
                }
                else
                {
                    Fsm.Event(onExitedGlitchTime);
                }
            }
        }

        public override void OnExit()
        {
            AltTimeManager.OnEnabledGlitchTime -= AltTimeManager_OnEnabledGlitchTime;
            AltTimeManager.OnDisabledGlitchTime -= AltTimeManager_OnDisabledGlitchTime;
            base.OnExit();
        }

        /// <summary>
        /// Both parameters are ignored. fudgeToTime is passed by reference but left unchanged.
        /// </summary>
        private void AltTimeManager_OnDisabledGlitchTime(float endedAtTime, ref float fudgeToTime)
        {
            Fsm.Event(onExitedGlitchTime);
        }

        private void AltTimeManager_OnEnabledGlitchTime()
        {
            Fsm.Event(onEnterGlitchTime);
        }
    }
}
