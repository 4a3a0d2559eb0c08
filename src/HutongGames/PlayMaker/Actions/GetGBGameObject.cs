/*
 * PlayMaker action that stores one of six fixed game objects into a GameObject variable. These are
 * a character or its controller, looked up through Character.Get, or the lantern or its
 * controller, taken from the LanternController instance. With everyFrame set, the lookup repeats
 * on each update instead of the action finishing.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Audio;

// this makes it appear in that category's folder in the actions menu
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class GetGBGameObject : FsmStateAction
	{
		public enum GBObjectType
		{
			Arina,
			ArinaController,
			Frendt,
			FrendtController,
			Lantern,
			LanternController,
		}

		public GBObjectType whichObject;
		public FsmGameObject goVariable;

		public bool everyFrame = false;

		public GetGBGameObject()
		{
		}

		public override void OnEnter()
		{
			UpdateGameObject();
			
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			UpdateGameObject();
			base.OnUpdate();
		}

		/// <summary>
		/// Maps the enum to its object; any unlisted value gives null. Each case dereferences its
		/// lookup directly, so the character or the instance must exist when this runs.
		/// </summary>
		GameObject Get(GBObjectType obj)
		{
			switch (obj)
			{
				case GBObjectType.Arina:
					return Character.Get(CharacterIdentifier.Arina).gameObject;

				case GBObjectType.ArinaController:
					return Character.Get(CharacterIdentifier.Arina).controller.gameObject;

				case GBObjectType.Frendt:
					return Character.Get(CharacterIdentifier.Frendt).gameObject;

				case GBObjectType.FrendtController:
					return Character.Get(CharacterIdentifier.Frendt).controller.gameObject;

				case GBObjectType.Lantern:
					return LanternController.instance.lantern.gameObject;

				case GBObjectType.LanternController:
					return LanternController.instance.gameObject;
				
				default:
					return null;
			}
		}

		void UpdateGameObject()
		{
			goVariable.Value = Get(whichObject);
		}
	}
}
