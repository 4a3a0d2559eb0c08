/*
 * PlayMaker action that copies the arrival time of a map garden into a float variable. The garden
 * is chosen by GardenType and defaults to the selected one. The time is refreshed on every update
 * unless everyFrame is off, in which case it is set once and the action finishes.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class GetMapGardenTime : FsmStateAction
    {
        public MapSelectGarden.GardenType garden = MapSelectGarden.GardenType.Selected;

        public FsmFloat gardenTimeVariable;

        public bool everyFrame = true;

        public GetMapGardenTime()
        { }

        public override void Reset()
        {
            garden = MapSelectGarden.GardenType.Selected;
            base.Reset();
        }

        public override void OnEnter()
        {
            UpdateTimeVar();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            UpdateTimeVar();
            base.OnUpdate();
        }

        void UpdateTimeVar()
        {
            gardenTimeVariable.Value = MapSelectGarden.GetGarden(garden).arrivalTime;
        }
    }

}
