/*
 * Asset of tuning values for a camera intro: its real-time length, an optional eased stage-time
 * move with block timing, the camera layer and blend curve, and optional letterboxing.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "CameraIntroData", menuName = "Scriptable Object/Camera Intro Data")]
public class CameraIntroData : ScriptableObject
{
	/// <summary>
	/// Counted in real time, apart from the stage time span below.
	/// </summary>
	public float introRealDuration = 8f;

	public bool doStageTime = true;

	[DisabledProperty("doStageTime", DisabledFlags.NONE)]
	public float introStageTime = 4f;

	[DisabledProperty("doStageTime", DisabledFlags.NONE)]
	public AnimationCurve stageTimeCurve = AnimationCurveUtils.EaseInOut;

	[DisabledProperty("doStageTime", DisabledFlags.NONE)]
	public float startBlockTimeOffset = -0.5f;

	[DisabledProperty("doStageTime", DisabledFlags.NONE)]
	public float startBlockTimeSpan = 0.5f;

	public CameraPriorityLayer cameraLayer = CameraPriorityLayer.Transitions;

	public AnimationCurve cameraBlendCurve = AnimationCurveUtils.EaseOutDown;

	public bool doLetterbox = true;

	[DisabledProperty("doLetterbox", DisabledFlags.NONE)]
	public float letterboxOutTime = 0.3f;
}
