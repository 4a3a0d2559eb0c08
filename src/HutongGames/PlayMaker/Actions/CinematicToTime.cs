/*
 * PlayMaker action that, on entry, pushes a stage-time cinematic built from its fields onto the
 * stage time manager. When the cinematic signals completion through its callback, the action sends
 * its finished event and finishes. Leaving the state earlier finishes the cinematic instead.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class CinematicToTime : FsmStateAction
	{
		public FsmBool doLetterbox = new FsmBool();

		public FsmFloat delay = new FsmFloat();

		public FsmFloat speed = new FsmFloat();

		[TimeDisplay]
		public FsmFloat endTime = new FsmFloat();

		public FsmAnimationCurve smoothing;

		public FsmEvent onFinishedEvent;

		private StageTimeController_Cinematic activeCinematic;

		/// <summary>
		/// Builds a fresh data value from the current variable values on every read.
		/// </summary>
		public StageTimeController_Cinematic.CinematicData data => new StageTimeController_Cinematic.CinematicData
		{
			doLetterbox = doLetterbox.Value,
			delay = delay.Value,
			speed = speed.Value,
			endTime = endTime.Value,
			smoothing = smoothing.curve
		};

		public override void Reset()
		{
			doLetterbox = true;
			delay = 0f;
			speed = 1f;
			endTime = 4f;
			smoothing = new FsmAnimationCurve();
			smoothing.curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			base.Reset();
		}

		public override void OnExit()
		{
			if (activeCinematic != null)
			{
				Debug.LogFormat("CinematicToTime.Exit()");
				activeCinematic.Finish();
				activeCinematic = null;
			}
		}

		public void EndCinematic()
		{
			if (activeCinematic != null)
			{
				// Cleared before the event, so OnExit, if reached, does not finish the cinematic
				// again.
				activeCinematic = null;
				base.Fsm.Event(onFinishedEvent);
				base.Finish();
			}
		}

		public override void OnEnter()
		{
			activeCinematic = new StageTimeController_Cinematic(data, EndCinematic);
			SingletonMonoBehaviour<StageTimeManager>.instance.PushTimeController(activeCinematic);
		}

		public override string ErrorCheck()
		{
			if (speed.Value <= 0f)
			{
				return "Speed must be > 0";
			}
			return base.ErrorCheck();
		}
	}
}
