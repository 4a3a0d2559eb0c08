/*
 * Each frame sets a wrapped target's activation: in play mode from whether the current act is in a
 * list, in edit mode from a fixed flag.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ActivateInAct : MonoBehaviour, IEqualityComparer<Act>
{
	public ActivatedGameObject target;

	public bool activatedInEditMode;

	public Act[] actsEnabledIn = new Act[2] { Act.Act1, Act.Act2 };

	public bool Equals(Act x, Act y)
	{
		return x == y;
	}

	public int GetHashCode(Act act)
	{
		return (int)act;
	}

	private bool ShouldBeActive()
	{
		if (Application.isPlaying)
		{
			// This component serves as the Act comparer; with no ActManager the target is
			// deactivated.
			return SingletonMonoBehaviour<ActManager>.instance != null && ListUtils.Contains(actsEnabledIn, SingletonMonoBehaviour<ActManager>.instance.currentAct, this);
		}
		return activatedInEditMode;
	}

	private void Start()
	{
		if (target.activated == null)
		{
			target.SetTarget(GetComponent<IActivated>());
		}
	}

	private void Update()
	{
		target.isActivated = ShouldBeActive();
	}
}
