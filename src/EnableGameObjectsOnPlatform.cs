/*
 * At Start, activates objectsToEnable and deactivates objectsToDisable if the running platform is
 * in onPlatforms; otherwise nothing changes.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class EnableGameObjectsOnPlatform : MonoBehaviour
{
	public GameObject[] objectsToEnable;
	public GameObject[] objectsToDisable;
	public RuntimePlatform[] onPlatforms = new RuntimePlatform[0];

	/// <summary>
	/// Returns Application.platform, so the second check in Start always matches the first.
	/// </summary>
	public RuntimePlatform editorPlatform {
		get {
			return Application.platform;
		}
	}

	public void Start()
	{
		if (onPlatforms.Contains(Application.platform) || onPlatforms.Contains(editorPlatform))
		{
			foreach (var go in objectsToEnable)
			{
				if (go != null) {
					go.SetActive(true);
				}
			}
			foreach (var go in objectsToDisable)
			{
				if (go != null) {
					go.SetActive(false);
				}
			}
		}
	}
}
