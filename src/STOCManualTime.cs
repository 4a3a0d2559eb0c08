/*
 * Drives the controller's time from manualTime every Update, in edit mode too. Start fills
 * controller from the same GameObject when it is unassigned and applies the time at once.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(StageTimeObjectController))]
public class STOCManualTime : MonoBehaviour
{
	[DefaultSelf(PropertyFlags.DISABLED)]
	public StageTimeObjectController controller;

	public float manualTime;
	
	
	public virtual void Start()
	{
		if ( controller == null )
		{
			controller = GetComponent<StageTimeObjectController>();
		}
		Update();
	}

	public virtual void Update()
	{
		controller.ForceSetTime( manualTime );
	}
}
