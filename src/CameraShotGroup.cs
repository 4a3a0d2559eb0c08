/*
 * Serializable array of CameraShots with lookup by name or by uniqueID, plus a pass that renames
 * empty or repeated shot names. A name lookup returns null silently, while an ID lookup logs an
 * error before returning null.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraShotGroup
{
	public CameraShot GetCameraShot(string name)
	{
		// When names repeat, the first matching entry wins.
		for (int i = 0; i < this.shots.Length; i++)
		{
			if (this.shots[i].name == name)
			{
				return this.shots[i];
			}
		}
		return null;
	}

	public CameraShot GetCameraShot(int uniqueID)
	{
		for (int i = 0; i < this.shots.Length; i++)
		{
			if (this.shots[i].uniqueID == uniqueID)
			{
				return this.shots[i];
			}
		}
		Debug.LogErrorFormat("Snapshot with id: {0} NOT FOUND", new object[]
		{
			uniqueID
		});
		return null;
	}

	/// <summary>
	/// Returns the first candidate that no existing name contains as a substring, so a shot named
	/// "Alfie" blocks "Alf". If every candidate is taken, it falls back to "Cam" plus the array
	/// length, for example "Cam9" for nine shots.
	/// </summary>
	private string GetUnusedName()
	{
		string[] candidates = new string[]
		{
			"Alf",
			"Brad",
			"Cat",
			"Don",
			"Ed",
			"Fred",
			"Gary",
			"Harry"
		};
		foreach (string candidate in candidates)
		{
			bool isUsed = false;
			foreach (CameraShot cameraShot in this.shots)
			{
				if (cameraShot != null && !string.IsNullOrEmpty(cameraShot.name) && cameraShot.name.Contains(candidate))
				{
					isUsed = true;
					break;
				}
			}
			if (!isUsed)
			{
				return candidate;
			}
		}
		return "Cam" + this.shots.Length;
	}

	/// <summary>
	/// Walks the shots in order. A shot with an empty name, or with a name equal to an earlier
	/// shot's, gets a name from GetUnusedName. Entries must be non-null.
	/// </summary>
	public void FixCameraNames()
	{
		for (int i = 0; i < this.shots.Length; i++)
		{
			if (string.IsNullOrEmpty(this.shots[i].name))
			{
				this.shots[i].name = this.GetUnusedName();
			}
			else
			{
				for (int j = 0; j < i; j++)
				{
					if (this.shots[j].name == this.shots[i].name)
					{
						this.shots[i].name = this.GetUnusedName();
						break;
					}
				}
			}
		}
	}

	public CameraShot[] shots = new CameraShot[0];
}
