/*
 * Each frame, sets this object's particle start color to the linked BottleSmash's current color.
 */
using UnityEngine;

public class PS_Color : MonoBehaviour
{
	private void Start()
	{
		this.ps = base.GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		ParticleSystem.MainModule main = this.ps.main;
		// Only newly emitted particles take this color; particles already alive keep theirs.
		main.startColor = new ParticleSystem.MinMaxGradient(this.bottleSmash.color);
	}

	public BottleSmash bottleSmash;

	private ParticleSystem ps;
}
