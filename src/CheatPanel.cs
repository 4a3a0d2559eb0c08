/*
 * Each time the parent is about to show, reveals the cheat canvas only if the highest completed
 * level is the finale garden; always hidden in the China build.
 */
using UnityEngine;

public class CheatPanel : MonoBehaviour
{
    public CanvasGroup canvas;
	public CanvasGroupShowHideAnimator parentCanvas;

    private void Start()
    {
	    parentCanvas.OnWillShow += ParentCanvas_OnWillShow;
	}

	void ParentCanvas_OnWillShow()
	{
		if (DemoBuildData.IsChinaBuild)
		{
			canvas.gameObject.SetActive(false);
			return;
		}
		
		canvas.gameObject.SetActive(Progression.activePlayerData.gameProgression.HighestLevelCompleted ==
		                            GardenID.S20G3_Finale_G3);
	}
}
