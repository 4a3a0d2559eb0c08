/*
 * A one-shot action that takes the element from the owner's InteractiveFlower elemental area and
 * calls TransferToVoid with the Transform of the toTransform object. It skips the transfer when
 * either lookup fails and always finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class TransferLightFromFlower : FsmStateAction
	{
		[RequiredField]
		[CheckForComponentAttribute(typeof(InteractiveFlower))]
		public FsmOwnerDefault 	flower;
		
		[RequiredField]
		public FsmGameObject	toTransform;
		
		private InteractiveFlower _flower;

		public override void Reset ()
		{
			flower = null;
			_flower = null;
			
			base.Reset ();
		}

		public override void OnEnter ()
		{
			_flower = FsmHelp.GetOwnerComponent<InteractiveFlower>(flower, this);
			
			Transform destination = FsmHelp.GetComponent<Transform>(toTransform);
			
			if (_flower != null && destination != null)
			{
				_flower.elementalArea.GetElement().TransferToVoid(destination);
			}
			
			Finish();
		}
		
		
	}
	
}
