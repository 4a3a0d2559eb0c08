/*
 * Map-scene InputManager that adds nothing of its own: its overrides just call the base, and
 * instance is null when the live singleton is another subclass.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapInputManager : InputManager
{
	#region Game implementation
	public static new MapInputManager instance
	{
		get
		{
			return InputManager.instance as MapInputManager;
		}
	}

	public override void PlayMode_Initialise()
	{
		base.PlayMode_Initialise();
	}

	public override void PlayMode_Update()
	{
		base.PlayMode_Update();
	}

	#endregion
}
