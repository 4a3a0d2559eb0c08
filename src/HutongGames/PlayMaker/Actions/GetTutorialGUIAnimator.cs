/*
 * PlayMaker action that finds the object tagged TutorialGUI and copies the object created by its
 * CreatePlatformControllerGUI into a GameObject variable, then finishes.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// this makes it appear in that category's folder in the actions menu
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class GetTutorialGUIAnimator : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmGameObject tutorialGUIAnimator;
		
		public GetTutorialGUIAnimator()
		{
		}
		
		public override void OnEnter()
		{
			GameObject tutorial = GameObject.FindGameObjectWithTag("TutorialGUI");
			if (tutorial != null)
			{
				CreatePlatformControllerGUI createControllerGUI = tutorial.GetComponent<CreatePlatformControllerGUI>();
				// A missing tagged object, component or variable leaves the variable unchanged; it
				// is not cleared.
				if (createControllerGUI != null && tutorialGUIAnimator != null)
				{
					tutorialGUIAnimator.Value = createControllerGUI.created;
				}
			}
			Finish();
		}
	}
}
