/*
 * Keeps the current act in a scene singleton and announces each change to C# listeners and, by the
 * act's name, to every PlayMaker state machine.
 */
using System;
using UnityEngine;

public class ActManager : SingletonMonoBehaviour<ActManager>
{
	[NonSerialized]
	private Act _currentAct;

	public Act currentAct
	{
		get
		{
			return _currentAct;
		}
		set
		{
			if (value != _currentAct)
			{
				SetAct(value);
			}
		}
	}

	[field: NonSerialized]
	public static event Action<Act> OnActChanged;

	public void Start()
	{
		// Announces the starting act once, since it never went through the setter.
		SetAct(_currentAct);
	}

	private void SetAct(Act newAct)
	{
		_currentAct = newAct;
		EventExtensions.CallSafe(ActManager.OnActChanged, _currentAct);
		PlayMakerFSM.BroadcastEvent(_currentAct.ToString());
	}
}
