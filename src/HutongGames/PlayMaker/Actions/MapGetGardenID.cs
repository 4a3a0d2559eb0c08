/*
 * PlayMaker action that writes the garden ID of the chosen map garden (by default the selected
 * one) into an enum variable. It writes once on entry, and again on every update when everyFrame
 * is set; everyFrame is false by default.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class MapGetGardenID : FsmStateAction
	{
		public MapSelectGarden.GardenType garden = MapSelectGarden.GardenType.Selected;
		
		public FsmEnum assignVariable; 
		
		public bool everyFrame;
		
		public MapGetGardenID()
		{}
		
		public override void Reset()
		{
            garden = MapSelectGarden.GardenType.Selected;
            base.Reset();
		}
		
		public override void OnEnter()
		{
			assignVariable.Value = MapSelectGarden.GetGarden(garden).garden.gardenId;
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnExit()
		{
			base.OnExit();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			assignVariable.Value = MapSelectGarden.GetGarden(garden).garden.gardenId;
		}
	}

}
