/*
 * PlayMaker action that copies the current act into an enum variable, leaving it unchanged when no
 * ActManager exists, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class GetCurrentAct : FsmStateAction
	{
		[ObjectType(typeof(Act))]
		public FsmEnum actValue;

		public override void Reset()
		{
			base.Reset();
		}

		public override void OnEnter()
		{
			if (SingletonMonoBehaviour<ActManager>.instance != null)
			{
				actValue.Value = SingletonMonoBehaviour<ActManager>.instance.currentAct;
			}
			base.Finish();
		}
	}
}
