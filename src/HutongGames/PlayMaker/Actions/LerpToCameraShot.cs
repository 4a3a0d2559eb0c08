/*
 * PlayMaker action with a duration that defaults to one second and an ease-in-out power curve. On
 * entry its timer starts at zero, and each update advances the timer by the frame time.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class LerpToCameraShot : FsmStateAction
	{
		public FsmFloat duration;
		public FsmAnimationCurve powerCurve;

		public FsmEvent onFinished;
		
		private float timer;

		public LerpToCameraShot()
		{
		}

		public override void Reset()
		{
			duration = 1.0f;
			powerCurve = new FsmAnimationCurve();
			powerCurve.curve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
			
			base.Reset();
		}

		public override void OnEnter()
		{
			timer = 0.0f;

			throw new UnityException ("Unimplemented");
		}

		public override void OnUpdate()
		{
			if (timer <= duration.Value)
			{
				timer += Time.deltaTime;

				// onFinished fires only once: after timer passes duration, the outer check fails,
				// so later updates stop counting.
				if (timer > duration.Value)
				{
					Fsm.Event(onFinished);
				}
			}
		}

		public override void OnExit()
		{
			base.OnExit();
		}
	}
}
