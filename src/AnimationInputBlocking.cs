using UnityEngine;


public class AnimationInputBlocking : MonoBehaviour {

	/// <summary>
	/// Block and unblock both use this reason, so the clip's events should be paired.
	/// </summary>
	public InputManager.BlockReason blockReason;


	// Use this method to block input using an animation event
	public void BlockInput() {
		InputManager.instance.BlockInput( blockReason );
	}


	// Use this method to unblock input using an animation event
	public void UnblockInput() {
		InputManager.instance.UnblockInput( blockReason );
	}
}
