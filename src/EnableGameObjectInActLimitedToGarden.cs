/*
 * Toggles a GameObject's active state, or a MonoBehaviour's enabled flag, by whether the current
 * act is listed. It checks at play-mode Start and on each act change, but acts only while the
 * current garden has the configured id.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class EnableGameObjectInActLimitedToGarden : MonoBehaviour
{
	public UnityEngine.Object target;

	public GardenID gardenId;

	public Act[] actsEnabledIn = new Act[2] { Act.Act1, Act.Act2 };

	private bool ShouldBeActive()
	{
		return SingletonMonoBehaviour<ActManager>.instance != null && ListUtils.Contains(actsEnabledIn, SingletonMonoBehaviour<ActManager>.instance.currentAct);
	}

	private void Start()
	{
		if (target == null)
		{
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
		GardenData currentGarden = GameStateManager.currentGarden;
		// Outside the matching garden, or with no current garden, the target is left as it was
		// rather than switched off.
		if (currentGarden != null && currentGarden.gardenId == gardenId)
		{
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
}
