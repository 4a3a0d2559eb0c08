/*
 * Keeps pressed and interactive flags and mirrors each assignment onto the matching Animator bool
 * parameter.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour {

	bool _pressed;

	bool _interactive;

	[DefaultSelfAttribute(PropertyFlags.DISABLED)]
	public Animator animator;

	[AnimatorParamater(AnimatorControllerParameterType.Bool,"Pressed")]
	public int boolPressed;

	[AnimatorParamater(AnimatorControllerParameterType.Bool,"Interactive")]
	public int boolInteractive;

	/// <summary>
	/// The setter stores the value before pushing it to the animator, and it pushes even when the
	/// value is unchanged.
	/// </summary>
	public bool pressed {
		get { return _pressed; }
		set {
			_pressed = value;
			AnimationUtils.SafeSetBool( animator, boolPressed, value );
		}
	}

	public bool interactive {
		get { return _interactive; }
		set {
			_interactive = value;
			AnimationUtils.SafeSetBool( animator, boolInteractive, value );
		}
	}
}
