/*
 * PlayMaker action that writes into a float variable the strength a SplineMarker reports for a
 * StageTimeObjectController's spline object. Both components are looked up once on entry and
 * cached. The value is computed on entry, and again on each update while everyFrame is set; in
 * that case the action does not finish.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{

    [ActionCategory("GB")]
    public class GetControllerSweetspotStrength : FsmStateAction
    {
        [CheckForComponent(typeof(SplineMarker))]
        [RequiredField]
        public FsmOwnerDefault interactionZone;

        [CheckForComponent(typeof(StageTimeObjectController))]
        [RequiredField]
        public FsmOwnerDefault controller;

        [RequiredField]
        public FsmFloat sweetspotStrength;

        SplineMarker _marker;
        StageTimeObjectController _controller;

        /// <summary>
        /// Defaults to true, so the action keeps updating until the state exits.
        /// </summary>
        public bool everyFrame = true;

        public GetControllerSweetspotStrength()
        { }

        public override void Reset()
        {
            interactionZone = null;
            _controller = null;
            _marker = null;
            base.Reset();
        }

        public override void OnEnter()
        {
            _marker = interactionZone.GetOwnerComponent<SplineMarker>(this);
            _controller = controller.GetOwnerComponent<StageTimeObjectController>(this);

            UpdateZoneStrength();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            UpdateZoneStrength();
        }

        void UpdateZoneStrength()
        {
            if (_marker != null && _controller != null)
            {
                sweetspotStrength.Value = _marker.GetStrengthOfObject(_controller.splineObject);
            }
            else
            {
                // If either component is missing, the strength is 0 instead of an error.
                sweetspotStrength.Value = 0;
            }
        }
    }

}
