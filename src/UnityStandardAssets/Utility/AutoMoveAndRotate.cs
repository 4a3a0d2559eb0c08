/*
 * Moves and rotates its transform each frame at set rates per second, updated through a central
 * update manager rather than Unity's own Update. OnEnable adds it to the update or late-update
 * list, and each DoCentralUpdate multiplies both rates by the delta of the chosen time type and by
 * the multiplier. With horizontal input on, the camera-pan input takes the place of that delta, so
 * the input drives the motion instead of time.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class AutoMoveAndRotate : CentralUpdatedBehaviour
	{
		public Vector3andSpace moveUnitsPerSecond;

		public Vector3andSpace rotateDegreesPerSecond;

		public bool ignoreTimescale;

		public float multiplier = 1f;

		public bool useHorizontalInput;

		public bool useLateUpdate;

		public bool resetRotationOnEnable;

		public TimeType timeType;

		public bool isRecievingInput;

		/// <summary>
		/// Decides which central list OnEnable adds this component to.
		/// </summary>
		public override UpdateType updateType => useLateUpdate ? UpdateType.LateUpdate : UpdateType.Update;

		public override void OnEnable()
		{
			if (resetRotationOnEnable)
			{
				base.transform.localRotation = Quaternion.identity;
			}
			if (updateType == UpdateType.Update)
			{
				CentralUpdateManager.AddToUpdate(this);
			}
			else
			{
				CentralUpdateManager.AddToLateUpdate(this);
			}
		}

		public override void DoCentralUpdate()
		{
			CalcTransform();
		}

		private void CalcTransform()
		{
			float deltaTime = TimeTypeUtils.GetDeltaTime(timeType);
			if (useHorizontalInput)
			{
				if (SingletonMonoBehaviour<RewiredInput>.HasInstance())
				{
					// The pan input replaces the time delta, so its sign sets the direction of
					// motion.
					deltaTime = SingletonMonoBehaviour<RewiredInput>.instance.GetCameraPanInput();
					isRecievingInput = Mathf.Abs(SingletonMonoBehaviour<RewiredInput>.instance.GetCameraPanInput()) > 0f;
				}
				else
				{
					// Without an input instance the normal time delta is kept, and a warning is
					// logged on every update.
					Debug.LogWarningFormat(this, "Cannot use horizontal input on {0} because inputmanager is null", base.name);
				}
			}
			// e.g. moveUnitsPerSecond (0, 0, 2) in Self space, with delta 0.5 and multiplier 1,
			// moves 1 unit along local forward.
			base.transform.Translate(moveUnitsPerSecond.value * deltaTime * multiplier, moveUnitsPerSecond.space);
			base.transform.Rotate(rotateDegreesPerSecond.value * deltaTime * multiplier, rotateDegreesPerSecond.space);
		}

		/// <summary>
		/// Pairs a vector with the space it is applied in; the default is local space.
		/// </summary>
		[Serializable]
		public class Vector3andSpace
		{
			public Vector3 value;

			public Space space = Space.Self;
		}
	}
}
