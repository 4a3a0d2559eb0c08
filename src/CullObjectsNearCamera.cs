/*
 * Runs in edit and play mode, and each LateUpdate turns renderers in the configured groups on or
 * off from two frustums of the main camera. The full one runs from the near to the far clip plane;
 * the near one runs from the near clip plane to dontRenderBehindDistance. A renderer is shown when
 * its cached bounds touch the full frustum but not the near one. A renderer that was on screen
 * last frame keeps its last enabled state, so it only changes after a frame off screen. Visibility
 * and enabled history are kept separately for paused and unpaused play. Groups with turnOffAsGroup
 * make one decision for all their renderers.
 */
using System;
using System.Reflection;
using UnityEngine;

[ExecuteInEditMode]
public class CullObjectsNearCamera : MonoBehaviour
{
	[System.Serializable]
	public class CullObjectGroup
	{
		public GameObject root;
		public bool hideWhenPaused = true;
		public bool turnOffAsGroup;

		[System.NonSerialized]
		private Renderer[] _renderers;

		/// <summary>
		/// Built on first access from every child renderer, inactive ones included. Renderers whose
		/// bounds have near-zero extents are dropped. The parallel state arrays are sized to match,
		/// and bounds are cached once, so later movement of a renderer is not re-tested.
		/// </summary>
		public Renderer[] renderers {
			get {
				if (_renderers == null)
				{
					_renderers = root.GetComponentsInChildren<Renderer>(true);
					_renderers = _renderers.RemoveFromArray(r => r.bounds.extents.sqrMagnitude <= float.Epsilon);
					wasVisibleLastFrameUnpaused = new bool[_renderers.Length];
					wasVisibleLastFramePaused = new bool[_renderers.Length];
					renderStateLastFrameUnpaused = new bool[_renderers.Length];
					renderStateLastFramePaused = new bool[_renderers.Length];
					cachedBounds = new Bounds[_renderers.Length];
					for (int b = 0; b < _renderers.Length; b++)
					{
						cachedBounds[b] = _renderers[b].bounds;
					}
				}
				return _renderers;
			}
		}

		/// <summary>
		/// These arrays share indices with renderers; keeping paused and unpaused copies means
		/// pausing does not overwrite unpaused history.
		/// </summary>
		[System.NonSerialized] public bool[] wasVisibleLastFrameUnpaused;
		[System.NonSerialized] public bool[] renderStateLastFrameUnpaused;
		[System.NonSerialized] public bool[] wasVisibleLastFramePaused;
		[System.NonSerialized] public bool[] renderStateLastFramePaused;
		[System.NonSerialized] public Bounds[] cachedBounds;

		/// <summary>
		/// Enables every renderer under root, including zero-size ones that renderers leaves out;
		/// Awake calls this so culling starts with everything on.
		/// </summary>
		public void Init()
		{
			if (root != null) {
				var rendererComponents = root.GetComponentsInChildren<Renderer>(true);
				foreach (var renderer in rendererComponents)
				{
					renderer.enabled = true;
				}
			}
		}

		/// <summary>
		/// Removes the same index from all six arrays to keep them aligned; it reads _renderers
		/// directly, so renderers must already have been built.
		/// </summary>
		public void RemoveInvalidRenderer(Renderer renderer)
		{
			int index = _renderers.IndexOf(renderer);

			if (index >= 0)
			{
				_renderers = _renderers.RemoveIndexFromArray(index);
				wasVisibleLastFrameUnpaused = wasVisibleLastFrameUnpaused.RemoveIndexFromArray(index);
				renderStateLastFrameUnpaused = renderStateLastFrameUnpaused.RemoveIndexFromArray(index);
				wasVisibleLastFramePaused = wasVisibleLastFramePaused.RemoveIndexFromArray(index);
				renderStateLastFramePaused = renderStateLastFramePaused.RemoveIndexFromArray(index);
				cachedBounds = cachedBounds.RemoveIndexFromArray(index);
			}
		}
	}

