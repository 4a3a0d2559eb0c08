/*
 * Keeps a StageTimeHold and a LookAtSplineControl in step for one character's look-at action.
 * UpdatePositions limits both to that character. When the tracked object belongs to the character,
 * it copies the look-at's spline placement onto the hold. It then rebuilds the hold's action list
 * from the character's in/loop/out animation pairing. There are two action layouts: one ends with
 * the out animation, optionally followed by an idle, and one stops after the loop so the character
 * can blend back into locomotion. The callsTo and respondsTo properties link two helpers as a
 * call-and-response pair and write both ends of the link.
 */
using UnityEngine;
using System.Linq;
using System;

[ExecuteInEditMode]
public class SplineLookatHelper : MonoBehaviour,IEditModeBehaviour {

	[DefaultBestChildAttribute]
	public LookAtSplineControl lookAt;
	[DefaultBestChildAttribute]
	public StageTimeHold holdPosition;
	public CharacterActionAnimationPair animPair;
	/// <summary>
	/// A negative value makes the loop action last one loop clip length instead.
	/// </summary>
	[CheckedFloat]
	public float loopDuration;
	/// <summary>
	/// Seconds spent blending into the in-animation. The in-hold and out actions subtract it from
	/// their clip length, so the in stage still totals one clip.
	/// </summary>
	public float blendTime = 0.15f;
	public float endIdleHoldTime = 1f;
	public bool blendOutToLocomotion;
	[DisabledProperty("_callsTo",false)]
    [SerializeField]
	private SplineLookatHelper _respondsTo;

	[Header("Call & Response")]
	[DisabledProperty("_respondsTo",false)]
    [SerializeField]
	private SplineLookatHelper _callsTo;

	[DisabledProperty("_callsTo",true)]
	[SerializeField]
	private float pointInLoopToRespond = 0.5f;

	[DisabledProperty("_callsTo",true)]
	[SerializeField]
	private float offsetFromLoopPoint = 0f;

	public StageTimeSyncMarker syncMarker;

	public RotationData.Type rotationType;

	[Header("--- (Idle At End overrides Blend Out To Locomotion) ---")]
	public bool idleAtEnd;

	/// <summary>
	/// Setting a caller clears this helper's responder and makes the target respond to this one.
	/// After the set, this helper only calls and the target only responds.
	/// </summary>
	public SplineLookatHelper callsTo
	{
		get
		{
			return _callsTo;
		}
		set
		{
			_callsTo = value;
			_respondsTo = null;
			if(value != null)
			{
				value._callsTo = null;
				value._respondsTo = this;
			}
		}
	}

	public SplineLookatHelper respondsTo
	{
		get
		{
			return _respondsTo;
		}
		set
		{
			// Going through callsTo first clears both of this helper's links, then the responder
			// link is written on both sides.
			callsTo = null;
			_respondsTo = value;
			if(value != null)
			{
				value._callsTo = this;
				value._respondsTo = null;
			}
		}
	}
	
	private bool IsLookAtZoneOfCharacterSpline()
	{
		// True only when the tracked object carries an identifier listed in whoLooks, which
		// UpdatePositions has just narrowed to animPair.character.
		return lookAt.trackObject != null && CharacterIdentifierHelper.Contains(lookAt.whoLooks,lookAt.trackObject.characterIdentifier);
	}
	
