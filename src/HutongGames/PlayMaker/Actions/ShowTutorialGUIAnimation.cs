/*
 * On enter, shows the chosen tutorial on every live InteractiveTutorialGUI and subscribes so that
 * GUIs created later while the state is active show it too. On exit it hides all GUIs when
 * hideOnExit is set and removes the subscription.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class ShowTutorialGUIAnimation : FsmStateAction
	{
		public InteractiveTutorialGUI.TutorialToShow showTutorial;
		public bool hideOnExit = true;

		public override void OnEnter ()
		{
			InteractiveTutorialGUI.OnNewTutorialGUICreated += InteractiveTutorialGUI_OnNewTutorialGUICreated;
			
			Show(showTutorial);
		}

		public override void OnExit ()
		{
			if (hideOnExit)
			{
				// Hide acts on every GUI instance, not only those this action showed.
				Hide();
			}
			
			base.OnExit ();
			
			InteractiveTutorialGUI.OnNewTutorialGUICreated -= InteractiveTutorialGUI_OnNewTutorialGUICreated;
		}

		void Hide() {
			foreach (InteractiveTutorialGUI gui in InteractiveTutorialGUI.instances) 
			{
				// Unity's null check also skips destroyed objects still held in the list.
				if (gui != null)
				{
					gui.Hide ();
				}
			}
		}

		void Show(InteractiveTutorialGUI.TutorialToShow showTutorial) {
			foreach (InteractiveTutorialGUI gui in InteractiveTutorialGUI.instances) 
			{
				if (gui != null)
				{
					gui.Show (showTutorial);
				}
			}
		}
		
		void InteractiveTutorialGUI_OnNewTutorialGUICreated(InteractiveTutorialGUI tutorialGUI)
		{
			tutorialGUI.Show(showTutorial);
		}
	}
}
