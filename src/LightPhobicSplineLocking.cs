/*
 * Each frame, this locks or unlocks a set of vines according to whether any watched controller's
 * spline object lies within a spline marker or the block volume. Start may adopt a SceneVolume
 * from the parent.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightPhobicSplineLocking : MonoBehaviour, IEditModeBehaviour
{
	public SceneVolume blockArea;
	[DefaultSelf(PropertyFlags.DISABLED)]
	public SplineMarker[] splineAreas;
	public LightPhobicVines[] vinesToLock;
	public StageTimeObjectController[] watchControllers;

	void SetLocked(bool locked)
	{
		for (int i = 0; i < vinesToLock.Length; ++i)
		{
			if (vinesToLock[i] != null)
			{
				vinesToLock[i].isLocked = locked;
			}
		}
	}

    private void Start()
    {
		// The parent's volume is used only when none was assigned.
		if (blockArea == null && transform.parent != null && transform.parent.GetComponent<SceneVolume>())
        {
			blockArea = transform.parent.GetComponent<SceneVolume>();
        }
    }

    /// <summary>
    /// Returns true at the first controller in any marker's range, then tries the block volume, and
    /// returns false when nothing matches.
    /// </summary>
    bool IsLocked()
	{
		if (splineAreas != null)
		{
			for (int i = 0; i < splineAreas.Length; ++i)
			{				
				if (splineAreas[i] != null)
				{
					for (int j = 0, numControllers = watchControllers.Length; j < numControllers; ++j)
					{
						var controller = watchControllers[j];

						if (splineAreas[i].IsInRange(controller.splineObject))
						{
							return true;
						}
					}
				}
			}
		}

		if (blockArea != null)
        {
			for (int j = 0, numControllers = watchControllers.Length; j < numControllers; ++j)
			{
				var controller = watchControllers[j];

				if (blockArea.IsSplineObjectInRange(controller.splineObject))
				{
					return true;
				}
			}
		}

		return false;
	}

	void Update ()
	{
		// Without both arrays, the vines keep whatever lock state they last had.
		if (vinesToLock == null || watchControllers == null)
		{
			return;
		}

		SetLocked(IsLocked());
	}
}
