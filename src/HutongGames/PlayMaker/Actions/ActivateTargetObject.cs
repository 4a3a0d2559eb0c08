/*
 * PlayMaker action that, on entering its state, sets the isActivated flag of the IActivated
 * component on the chosen object to makeActive and then finishes straight away.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Audio;

// this makes it appear in that category's folder in the actions menu
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class ActivateTargetObject : FsmStateAction
	{
		[CheckForComponent(typeof(IActivated))]
		[RequiredField]
		public FsmGameObject activated;
		
		public bool makeActive;

		public override void Reset()
		{
            makeActive = true;
			activated = null;
			base.Reset();
		}

		public override void OnEnter()
		{
			var obj = activated.Value;
			if (obj != null)
			{
				var activatedInterface = obj.GetComponent<IActivated>();
				if (activatedInterface != null)
				{
					activatedInterface.isActivated = makeActive;
				}
				else
				{
					// The object is set but has no IActivated component: only a warning is logged,
					// and the action still finishes.
					Debug.LogWarningFormat(obj, "{0}.GetComponent<IActivated>() == NULL", obj.name);
				}
			}

			Finish();
		}
	}
}
