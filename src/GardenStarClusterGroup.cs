/*
 * Coordinates a ring of orbiting star pairs that form one constellation. Callers drive each star's
 * state: InitialiseConstellationStates marks the first N as done, TriggerMemoryObject starts a
 * reveal, and SetCameraFocused passes focus on and resets the ring's rotation. Each frame, Update
 * applies a one-shot collapse request from the collapse flag and keeps the stars evenly spaced
 * around startingRotation while not playing. It also pushes isRotating to every star.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



[ExecuteInEditMode]
public class GardenStarClusterGroup : MonoBehaviour
{
	public GardenStarOrbitingPair starPrefab;
	[ConstInEditor] public GardenStarOrbitingPair[] stars;

	public bool collapse = false;
	public bool isRotating = true;
	public OrbitingStar.SpeedUpData collapseAnim = OrbitingStar.SpeedUpData.Default;
	public Animator animator;
	[AnimatorParamater(AnimatorControllerParameterType.Trigger)]
	public int trigger_collapse;
	public float triggerDelay = 0f;
	public float startingRotation = 0f;

	public Animator cloudAnimator;
	public Animator snapshotExplosionAnimator;

	

	void Start()
	{
		SetRotating(isRotating);
	}




	void OnDestroy()
	{
	}

	public void TriggerMemoryObject(int whichIndex)
	{
		Debug.LogFormat(this, "{0}.TriggerMemoryObject({1})", name, whichIndex);

		// The last star, or any star in a demo build, uses the quick reveal, and the others use
		// the full reveal. With 5 stars, index 4 gives 4 + 1 >= 5, so it is quick.
		if (whichIndex + 1 >= stars.Length || DemoBuildData.IsDemoBuild)
		{
			stars[whichIndex].SetState(GardenStarOrbitingPair.StarState.Revealing_Quick);
		}
		else
		{
			stars[whichIndex].SetState(GardenStarOrbitingPair.StarState.Revealing);
		}
	}

	public void SetCameraFocused(bool focused)
	{
		if (focused)
		{
			ConfigureStartRotation(startingRotation);
		}

		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetFocused(focused);
		}
	}

	void Update()
	{
		if (collapse)
		{
			Collapse();
			// Cleared after use, so the inspector flag acts as a single trigger rather than
			// collapsing every frame.
			collapse = false;
		}

		if (!Application.isPlaying)
		{
			ConfigureStartRotation(startingRotation);
		}

		// Pushed to every non-null star each frame, so a change to isRotating takes effect on the
		// next frame.
		SetRotating(isRotating);
	}


	public void InitialiseConstellationStates(int numCompleted)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			if (i < numCompleted)
			{
				stars[i].SetState(GardenStarOrbitingPair.StarState.PreviouslyDone);
			}
			else
			{
				stars[i].SetState(GardenStarOrbitingPair.StarState.Undiscovered);
			}
		}
	}





	/// <summary>
	/// Reverses the normal setup: every star except goodState is marked done, and only goodState
	/// stays undiscovered.
	/// </summary>
	public void HackStatesForDemo(int goodState)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			if (i != goodState)
			{
				stars[i].SetState(GardenStarOrbitingPair.StarState.PreviouslyDone);
			}
			else
			{
				stars[i].SetState(GardenStarOrbitingPair.StarState.Undiscovered);
			}
		}
	}

	// called to 'rotate' the entire constellation
	void ConfigureStartRotation(float rotation)
	{
		// Spreads the stars evenly: with 4 stars the step is 90 degrees, so star i sits at
		// rotation + 90 * i.
		float rotationConstant = 360f / (float)stars.Length;
		for (int i = 0; i < stars.Length; i++)
		{
			if (stars[i] != null)
			{
				stars[i].SetRotation(rotation + i * rotationConstant);
			}
		}
	}

	void SetRotating(bool rotating)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			if (stars[i] != null)
			{
				stars[i].rotationEnabled = rotating;
			}
		}
	}


	public void Collapse()
	{
		for (int i = 0; i < stars.Length; i++)
		{
			if (stars[i] != null)
			{
				stars[i].Collapse(collapseAnim);
			}
		}
	}

	/// <summary>
	/// Counts the delay down by frame time before setting the trigger on the group animator. A
	/// delay of 0 or less sets it as soon as the coroutine first runs.
	/// </summary>
	IEnumerator TriggerCollapse(float delay, int animTrigger)
	{
		while (delay > 0f)
		{
			delay -= Time.deltaTime;
			yield return null;
		}

		AnimationUtils.SafeSetTrigger(animator, animTrigger);
	}



}
