/*
 * Positions the stars of a constellation and redraws the lines between them. Each star's local
 * position is its captured original scaled by a curve value, and each star has its own random seed
 * that blends between two curves. Its Animator is also told whether to show as activated or
 * hidden. LateUpdate runs every frame: it places the stars first and then redraws the lines, so
 * the lines follow the moved stars. In edit mode at full scale it instead captures the stars'
 * current positions as their originals and assigns any missing seeds.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class ConstellationStarLines : MonoBehaviour
{
	[Serializable]
	public struct TransformPositionPair
	{
		public Transform star;

		public Vector3 originalPosition;

		[RandomValue(PropertyFlags.DISABLED)]
		public float randomSeed;

		[RandomValue(PropertyFlags.DISABLED)]
		public float randomSeed_Activate;

		/// <summary>
		/// Sets the star to value times its captured position, so 0 puts it on the parent's origin
		/// and 1 puts it back where it was captured.
		/// </summary>
		public void UpdatePosition(float value)
		{
			if (star != null)
			{
				star.localPosition = originalPosition * value;
			}
		}
	}

	[Serializable]
	public struct LineRendererPair
	{
		[SerializeField]
		private LineRenderer _renderer;

		[SerializeField]
		private ConstellationLineData _data;

		public LineRenderer renderer => _renderer;

		public ConstellationLineData data => _data;

		public LineRendererPair(LineRenderer renderer, ConstellationLineData data)
		{
			_renderer = renderer;
			_data = data;
		}
	}

	[Serializable]
	public struct LinePair
	{
		public Transform A;

		public Transform B;

		public ConstellationLineData data;

		public LineRenderer renderer;

		public int lineIndex;

		/// <summary>
		/// Unity's overloaded null check also treats destroyed objects as null, so pairs whose
		/// stars were deleted count as invalid.
		/// </summary>
		public bool IsInvalid()
		{
			return data == null || A == null || A.gameObject == null || B == null || B.gameObject == null;
		}

		/// <summary>
		/// Ignores order: returns true when (a, b) equals (A, B) or (B, A).
		/// </summary>
		public bool Match(Transform a, Transform b)
		{
			if (!(a == A) || !(b == B))
			{
				if (a == B)
				{
					return b == A;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes this pair into slots lineIndex and lineIndex+1 of a renderer that may hold many
		/// pairs. It grows positionCount when needed but never shrinks it; for example, lineIndex 4
		/// needs at least 6 points. The positions are local, so world space is switched off.
		/// </summary>
		public void UpdateLines()
		{
			if (renderer.positionCount < lineIndex + 2)
			{
				renderer.positionCount = lineIndex + 2;
			}
			renderer.SetPosition(lineIndex, A.localPosition);
			renderer.SetPosition(lineIndex + 1, B.localPosition);
			renderer.useWorldSpace = false;
		}
	}

	[DefaultChildNamedAttribute("Container", DefaultChildNamedAttribute.MatchType.CONTAINS)]
	public Transform lineContainer;

	public float starActivateMaterialValue = 0.1f;

	public bool newRandomSeed;

	public AnimationCurve upperCurve = AnimationCurveUtils.Linear;

	public AnimationCurve lowerCurve = AnimationCurveUtils.Linear;

	public bool hideStars;

	[CompactStructAttribute(LabelTypes.All)]
	public TransformPositionPair[] stars;

	[SerializeField]
	[Range(0f, 1f)]
	private float scale;

	[RangeAttribute(0f, 1f)]
	public float lerpMaterialValue = 1f;

	[NonSerialized]
	private bool wasEditing;

	[SerializeField]
	[HideInInspector]
	private int previousHash;

	[SerializeField]
	[HideInInspector]
	public LinePair[] pairs = new LinePair[0];

	/// <summary>
	/// Blends the two curves at value by the star's seed. For example, lower 0.2, upper 0.6 and
	/// seed 0.25 give 0.3, which spreads the stars between the curves.
	/// </summary>
	public float GetCurveValue(float value, float randomPercent)
	{
		return Mathf.Lerp(lowerCurve.Evaluate(value), upperCurve.Evaluate(value), randomPercent);
	}

	private void Start()
	{
	}

	private void LateUpdate()
	{
		// In play mode, or while scale is below 0.99, stars animate from their stored originals.
		// Otherwise the editor is at full scale, and the current positions become the originals.
		if (Application.isPlaying || scale < 0.99f)
		{
			wasEditing = false;
			UpdatePositions(scale);
		}
		else
		{
			// On entering the edit state, scale is set to 1 once so the stars sit at full
			// positions before they are captured.
			if (!wasEditing)
			{
				wasEditing = true;
				scale = 1f;
				UpdatePositions(scale);
			}
			for (int i = 0; i < stars.Length; i++)
			{
				if (stars[i].star != null)
				{
					if (newRandomSeed)
					{
						stars[i].randomSeed = 0f;
						stars[i].randomSeed_Activate = 0f;
					}
					// A seed of 0 or less means unassigned. Setting newRandomSeed zeroes every
					// seed so that all are rolled again this frame.
					if (stars[i].randomSeed <= 0f)
					{
						stars[i].randomSeed = UnityEngine.Random.value;
						stars[i].randomSeed_Activate = UnityEngine.Random.Range(0.2f, 0.8f);
					}
					stars[i].originalPosition = stars[i].star.localPosition;
				}
			}
			newRandomSeed = false;
		}
		RedrawLines();
	}

	private void UpdatePositions(float value)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			TransformPositionPair starPair = stars[i];
			starPair.UpdatePosition(GetCurveValue(value, stars[i].randomSeed));
			Animator animator = (starPair.star != null) ? starPair.star.GetComponent<Animator>() : null;
			if (animator != null)
			{
				// Outside play mode an Animator may not be bound yet. Rebinding it lets the
				// SetBool calls below take effect.
				if (!Application.isPlaying && (!animator.isInitialized || !animator.hasBoundPlayables))
				{
					animator.Rebind();
				}
				// Each star turns on at its own material value. For example, with an activate seed
				// of 0.3 and a threshold of 0.1, lerpMaterialValue must exceed about 0.33.
				animator.SetBool("Activated", lerpMaterialValue * stars[i].randomSeed_Activate > starActivateMaterialValue);
				animator.SetBool("Hide", hideStars);
			}
		}
	}

	private void RedrawLines()
	{
		for (int i = 0; i < pairs.Length; i++)
		{
			LinePair linePair = pairs[i];
			if (linePair.renderer != null)
			{
				ScreenSpaceLines screenSpaceLines = linePair.renderer.GetComponent<ScreenSpaceLines>();
				// The line material value is written only when it differs.
				if (!MathUtils.Almost(screenSpaceLines.lerpMaterialValue, lerpMaterialValue, float.Epsilon))
				{
					screenSpaceLines.lerpMaterialValue = lerpMaterialValue;
				}
				linePair.UpdateLines();
			}
		}
	}
}
