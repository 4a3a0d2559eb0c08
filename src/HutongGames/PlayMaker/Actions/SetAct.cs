/*
 * PlayMaker action that sets the current act to a fixed value when an ActManager exists, then
 * finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class SetAct : FsmStateAction
	{
		public Act act;

		public override void Reset()
		{
			base.Reset();
		}

		public override void OnEnter()
		{
			if (SingletonMonoBehaviour<ActManager>.instance != null)
			{
				SingletonMonoBehaviour<ActManager>.instance.currentAct = act;
			}
			base.Finish();
		}
	}
}
