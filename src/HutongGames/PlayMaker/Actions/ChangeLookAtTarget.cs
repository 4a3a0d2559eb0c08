/*
 * PlayMaker action that retargets a SplineLookatHelper, setting its lookAt character to Unknown
 * and its lookAt transform to the chosen object's transform, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Audio;

// this makes it appear in that category's folder in the actions menu
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class ChangeLookAtTarget : FsmStateAction
	{
		[RequiredField]
		public FsmGameObject lookAtTarget;

		[RequiredField]
		public FsmGameObject lookAtHelper;

		public ChangeLookAtTarget()
		{
		}

		public override void Reset()
		{
			lookAtTarget = new FsmGameObject();
			lookAtHelper = new FsmGameObject();
		}

		public override void OnEnter()
		{
			var helper = default(SplineLookatHelper);
			var target = default(Transform);

			if (lookAtHelper != null && lookAtHelper.Value != null)
			{
				helper = lookAtHelper.GetComponent<SplineLookatHelper>();
			}

			if (lookAtTarget != null && lookAtTarget.Value != null)
			{
				target = lookAtTarget.Value.transform;
			}

			// Both the helper component and the target transform are required. If either field is
			// unset, or the helper object lacks the component, an error naming the owner is logged
			// and nothing changes.
			if (helper != null && target != null)
			{
				helper.lookAt.lookAtWho = CharacterIdentifier.Unknown;
				helper.lookAt.lookAtWhat = target;
			}
			else
			{
				Debug.LogErrorFormat(Owner, "SplineLookatHelper or Transform was null on {0}", Owner.name);
			}

			Finish();
		}
	}
}