	/// <summary>
	/// Six planes each, refilled every frame by UpdateFrustrumPlanes.
	/// </summary>
	private Plane[] fullCameraFrustrumPlanes = new Plane[6];
	private Plane[] nearCameraFrustrumPlanes = new Plane[6];
	[System.NonSerialized] private Camera mainCamera;
	[System.NonSerialized] private CameraController cameraController;
	/// <summary>
	/// Static, so it is resolved once and shared by every instance.
	/// </summary>
	private static Action<Plane[], Matrix4x4> ExtractPlanes;

	public CullObjectGroup[] cullGroups = new CullObjectGroup[0];

	private void OnDrawGizmosSelected()
	{
		for (int c = 0; c < cullGroups.Length; c++)
		{
			var go = cullGroups[c];
			// Reading renderers here builds the cache if it does not exist yet, also in the
			// editor.
			if (go.root != null && go.renderers != null)
			{
				for (int i = 0; i < go.renderers.Length; i++)
				{
					var bounds = go.cachedBounds[i];

					// Red marks a disabled renderer and green an enabled one, drawn at the cached
					// bounds.
					Gizmos.color = (go.renderers[i].enabled == false) ? Color.red : Color.green;
					Gizmos.DrawWireCube(bounds.center, bounds.size);
				}
			}
		}

		if (mainCamera != null)
		{
			Matrix4x4 originalMatrix = Gizmos.matrix;
			// Places the gizmo origin at the camera pose with unit scale, so a frustum drawn at
			// zero lines up with the camera; the old matrix is restored afterwards.
			Gizmos.matrix = Matrix4x4.TRS(mainCamera.transform.position, mainCamera.transform.rotation, Vector3.one);
			Gizmos.color = Color.green;
			Gizmos.DrawFrustum(Vector3.zero, mainCamera.fieldOfView, mainCamera.farClipPlane, 0.0f, mainCamera.aspect);
			if (cameraController != null)
			{
				Gizmos.color = Color.red;
				// The red frustum ends at dontRenderBehindDistance, the region in which renderers
				// are hidden.
				Gizmos.DrawFrustum(Vector3.zero, mainCamera.fieldOfView,
					cameraController.gameCamera.dontRenderBehindDistance, 0.0f, mainCamera.aspect);
			}
			Gizmos.matrix = originalMatrix;
		}
	}

	private void Awake()
	{
		for (int c = 0; c < cullGroups.Length; c++)
		{
			cullGroups[c].Init();
		}
	}

	private void Start()
	{
		Init();
	}

	/// <summary>
	/// Re-enables every filtered renderer, so disabling this component leaves nothing hidden.
	/// </summary>
	private void OnDisable()
	{
		for (int c = 0; c < cullGroups.Length; c++)
		{
			var go = cullGroups[c];
			if (go.root != null)
			{
				for (int i = 0; i < go.renderers.Length; i++)
				{
					go.renderers[i].enabled = true;
				}
			}
		}
	}

	void Init()
	{
		if (ExtractPlanes == null)
		{
			// Looks up the non-public static Internal_ExtractPlanes(Plane[], Matrix4x4) on
			// GeometryUtility; if that gives no delegate, an error is logged and the custom
			// extraction below is used.
			MethodInfo methodInfo = typeof(GeometryUtility).GetMethod("Internal_ExtractPlanes", BindingFlags.NonPublic | BindingFlags.Static, null, new Type[] { typeof(Plane[]), typeof(Matrix4x4) }, null);
			if (methodInfo != null)
			{
				ExtractPlanes = Delegate.CreateDelegate(typeof(Action<Plane[], Matrix4x4>), methodInfo) as Action<Plane[], Matrix4x4>;
			}
			if (ExtractPlanes == null)
			{
				Debug.LogErrorFormat(this, "Internal_ExtractPlanes Function NOT FOUND - using CalculateFrustumPlanes_Custom");
				ExtractPlanes = CalculateFrustumPlanes_Custom;
			}
		}

		if (mainCamera == null)
		{
			mainCamera = CameraMain.instance.cam;
		}
		if (cameraController == null)
		{
			cameraController = SingletonMonoBehaviour<CameraController>.instance;
		}
	}

