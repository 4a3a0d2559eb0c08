/*
 * Each update, compares the Animator's current state on layer 0 with stateName and fires
 * equalEvent on a match or notEqualEvent otherwise. Nothing fires while either is null.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class AnimatorStateEvent : FsmStateAction
{
	public Animator animator;
	public string stateName;

	public FsmEvent equalEvent;
	public FsmEvent notEqualEvent;

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (animator != null && stateName != null)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName))
			{
				Fsm.Event(equalEvent);
			}
			else
			{
				Fsm.Event(notEqualEvent);
			}
		}
	}
}
