/*
 * Shows or hides a GameObject, or enables a MonoBehaviour, by whether the current act is in a
 * list. It checks at Start in play mode and again on every act change.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class EnableGameObjectInAct : MonoBehaviour
{
	public UnityEngine.Object target;

	public Act[] actsEnabledIn = new Act[2] { Act.Act1, Act.Act2 };

	private bool ShouldBeActive()
	{
		return SingletonMonoBehaviour<ActManager>.instance != null && ListUtils.Contains(actsEnabledIn, SingletonMonoBehaviour<ActManager>.instance.currentAct);
	}

	private void Start()
	{
		if (target == null)
		{
			// An empty target defaults to this component's own GameObject.
			target = base.gameObject;
		}
		ActManager.OnActChanged += new Action<Act>(ActManager_OnActChanged);
		if (Application.isPlaying)
		{
			CheckToBeActive();
		}
	}

	private void OnDestroy()
	{
		ActManager.OnActChanged -= new Action<Act>(ActManager_OnActChanged);
	}

	private void ActManager_OnActChanged(Act obj)
	{
		CheckToBeActive();
	}

	private void CheckToBeActive()
	{
		// Other object types are left unchanged.
		if (target is GameObject)
		{
			(target as GameObject).SetActive(ShouldBeActive());
		}
		else if (target is MonoBehaviour)
		{
			(target as MonoBehaviour).enabled = ShouldBeActive();
		}
	}
}
