/*
 * PlayMaker action that on entry either creates a named stage-time block in the scene or removes
 * the block with that id for the chosen clock, then finishes at once.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class BlockTime : FsmStateAction
	{
		public enum Type
		{
			BlockTime = 0,
			UnblockTime = 1
		}

		public TimeType timeType;

		public Type type;

		public FsmFloat timeOfBock = new FsmFloat();

		public FsmBool blockForwards = false;

		public FsmString blockID = "BlockTime";

		public float softBlockTime = 0.5f;

		private Direction blockDir
		{
			get
			{
				Direction result;
				if (blockForwards.Value)
				{
					result = Direction.Forwards;
				}
				else
				{
					result = Direction.Backwards;
				}
				return result;
			}
		}

		public override void Reset()
		{
			blockID = "Block ID";
			timeOfBock = 0f;
			blockForwards = false;
			type = Type.BlockTime;
			base.Reset();
		}

		private float GetTimeOfBlock()
		{
			return timeOfBock.Value;
		}

		public override void OnEnter()
		{
			if (type == Type.BlockTime)
			{
				// The soft span, signed by the block direction's multiplier, is added to the set
				// time; its unsigned length goes in as the soft width.
				float softSpan = softBlockTime * DirectionUtils.MultiplierValue(blockDir);
				StageTimeBlockers.CreateTimeBlockInScene(blockID.Value, base.Fsm.GameObject, timeType, blockDir, GetTimeOfBlock() + softSpan, softBlockTime);
			}
			else
			{
				StageTimeBlockers.RemoveTimeBlockInScene(blockID.Value, timeType);
			}
			base.Finish();
		}
	}
}
