/*
 * PlayMaker action that compares one enum variable with a second variable, or with the current act
 * when testCurrentAct is set and an ActManager exists. It then sends the equal or different event
 * and finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class TestAct : FsmStateAction
	{
		[ObjectType(typeof(Act))]
		public FsmEnum actValue;

		[ObjectType(typeof(Act))]
		public FsmEnum testValue;

		public bool testCurrentAct;

		public FsmEvent actEqual;

		public FsmEvent actDifferent;

		public override void OnEnter()
		{
			Act act = (Act)testValue.Value;
			if (testCurrentAct && SingletonMonoBehaviour<ActManager>.instance != null)
			{
				act = SingletonMonoBehaviour<ActManager>.instance.currentAct;
			}
			if ((Act)actValue.Value == act)
			{
				base.Fsm.Event(actEqual);
			}
			else
			{
				base.Fsm.Event(actDifferent);
			}
			base.Finish();
		}
	}
}
