/*
 * Two PlayMaker debug actions that finish as soon as they are entered and have no runtime effect.
 * Their only work is editor validation: ErrorCheck reports an error while the assigned
 * FsmGameObject or FsmObject variable, or its current value, is null.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Debug)] 
	[Tooltip("Tests if a GameObject Variable has a null value. E.g., If the FindGameObject action failed to find an object.")]
	public class ErrorIfGameObjectNull : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("The GameObject variable to test.")]
		public FsmGameObject gameObject;
		
		
		public override void Reset()
		{
			gameObject = null;
		}

		public override void OnEnter()
		{
			Finish();
		}

		public override string ErrorCheck()
		{
			// A missing variable and a variable holding null both count as an error; otherwise the
			// base check's result is returned.
			if (gameObject == null || gameObject.Value == null)
			{
				return string.Format("{0} has a null GameObject which should not be allowed!", Owner);
			}
			return base.ErrorCheck();
		}
	}

	[ActionCategory(ActionCategory.Debug)]
	[Tooltip("Tests if a GameObject Variable has a null value. E.g., If the FindGameObject action failed to find an object.")]
	public class ErrorIfObjectNull : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("The GameObject variable to test.")]
		public FsmObject fsmObject;

		public override void Reset()
		{
			fsmObject = null;
		}

		public override void OnEnter()
		{
			// Finishes on entry so the state moves straight on; the null test lives only in
			// ErrorCheck.
			Finish();
		}

		public override string ErrorCheck()
		{
			if (fsmObject == null || fsmObject.Value == null)
			{
				return string.Format("{0} has a null Object which should not be allowed!", Owner);
			}
			return base.ErrorCheck();
		}
	}
}