	private void UpdatePositions()
	{
		// Nothing is changed until both components are assigned and the pair names a known
		// character.
		if(holdPosition == null || lookAt == null || animPair.character == CharacterIdentifier.Unknown)
		{
			return;
		}



		StageTimeHold sth = holdPosition;
		LookAtSplineControl lasc = lookAt;
		CharacterIdentifier[] singleCharacter = new CharacterIdentifier[]{animPair.character};
		// The look-at and the hold share this one-element array, so both act only for
		// animPair.character.
		CharacterIdentifier[] whiteListTmp = lasc.whoLooks = singleCharacter;

		sth.whiteList = whiteListTmp;

		// The hold follows the look-at's spline position only when the tracked object is this
		// character's. Otherwise the hold keeps its own placement, and only the actions below are
		// rebuilt.
		if(IsLookAtZoneOfCharacterSpline())
		{
			if(rotationType != RotationData.Type.RelativeToSpline)
			{
				holdPosition.approachRotation = new RotationData(RotationData.Type.RelativeToNode,0f);
			}
			else
			{
				holdPosition.approachRotation = new RotationData(RotationData.Type.RelativeToSpline,0f);
			}

			holdPosition.relativeToNode = lookAt.relativeToNode;
			holdPosition.splinePosition = lookAt.splinePosition;
			holdPosition.placement = PlacementMode.CodeDriven;
		}

		CharacterData cd = animPair.GetCharacterData();
		if(cd!=null)
		{
			var io = cd.GetInOutPairing(animPair.animationIdentifier);
			if(io != null)
			{
				// idleAtEnd takes priority: it selects the full in/loop/out layout even when
				// blendOutToLocomotion is set.
				if(!blendOutToLocomotion || idleAtEnd)
				{
					SetupHoldActions(cd,io);
				}else{
					SetupHoldActions_LocoBlendOut(cd,io);
					holdPosition.exitSpeedStartAnimLoopOn = 0.75f;
				}
			}
		}




	}

