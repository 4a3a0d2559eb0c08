/*
 * Asset for one rumble pattern: a duration, one default amplitude curve and four Switch amplitude
 * and frequency curves.
 */
using System;
using UnityEngine;

[Serializable]
public class RumbleFile : ScriptableObject
{
	public string id;

	public float duration;

	[Header("Default Rumble")]
	public RumbleCurve ampCurve;

	[Header("Switch Rumble")]
	public RumbleCurve hiAmpCurve;

	public RumbleCurve loAmpCurve;

	public RumbleCurve hiFreqCurve;

	public RumbleCurve loFreqCurve;
}
