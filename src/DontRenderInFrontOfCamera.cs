/*
 * Hides one renderer, and optionally its child renderers, when its transform lies on the camera
 * side of a cutoff point between the camera and the camera pivot. In LateUpdate the hide test runs
 * only if the renderer was not on screen last frame; otherwise its state is left as it is. The
 * on-screen flag is then recomputed from the renderer's bounds for the next frame.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class DontRenderInFrontOfCamera : MonoBehaviour
{
	[NonSerialized]
	private Camera mainCamera;

	[DefaultSelf]
	public new Renderer renderer;
	public bool hideAllChildren;
	public bool notWhenPaused;

	private CameraController cameraController;

	private Renderer[] _children;
	/// <summary>
	/// Cached on first use; it includes this object's own renderer and only children active at that
	/// moment.
	/// </summary>
	private Renderer[] children {
		get {
			if (_children == null)
			{
				_children = GetComponentsInChildren<Renderer>();
			}
			return _children;
		}
	}

	private bool wasVisibleLastFrame;

	// Use this for initialization
	void Start()
	{
		Init();
	}

	void Init()
	{
		if (mainCamera == null)
		{
			mainCamera = CameraMain.instance.cam;
		}
		if (renderer == null)
		{
			renderer = GetComponent<Renderer>();
		}
		if (cameraController == null)
		{
			cameraController = SingletonMonoBehaviour<CameraController>.instance;
		}
	}

	private bool ShouldBeHidden()
	{
		if (GameStateManager.IsPaused && notWhenPaused)
			return false;

		// The pivot is used at height 5, defaulting to (0,5,0) when there is no camera controller.
		Vector3 pivot = new Vector3(0, 5, 0);
		if (cameraController != null) {
			pivot = cameraController.gameCamera.cameraPivot.position.WithY(5);
		}

		if (mainCamera != null && cameraController != null) {
			var dontRenderBehindDistance = cameraController.gameCamera.dontRenderBehindDistance;
			var point = transform.position;
			var camPos = mainCamera.transform.position;
			var camDir = (pivot - camPos);
			// The cutoff is at two thirds of the camera-to-pivot distance, capped at
			// dontRenderBehindDistance; e.g. distance 60 and cap 30 give min(40.02, 30) = 30.
			var cutOffDistance = Mathf.Min(camDir.magnitude * 0.667f, dontRenderBehindDistance); //0.667f = 40/(40 + 20 = distance to pivot + eh, something)
			var cutOffCenter = camPos + camDir.normalized * cutOffDistance;
			var visualTowardsPivot = (pivot - cutOffCenter);
			var pointToCenter = (point - cutOffCenter);
			// A negative dot means the point is on the camera side of the plane through the cutoff
			// centre.
			if (Vector3.Dot(camDir, pointToCenter) < 0)
			{
				return true;
			}
			float dot = Vector3.Dot(pointToCenter.normalized, visualTowardsPivot.normalized);
			// Also hides points whose direction from the cutoff centre is more than about 78
			// degrees from the pivot direction.
			if (dot < 0.2f) // cos(78.46)
			{
				return true;
			}
		}
		return false;
	}

	private bool IsVisible(Camera cam)
	{
		// With no camera the renderer counts as visible, so the hide test is skipped next frame.
		if (cam == null) {
			return true;
		}

		// Finds the bounds point nearest to the camera's 30-unit forward segment and tests whether
		// it falls strictly inside the viewport on x and y.
		Vector3 closestPoint = GetClosestPointOnCameraPath(renderer.bounds.center, 30);

		Vector3 point = renderer.bounds.ClosestPoint(closestPoint);
		var viewportPos = cam.WorldToViewportPoint(point);
		return (0.0f < viewportPos.x && viewportPos.x < 1.0f) && (0.0f < viewportPos.y && viewportPos.y < 1.0f);
	}

	private void LateUpdate()
	{
		if (!Application.isPlaying) {
			Init();
		}

		if (renderer != null) {
			if (wasVisibleLastFrame == false) {
				renderer.enabled = ShouldBeHidden() == false;

				if (hideAllChildren)
				{
					foreach (var child in children)
					{
						child.enabled = renderer.enabled;
					}
				}
			}
		}
		// Updated even when there is no renderer.
		wasVisibleLastFrame = IsVisible(mainCamera);
	}

	Vector3 GetClosestPointOnCameraPath(Vector3 center, float forwardsDistance)
	{
		Vector3 pointA = mainCamera.transform.position;
		Vector3 pointB = pointA + mainCamera.transform.forward * forwardsDistance;
		Vector3 closestPointOnLine = pointA.ClosestPointOnLine(pointB, renderer.bounds.center);
		return closestPointOnLine;
	}

	/// <summary>
	/// Draws the line from the pivot to the cutoff centre in blue and from this object to the
	/// cutoff centre in green; this cutoff uses dontRenderBehindDistance without the two-thirds
	/// factor.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		if (mainCamera != null)
		{
			Vector3 pivot = new Vector3(0, 5, 0);
			if (cameraController != null)
			{
				pivot = cameraController.gameCamera.cameraPivot.position.WithY(5);
			}
			if (mainCamera != null)
			{
				var dontRenderBehindDistance = cameraController.gameCamera.dontRenderBehindDistance;
				var point = transform.position;
				var camPos = mainCamera.transform.position;
				var camDir = (pivot - camPos);
				var cutOffCenter = camPos + camDir.normalized * dontRenderBehindDistance;
				var visualTowardsPivot = (pivot - cutOffCenter);
				Gizmos.color = Color.blue;
				Gizmos.DrawLine(pivot, cutOffCenter);
				Gizmos.DrawWireSphere(visualTowardsPivot, 0.2f);
				Gizmos.color = Color.green;
				Gizmos.DrawLine(point, cutOffCenter);
			}
		}
	}
}