	/// <summary>
	/// Keeps the camera's field of view and aspect but replaces the depth terms m22 and m23 for the
	/// given range. E.g. near 0.3, far 10: m22 = -10.3/9.7 ≈ -1.062 and m23 = -6/9.7 ≈ -0.619.
	/// Projection times view maps world space to clip space.
	/// </summary>
	private Matrix4x4 ViewProjectionMatrix(float near, float far)
	{
		Matrix4x4 viewMatrix = mainCamera.worldToCameraMatrix;

		Matrix4x4 projMatrix = mainCamera.projectionMatrix;
		projMatrix.m22 = -(far + near) / (far - near);
		projMatrix.m23 = -2f * far * near / (far - near);

		Matrix4x4 vpMatrix = projMatrix * viewMatrix;
		return vpMatrix;
	}

	private bool ShouldBeHidden(Bounds bounds, bool hideWhenPaused)
	{
		// When paused, a group with hideWhenPaused off is never hidden.
		if (GameStateManager.IsPaused && !hideWhenPaused)
			return false;

		if (GeometryUtility.TestPlanesAABB(nearCameraFrustrumPlanes, bounds)) {
			return true;
		}
		return false;
	}

	private bool IsVisible(Bounds bounds)
	{
		if (GeometryUtility.TestPlanesAABB(fullCameraFrustrumPlanes, bounds)) {
			return true;
		}
		return false;
	}

	private void UpdateFrustrumPlanes()
	{
		// Without a camera controller, the near planes keep their previous contents.
		if (mainCamera != null) {
			Matrix4x4 vpMatrix = ViewProjectionMatrix(mainCamera.nearClipPlane, mainCamera.farClipPlane);
			ExtractPlanes(fullCameraFrustrumPlanes, vpMatrix);

			if (cameraController != null) {
				vpMatrix = ViewProjectionMatrix(mainCamera.nearClipPlane, cameraController.gameCamera.dontRenderBehindDistance);
				ExtractPlanes(nearCameraFrustrumPlanes, vpMatrix);
			}
		}
	}

