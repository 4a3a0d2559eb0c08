/*
 * Turns horizontal dragging of a ScrollRect into RewiredInput.magicInput, so the drag moves time
 * like the stick does. Each frame, if scroll velocity is near zero and there is no other input, it
 * stops the scroll, clears the offset and recentres to 0.5. Otherwise the position change since
 * last frame becomes a per-second rate, scaled and clamped to [-1,1].
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ScrollbarGardenInput : MonoBehaviour
{
	[DefaultSelf]
	public ScrollRect scrollArea; 
	public float VALUE;
	public float minVelocity = 0.00001f;
	public Vector2 funTime = Vector2.zero;
	public float unitsPerFrame = 1f;
	private void Start()
	{
		this.scrollArea.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<Vector2>(this.OnScrollChanged));
	}
	
	private void Update()
	{
		if (Mathf.Abs(this.scrollArea.velocity.x) < this.minVelocity && !RewiredInput.instance.HasAnyInput())
		{
			this.scrollArea.velocity = this.scrollArea.velocity.WithX(0f);
			RewiredInput.magicInput = 0f;
			// Recentring means every drag is measured from the middle of the scroll range.
			this.scrollArea.horizontalNormalizedPosition = this.VALUE = 0.5f; // Reset
		}
		else
		{
			float positionDelta = this.scrollArea.horizontalNormalizedPosition - this.VALUE;
			this.VALUE = this.scrollArea.horizontalNormalizedPosition;
			// With unitsPerFrame 1, a 0.01 change over 0.02 s gives 0.5; a 0.05 change gives 2.5,
			// clamped to 1.
			RewiredInput.magicInput =  Mathf.Clamp(unitsPerFrame*(positionDelta / Time.deltaTime),-1,1);
            // funTime keeps the unclamped rate and the clamped offset; nothing in this file reads
            // them.
            funTime.x = unitsPerFrame*(positionDelta / Time.deltaTime);
            funTime.y = RewiredInput.magicInput;
		}
	}
	public void OnScrollChanged(Vector2 value)
	{
	}
}
