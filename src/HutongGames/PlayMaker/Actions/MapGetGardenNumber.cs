/*
 * PlayMaker action that writes the chosen map garden's ID, cast to its integer value, into an int
 * variable; the garden defaults to the selected one. With everyFrame, which is false by default,
 * the value is rewritten each update instead of the action finishing.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class MapGetGardenNumber : FsmStateAction
	{
		public MapSelectGarden.GardenType garden = MapSelectGarden.GardenType.Selected;
		
		public FsmInt assignVariable; 
		
		public bool everyFrame;
		
		public MapGetGardenNumber()
		{}
		
		public override void Reset()
		{
            garden = MapSelectGarden.GardenType.Selected;
            base.Reset();
		}
		
		public override void OnEnter()
		{
			assignVariable.Value = (int)MapSelectGarden.GetGarden(garden).garden.gardenId;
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
			assignVariable.Value = (int)MapSelectGarden.GetGarden(garden).garden.gardenId;
		}
	}

}
