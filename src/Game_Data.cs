/*
 * Enums and serializable structs that give shared names and numbers to achievements, story acts,
 * animation settings, graphics options, camera priority layers and character identities. Unity can
 * store the structs' fields in the inspector.
 */
using UnityEngine;

public enum Achievement
{
	Platinum,
	FinishGame,
	HitFrendtWithPopCorn,
	KillSuperSillyCrow,
	LearnSaw,
	GoFishingWithPulley,
	CleanupBoardgame,
	MusicStation4,
	TouchTheSky,
	CatchCloth,
	MovingInSnapshot,
	BackyardSnapshot,
	LoungeSnapshot,
	TreehouseSnapshot,
	DrainSnapshot,
	StargazingSnapshot,
	MuseumSnapshot,
	FinaleG2_Oscilloscope,
}
public enum Act
{
	LevelIntro,
	Act1,
	Act2,
	Act3,
	Act4,
	Act5,
	Act6,
	LevelOuttro,
}
[System.Serializable]
public struct ActionAnimation
{
	public AnimationClip clip;
	public Vector3 targetOffset;
	public AnimationCurve blendIn;
	public float blendInDuration;
	public AnimationCurve blendOut;
	public float blendOutDuration;
}
[System.Serializable]
public struct AnimationStateReference
{
	[AnimatorStateAttribute("")]
	public int animationState;
	public float duration;
	public float speed;
	public bool looping;
}
[System.Serializable]
public enum AnisotropicFilteringQuality
{
	/// <summary>
	/// Because NotSet is -1, the real options take 0, 1 and 2.
	/// </summary>
	NotSet = -1,
	Disable,
	Enable,
	ForceEnable,
}
[System.Serializable]
public enum AntiAliasing
{
	/// <summary>
	/// Off is 0, X2 is 1, X4 is 2 and X8 is 3, so these values are indexes, not sample counts.
	/// </summary>
	NotSet = -1,
	Off,
	X2,
	X4,
	X8,
}
public enum CameraPriorityLayer
{
	Default,
	Focus,
	Garden,
	AltTime,
	Cinematic,
	Transitions,
	Pause,
	FocusOverrideLayer,
	AltFocus,
	MAX,
	/// <summary>
	/// Timeline takes the same value as MAX, which is 9.
	/// </summary>
	Timeline = MAX
}
public enum CharacterAnimationType
{
	/// <summary>
	/// These are bit flags, so types can be combined; ANY is 7, all three bits.
	/// </summary>
	Locomotion = 1 << 0,
	Action = 1 << 1,
	TransitionAction = 1 << 2,
	ANY = (1 << 3) - 1
}
public enum CharacterIdentifier
{
	/// <summary>
	/// Since Unknown is -1, Arina is 0.
	/// </summary>
	Unknown = -1,
	Arina,
	Frendt,
	Jumper
}
