/*
 * Lays out menu garden markers along a spline and, in play mode, animates a boat from the garden
 * that was open to the garden just requested. Start looks up both gardens in gardenList, and
 * BoatMovement runs a coroutine on its SplineObject that eases the offset between the two spline
 * positions. Update gives the editor a one-shot toggle that respaces every garden.
 */
using System;
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class DemoSpreadOnSpline : MonoBehaviour
{
	public MenuGardenObject[] gardenList;
	public bool fix;

	[Header("Layout")]
	float start = 2f;
	public float spacing = 2f;

	[Header("Movement")]
	public BoatMovement boatMovement = new BoatMovement
	{
		movementCurve = AnimationCurveUtils.EaseInOut,
		duration = 2f,
	};

	void Start ()
	{
		if (Application.isPlaying)
		{
			var nextGarden = GetMenuGarden(GameLoadingScreen.lastGardenRequested);  // the allocated garden
			var lastGarden = GetMenuGarden(GameLoadingScreen.previouslyLoadedGarden); // the garden that was open

			if (nextGarden == null) {
				// An unlisted requested garden falls back to the first entry, so gardenList must
				// hold at least one garden here.
				nextGarden = gardenList[0];
			}

			if (lastGarden == null) {
				// no previous loaded garden, animate from nothing
				boatMovement.MoveFrom(nextGarden.splinePosition.WithOffset(0f), nextGarden.splinePosition);
			} else {
				// move from old to new position
				boatMovement.MoveFrom(lastGarden.splinePosition, nextGarden.splinePosition);
			}
		}
	}	

	void Update ()
	{
		if (fix)
		{
			// The flag is cleared before respacing, so each toggle in the inspector respaces the
			// gardens once.
			fix = false;
			for (int i=0, cnt=gardenList.Length; i<cnt; ++i)
			{
				// The offset is start + spacing * i. With start 2 and spacing 2, the third garden
				// (i = 2) gets offset 6.
				gardenList[i].splinePosition = gardenList[i].splinePosition.WithOffset(start + spacing * i);
			}
		}
	}

	MenuGardenObject GetMenuGarden(GardenData garden)
	{
		foreach (var menuGarden in gardenList)
		{
			if (menuGarden.garden == garden)
			{
				return menuGarden;
			}
		}

		return null;
	}

	[Serializable]
	public struct BoatMovement
	{
		public SplineObject splineObject;
		public AnimationCurve movementCurve;
		public float delay;
		public float duration;

		public void MoveFrom(SplinePosition from, SplinePosition to)
		{
			splineObject.StartCoroutine(Move(from, to));
		}

		IEnumerator Move(SplinePosition from, SplinePosition to)
		{
			// The timer starts at -delay, so the ratio clamps to 0 until the delay passes. With
			// delay 0.5 and duration 2, the move takes about 2.5 seconds.
			var timer = -delay;
			var range = new FloatRange(from.offset, to.offset);
			while (timer < duration)
			{
				timer += Time.deltaTime;
				var ratio = movementCurve.Evaluate(Mathf.Clamp01(timer / duration));
				var offset = range.GetValue(ratio);
				// Each frame keeps the from position and changes only its offset, and the final
				// assignment after the loop snaps exactly onto the to position.
				splineObject.splinePosition = from.WithOffset(offset);
				yield return null;
			}

			splineObject.splinePosition = to;
		}
	}
}
