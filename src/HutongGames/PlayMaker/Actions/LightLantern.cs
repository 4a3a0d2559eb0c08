/*
 * PlayMaker action that lights an unlit lantern, reports the result through onSuccess or
 * onFailure, and then finishes. The lantern comes from a LanternHolder on the owner-default object
 * when that holder has one, otherwise from the lantern variable. An optional transform is passed
 * to the lighting call.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class LightLantern : FsmStateAction
    {
        [TitleAttribute("LanternHolder (only choose 1)")]
        [CheckForComponent(typeof(LanternHolder))]
        [Tooltip("You only need to set one of lanternHolder OR lantern")]
        public FsmOwnerDefault lanternHolder;

        [TitleAttribute("Lantern (only choose 1)")]
        [CheckForComponent(typeof(Lantern))]
        [Tooltip("You only need to set one of lanternHolder OR lantern")]
        public FsmGameObject lantern;

        public FsmBool bigLight;

        public FsmBool noEase;

        public FsmEvent onSuccess;
        public FsmEvent onFailure;

        [CheckForComponent(typeof(Transform))]
        public FsmGameObject spawnLightHereBeforeTransfer;

        public LightLantern()
        {
        }

        public override void Reset()
        {
            base.Reset();
        }

        Lantern GetLantern()
        {

            var holder = this.lanternHolder.GetOwnerComponent<LanternHolder>(this);
            // A holder with a lantern wins. Otherwise the lantern variable is used, which gives
            // null when it is unset or lacks the component.
            if (holder != null && holder.HasLantern())
            {
                return holder.lantern;
            }
            else
            {
                return this.lantern.GetComponent<Lantern>();
            }
        }

        public override void OnEnter()
        {
            var lantern = GetLantern();
            // A missing lantern or one that is already lit counts as failure.
            if (lantern != null && lantern.IsLit() == false)
            {
                Transform lightPoint = null;
                if (spawnLightHereBeforeTransfer != null)
                {
                    lightPoint = spawnLightHereBeforeTransfer.GetComponent<Transform>();
                }

                // bigLight takes precedence over noEase; when both are false, the plain Light call
                // is used.
                if (bigLight.Value)
                {
                    lantern.BigLight(lightPoint);
                }
                else if (noEase.Value)
                {
                    lantern.LightNoEase(lightPoint);
                }
                else
                {
                    lantern.Light(lightPoint);
                }

                Fsm.Event(onSuccess);
            }
            else
            {
                Fsm.Event(onFailure);
            }

            Finish();
        }
    }
}