	private void LateUpdate()
	{
		// Start may not run in edit mode, so references are resolved every frame there; ones
		// already cached are kept.
		if (!Application.isPlaying) {
			Init();
		}

		UpdateFrustrumPlanes();

		for (int c = 0; c < cullGroups.Length; c++)
		{
			var go = cullGroups[c];
			if (go.root != null)
			{
				if (go.turnOffAsGroup)
				{
					var renderers = go.renderers;
					var cachedBounds = go.cachedBounds;

					// wasVisibleLastFrame ends true if any member was on screen last frame.
					// shouldBeHiddenAll stays true only while every member is off screen or in the
					// near region. E.g. A off screen and B on screen beyond the near region gives
					// true then false, so the group is shown. Once it is false, later members are
					// not tested.
					bool wasVisibleLastFrame = false;
					bool shouldBeHiddenAll = true;

					for (int i = 0; i < renderers.Length; i++)
					{
						if (wasVisibleLastFrame == false)
						{
							if (GameStateManager.IsPaused)
							{
								wasVisibleLastFrame = go.wasVisibleLastFramePaused[i];
							}
							else
							{
								wasVisibleLastFrame = go.wasVisibleLastFrameUnpaused[i];
							}
						}
						bool isVisible = IsVisible(cachedBounds[i]);
						if (shouldBeHiddenAll)
						{
							shouldBeHiddenAll = isVisible == false || ShouldBeHidden(cachedBounds[i], go.hideWhenPaused);
						}
						// Unpaused frames also clear paused visibility, so each pause starts
						// without visibility history.
						if (GameStateManager.IsPaused)
						{
							go.wasVisibleLastFramePaused[i] = isVisible;
						}
						else
						{
							go.wasVisibleLastFrameUnpaused[i] = isVisible;
							go.wasVisibleLastFramePaused[i] = false;
						}
					}

					// The group decision applies only if no member was on screen last frame;
					// otherwise every renderer restores its own recorded state.
					if (wasVisibleLastFrame == false)
					{
						for (int i = 0; i < renderers.Length; i++)
						{
							renderers[i].enabled = shouldBeHiddenAll == false;
						}
					}
					else
					{
						for (int i = 0; i < renderers.Length; i++)
						{
							if (GameStateManager.IsPaused)
							{
								renderers[i].enabled = go.renderStateLastFramePaused[i];
							}
							else
							{
								renderers[i].enabled = go.renderStateLastFrameUnpaused[i];
							}
						}
					}

					// Records the final state for the current pause mode; the restore branch above
					// reads it next frame.
					for (int i = 0; i < renderers.Length; i++)
					{
						if (GameStateManager.IsPaused)
						{
							go.renderStateLastFramePaused[i] = renderers[i].enabled;
						}
						else
						{
							go.renderStateLastFrameUnpaused[i] = renderers[i].enabled;
						}
					}
				}
				else
				{
					// Same rules as the group branch, applied to each renderer on its own.
					var renderers = go.renderers;
					var cachedBounds = go.cachedBounds;
					for (int i = 0; i < renderers.Length; i++)
					{
						var renderer = renderers[i];

						bool wasVisibleLastFrame = false;
						if (GameStateManager.IsPaused)
						{
							wasVisibleLastFrame = go.wasVisibleLastFramePaused[i];
						}
						else
						{
							wasVisibleLastFrame = go.wasVisibleLastFrameUnpaused[i];
						}
						bool isVisible = IsVisible(cachedBounds[i]);

						if (wasVisibleLastFrame == false)
						{
							// Shown only when inside the full frustum and not in the near region.
							renderer.enabled = isVisible == true && ShouldBeHidden(cachedBounds[i], go.hideWhenPaused) == false;
						}
						else
						{
							if (GameStateManager.IsPaused)
							{
								renderer.enabled = go.renderStateLastFramePaused[i];
							}
							else
							{
								renderer.enabled = go.renderStateLastFrameUnpaused[i];
							}
						}

						if (GameStateManager.IsPaused)
						{
							go.wasVisibleLastFramePaused[i] = isVisible;
						}
						else
						{
							go.wasVisibleLastFrameUnpaused[i] = isVisible;
							go.wasVisibleLastFramePaused[i] = false;
						}

						if (GameStateManager.IsPaused)
						{
							go.renderStateLastFramePaused[i] = renderers[i].enabled;
						}
						else
						{
							go.renderStateLastFrameUnpaused[i] = renderers[i].enabled;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the six planes from the combined matrix by adding or subtracting its first three rows
	/// from the fourth. The order is left, right, bottom, top, near, far. Each normal is then
	/// scaled to unit length, and its distance by the same factor, so plane distances are in world
	/// units.
	/// </summary>
	static void CalculateFrustumPlanes_Custom(Plane[] planes, Matrix4x4 mat)
	{
		planes[0].normal = new Vector3(mat.m30 + mat.m00, mat.m31 + mat.m01, mat.m32 + mat.m02);
		planes[0].distance = mat.m33 + mat.m03;
		planes[1].normal = new Vector3(mat.m30 - mat.m00, mat.m31 - mat.m01, mat.m32 - mat.m02);
		planes[1].distance = mat.m33 - mat.m03;
		planes[2].normal = new Vector3(mat.m30 + mat.m10, mat.m31 + mat.m11, mat.m32 + mat.m12);
		planes[2].distance = mat.m33 + mat.m13;
		planes[3].normal = new Vector3(mat.m30 - mat.m10, mat.m31 - mat.m11, mat.m32 - mat.m12);
		planes[3].distance = mat.m33 - mat.m13;
		planes[4].normal = new Vector3(mat.m30 + mat.m20, mat.m31 + mat.m21, mat.m32 + mat.m22);
		planes[4].distance = mat.m33 + mat.m23;
		planes[5].normal = new Vector3(mat.m30 - mat.m20, mat.m31 - mat.m21, mat.m32 - mat.m22);
		planes[5].distance = mat.m33 - mat.m23;

		for (uint i = 0; i < 6; i++)
		{
			float fMag = 1.0f / planes[i].normal.magnitude;
			planes[i].normal *= fMag;
			planes[i].distance *= fMag;
		}
	}
}
