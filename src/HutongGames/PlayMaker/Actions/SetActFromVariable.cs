/*
 * PlayMaker action that sets the current act from an enum variable when an ActManager exists, then
 * finishes; setting the same act fires nothing.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class SetActFromVariable : FsmStateAction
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
				SingletonMonoBehaviour<ActManager>.instance.currentAct = (Act)actValue.Value;
			}
			base.Finish();
		}
	}
}