	/// <summary>
	/// Resizes the hold's array to 5 entries, or 6 with idleAtEnd, and fills it with in-blend,
	/// in-hold, loop, out and run-to entries, plus a final idle entry. Entries are replaced only
	/// when the array was resized or a stored entry is not equivalent to the new one, so an
	/// unchanged setup keeps the stored entries as they are.
	/// </summary>
	private void SetupHoldActions(CharacterData charData, CharacterData.AnimationInOutPairing pairing)
	{
		bool dirty = false;

		if(idleAtEnd)
		{
			if(holdPosition.actionData.Length != 6)
			{
				holdPosition.actionData = new StageTimeHold.ActionData[6];
				dirty = true;
			}
		}
		else
		{
			if(holdPosition.actionData.Length != 5)
			{
				holdPosition.actionData = new StageTimeHold.ActionData[5];
				dirty = true;
			}
		}


		CharacterData.AnimationData inAnim = charData.GetAnimation(pairing.inAnim);
		CharacterData.AnimationData loopAnim = charData.GetAnimation(pairing.anim);
		CharacterData.AnimationData outAnim = charData.GetAnimation(pairing.outAnim);
		RotationData.Type[] rotations = GetRotationArray();
		// With blendTime 0.15 and a 1.2 s in-clip, this entry lasts 0.15 s and the next one 1.05
		// s, so together they cover the whole clip.
		StageTimeHold.ActionData inAction1 = new StageTimeHold.ActionData(inAnim.identifier,blendTime,rotations[0],0f);
		inAction1.blendingCurve = StageTimeHold.BlendCurve.EaseInOut;
		StageTimeHold.ActionData inAction2 = new StageTimeHold.ActionData(inAnim.identifier,inAnim.clipLength - blendTime,rotations[0],0f);
		inAction2.blendingCurve = StageTimeHold.BlendCurve.ONE;
		
		StageTimeHold.ActionData loopAction = null;
		if(loopDuration >= 0f)
		{
			loopAction = new StageTimeHold.ActionData(loopAnim.identifier,loopDuration,rotations[1],0f);
		}else{
			loopAction = new StageTimeHold.ActionData(loopAnim.identifier,loopAnim.clipLength,rotations[1],0f);
		}
		loopAction.blendingCurve = StageTimeHold.BlendCurve.ForceBlend;
		loopAction.syncronizationMarker = syncMarker;
		
		StageTimeHold.ActionData outAction1 = new StageTimeHold.ActionData(outAnim.identifier,outAnim.clipLength - blendTime,rotations[1],0f);
		// Uses animation identifier 0 here; with idleAtEnd it is replaced by a blend into the
		// character's default animation.
		StageTimeHold.ActionData runTo1 = new StageTimeHold.ActionData(0,blendTime,rotations[1],0f);
		runTo1.blendingCurve = StageTimeHold.BlendCurve.EaseInOut;
		if(idleAtEnd)
		{
			StageTimeHold.ActionData outIdle = new StageTimeHold.ActionData(charData.defaultAnimationId,endIdleHoldTime,rotations[1],0f);
			outIdle.blendingCurve = StageTimeHold.BlendCurve.ForceBlend;
			
			runTo1 = new StageTimeHold.ActionData(charData.defaultAnimationId,blendTime,rotations[1],0f);
			runTo1.blendingCurve = StageTimeHold.BlendCurve.EaseIn;
			
			// Writing the idle tail sets dirty, which forces the block below to rewrite entries 0
			// to 4 as well.
			if(dirty || !(StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[4],runTo1) && StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[5],outIdle) ))
			{
				holdPosition.actionData[4] = runTo1;
				holdPosition.actionData[5] = outIdle;
				dirty = true;
			}
		}
		if(dirty
		   || !(StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[0],inAction1)
		    && StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[1],inAction2)
		     && StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[2],loopAction)
		     && StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[3],outAction1)
		     && StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[4],runTo1)))
		{
			holdPosition.actionData[0] = inAction1;
			holdPosition.actionData[1] = inAction2;
			holdPosition.actionData[2] = loopAction;
			
			holdPosition.actionData[3] = outAction1;
			holdPosition.actionData[4] = runTo1;
			
			// ActionData is a reference type, since the local can hold null, so setting this after
			// storing it still changes the stored entry. With the numbers above, 0.15 / 1.2 gives
			// 0.125. The out entry gets (clip − blendTime) / clip.
			inAction1.animEndLoopTime = holdPosition.actionData[0].duration / inAnim.clipLength;
			outAction1.animEndLoopTime = holdPosition.actionData[3].duration / outAnim.clipLength;
			
			dirty = true;
		}
	}
	
	
	/// <summary>
	/// Three-entry layout of in-blend, in-hold and loop, with no out animation, so the hold ends on
	/// the loop. UpdatePositions sets the hold's exit speed for this case after the call.
	/// </summary>
	private void SetupHoldActions_LocoBlendOut(CharacterData charData, CharacterData.AnimationInOutPairing pairing)
	{
		bool dirty = false;
		
		if(holdPosition.actionData.Length != 3)
		{
			holdPosition.actionData = new StageTimeHold.ActionData[3];
			dirty = true;
		}
		
		CharacterData.AnimationData inAnim = charData.GetAnimation(pairing.inAnim);
		CharacterData.AnimationData loopAnim = charData.GetAnimation(pairing.anim);
		RotationData.Type[] rotations = GetRotationArray();
		StageTimeHold.ActionData inAction1 = new StageTimeHold.ActionData(inAnim.identifier,blendTime,rotations[0],0f);
		inAction1.blendingCurve = StageTimeHold.BlendCurve.EaseInOut;
		StageTimeHold.ActionData inAction2 = new StageTimeHold.ActionData(inAnim.identifier,inAnim.clipLength - blendTime,rotations[0],0f);
		inAction2.blendingCurve = StageTimeHold.BlendCurve.ONE;
		
		StageTimeHold.ActionData loopAction = null;
		if(loopDuration >= 0f)
		{
			loopAction = new StageTimeHold.ActionData(loopAnim.identifier,loopDuration,rotations[1],0f);
		}else{
			loopAction = new StageTimeHold.ActionData(loopAnim.identifier,loopAnim.clipLength,rotations[1],0f);
		}
		loopAction.blendingCurve = StageTimeHold.BlendCurve.ForceBlend;
		loopAction.syncronizationMarker = syncMarker;
		
		if(dirty
		   || !(StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[0],inAction1)
		     && StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[1],inAction2)
		     && StageTimeHold.ActionData.AreEquivalent(holdPosition.actionData[2],loopAction)))
		{
			holdPosition.actionData[0] = inAction1;
			holdPosition.actionData[1] = inAction2;
			holdPosition.actionData[2] = loopAction;
			
			inAction1.animEndLoopTime = holdPosition.actionData[0].duration / inAnim.clipLength;
			
			dirty = true;
		}
	}

	/// <summary>
	/// Index 0 feeds the in entries and index 1 the loop and later entries; the third element is
	/// not read here. For RelativeToSpline the array holds three default enum values.
	/// </summary>
	private RotationData.Type[] GetRotationArray()
	{
		if(rotationType != RotationData.Type.RelativeToSpline)
		{
			return new RotationData.Type[]{RotationData.Type.RelativeToNode,RotationData.Type.RelativeToNode,RotationData.Type.RelativeToNodeOUT};
		}else{
			return new RotationData.Type[3];
		}
	}
 
}
