/*
 * Activates objectsToEnable and deactivates objectsToDisable when the current graphics quality is
 * in onGraphicsQuality, and does the reverse otherwise. This runs at Start and on every quality
 * change, and the handler is removed on destroy.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class EnableGameObjectsOnGraphicsQuality : MonoBehaviour
{
	public GameObject[] objectsToEnable;
	public GameObject[] objectsToDisable;
	public GraphicsQuality[] onGraphicsQuality;

	public void Start()
	{
		EnableOrDisableObjects();
		GraphicsQualityManager.OnQualityLevelChanged += HandleOnQualityLevelChanged;
	}

	public void OnDestroy()
	{
		GraphicsQualityManager.OnQualityLevelChanged -= HandleOnQualityLevelChanged;
	}

	void HandleOnQualityLevelChanged()
	{
		EnableOrDisableObjects();
	}

	void EnableOrDisableObjects()
	{
		// Null entries in either array are skipped.
		bool enable = onGraphicsQuality.Contains(SingletonMonoBehaviour<GraphicsQualityManager>.instance.GraphicsQuality);
		for (int i = 0; i < this.objectsToEnable.Length; i++)
		{
			if (objectsToEnable[i] != null) {
				objectsToEnable[i].SetActive(enable);
			}
		}
		for (int i = 0; i < this.objectsToDisable.Length; i++)
		{
			if (objectsToDisable[i] != null) {
				objectsToDisable[i].SetActive(!enable);
			}
		}
	}
}
