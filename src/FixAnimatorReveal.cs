/*
 * At Start, points the given trigger at the Animator on its transform's parent, when both exist.
 */
using UnityEngine;

public class FixAnimatorReveal : MonoBehaviour
{
	public AnimatorSendTrigger triggerToFix;

	private void Start()
	{
		if (triggerToFix != null && triggerToFix.transform.parent != null)
		{
			triggerToFix.animator = triggerToFix.transform.parent.GetComponent<Animator>();
		}
	}
}
