/*
 * Scrolls a texture's horizontal offset on this object's renderer in proportion to how far the
 * tracked transform moved since the last calculation. The work runs once per frame, in either
 * Update or LateUpdate as chosen by useLateUpdate.
 */
using UnityEngine;

public class VelocityMaterialOffset : MonoBehaviour
{
	public string textureName;

	public float speedMultiplier;

	public Transform trackedTransform;

	public bool sceneTime;

	public bool useLateUpdate = true;

	private float velocity;

	private Vector3 previous;

	private Renderer _renderer;

	private void Start()
	{
		_renderer = base.gameObject.GetComponent<Renderer>();
		if (trackedTransform == null)
		{
			trackedTransform = base.gameObject.transform;
		}
	}

	private void Update()
	{
		if (!useLateUpdate)
		{
			Calculate();
		}
	}

	private void LateUpdate()
	{
		if (useLateUpdate)
		{
			Calculate();
		}
	}

	private void Calculate()
	{
		if (sceneTime)
		{
			float deltaTime = StageTimeManager.GetDeltaTime(TimeType.StageTime);
			if (deltaTime < 0f)
			{
				// With sceneTime set, the inspector multiplier is overwritten: 1 while stage time
				// runs backwards, -1 otherwise.
				speedMultiplier = 1f;
			}
			else
			{
				speedMultiplier = -1f;
			}
		}
		// This works out to 100 * deltaTime. Together with the 0.01 factor and velocity, the
		// offset step becomes the distance moved times the multiplier times the x tiling. For
		// example, 0.5 units moved with a tiling of 2 and a multiplier of -1 shifts the offset by
		// -1.
		float scaledDeltaTime = 100f / (1f / Time.deltaTime);
		velocity = (trackedTransform.position - previous).magnitude / Time.deltaTime;
		// Reading Renderer.material gives this renderer its own material instance, so the offset
		// does not change other objects sharing the material.
		Vector2 textureOffset = _renderer.material.GetTextureOffset(textureName);
		float tilingX = _renderer.material.GetTextureScale(textureName).x;
		_renderer.material.SetTextureOffset(textureName, textureOffset + new Vector2(scaledDeltaTime * speedMultiplier * 0.01f * velocity * tilingX, 0f));
		// previous starts at the origin, so the first calculation measures movement from there.
		previous = trackedTransform.position;
	}
}
