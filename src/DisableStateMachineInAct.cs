/*
 * Disables a PlayMaker state machine once the configured act is current, checking at Start and on
 * every act change; it never turns it back on.
 */
using UnityEngine;

public class DisableStateMachineInAct : MonoBehaviour
{
	[DefaultSelf(PropertyFlags.DISABLED)]
	public PlayMakerFSM stateMachine;

	public Act act = Act.Act6;

	private void Start()
	{
		ActManager.OnActChanged += new System.Action<Act>(this.CheckStateForAct);
		CheckStateForAct(SingletonMonoBehaviour<ActManager>.instance.currentAct);
	}

	private void OnDestroy()
	{
		ActManager.OnActChanged -= new System.Action<Act>(this.CheckStateForAct);
	}

	private void CheckStateForAct(Act currentAct)
	{
		if (act == currentAct)
		{
			stateMachine.enabled = false;
		}
	}
}
