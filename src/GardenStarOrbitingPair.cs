/*
 * Drives one constellation star made of two OrbitingStar parts, a dot and a bubble, plus an
 * Animator. SetState records the star's StarState and turns it into animator parameters: a bool
 * for done or undiscovered, and a trigger for each kind of reveal. Rotation, rotation enabling and
 * collapse are passed on to whichever parts are present. The class also swaps a snapshot object
 * under attachSnapshotObjectHere and reports to GardenConstellation when its completion animation
 * allows.
 */
using UnityEngine;



public class GardenStarOrbitingPair : MonoBehaviour
{
	public enum StarState { Undiscovered, Revealing, Revealing_Quick, PreviouslyDone }

	public OrbitingStar dot;
	public OrbitingStar bubble;
	[DefaultSelf(PropertyFlags.DISABLED)] public Animator animator;
	[AnimatorParamater(AnimatorControllerParameterType.Trigger, "DoReveal")] public int triggerDoReveal;
	[AnimatorParamater(AnimatorControllerParameterType.Trigger, "DoQuickReveal")] public int triggerDoPreSnapshotReveal;
	[AnimatorParamater(AnimatorControllerParameterType.Bool)] public int boolAnimatorIsComplete;
	[AnimatorParamater(AnimatorControllerParameterType.Bool, "Focused")] public int boolIsCameraFocused;
	[AnimatorParamater(AnimatorControllerParameterType.Bool)] public int boolAnimatorIsCollapsing;

	public Transform attachSnapshotObjectHere;

	[ConstInEditor] public Animator snapshotExplosionAnimator;

	[ConstInEditor] public GameObject createdSnapshotObject;

	[SerializeField]
	private StarState _currentState;
	public StarState currentState
	{
		get { return _currentState; }
		// The setter skips SetState when the value is unchanged, so repeated assignment does not
		// re-fire reveal triggers; calling SetState directly always sets the animator parameters.
		set { if (_currentState != value) { SetState(value); } }
	}

	public void SetRotation(float rotation)
	{
		if (dot)
		{
			dot.SetRotation(rotation);
		}
		if (bubble)
		{
			bubble.SetRotation(rotation);
		}
	}

	public bool rotationEnabled
	{
		// Reads only the dot, so with no dot it reports false even if the bubble is rotating.
		get { return dot != null && dot.rotationEnabled; }
		set
		{
			if (dot)
			{
				dot.rotationEnabled = value;
			}
			if (bubble)
			{
				bubble.rotationEnabled = value;
			}
		}
	}

	public void Collapse(OrbitingStar.SpeedUpData data)
	{
		if (dot)
		{
			dot.Collapse(data);
		}
		if (bubble)
		{
			bubble.Collapse(data);
		}
		AnimationUtils.SafeSetBool(animator, boolAnimatorIsCollapsing, true);
	}

	public void Update()
	{
		// A disabled or inactive bubble gets no LateUpdate, so its angle is advanced here to keep
		// it in step with the dot while hidden.
		if (!bubble.isActiveAndEnabled)
		{
			bubble.UpdateRotationWhileDisabled();
		}
	}

	public void SetFocused(bool focused)
	{
		AnimationUtils.SafeSetBool(animator, boolIsCameraFocused, focused);
	}

	public void SetState(StarState state)
	{
		_currentState = state;
		switch (state)
		{
		case StarState.PreviouslyDone:
			AnimationUtils.SafeSetBool(animator, boolAnimatorIsComplete, true);
			break;
		case StarState.Revealing:
			AnimationUtils.SafeSetTrigger(animator, triggerDoReveal);
			break;
		case StarState.Revealing_Quick:
			AnimationUtils.SafeSetTrigger(animator, triggerDoPreSnapshotReveal);
			break;
		case StarState.Undiscovered:
			AnimationUtils.SafeSetBool(animator, boolAnimatorIsComplete, false);
			break;
		}
	}

	public void AllowConstellationCompletion()
	{
		// Hands this pair to the GardenConstellation singleton to mark its constellation animation
		// as finished.
		GardenConstellation.instance.FinishedConstellationAnimation(this);
	}

	public void AssignPrefab(GameObject prefab)
	{
		if (prefab == null || attachSnapshotObjectHere == null)
		{
			Debug.LogErrorFormat(this, "{0}.AssignPrefab({1}) attach:{2}", name, !prefab ? "null" : prefab.name, !attachSnapshotObjectHere ? "null" : attachSnapshotObjectHere.name);
			return;
		}
		// Any previous snapshot is destroyed immediately before the new one is created, so
		// repeated calls replace the snapshot object rather than stacking copies.
		if(createdSnapshotObject != null)
		{
			DestroyImmediate(createdSnapshotObject.gameObject);
		}

		createdSnapshotObject = GameObjectUtils.CreateFromPrefab(prefab, attachSnapshotObjectHere);
	}

	public void SendSnapshotExplosionTrigger(string trigger)
	{
		snapshotExplosionAnimator.SetTrigger(trigger);
	}
}
