/*
 * Each frame, finds every Character, takes the strongest sweet-spot strength among them, and maps
 * it through a curve to the particle emission rate.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class SweetSpotParticles : MonoBehaviour {

	[DefaultSelf(PropertyFlags.NONE)]
	public ParticleSystem system;
	public SplineMarker sweetSpot;
	public bool changeEmissionRate = true;
	public AnimationCurve emissionRange = AnimationCurve.Linear(0, 0, 1, 100);

	void Start () {

	}

	float GetMaxStrength()
	{
		float maxStrength = 0;
		Character[] allCharacters = FindObjectsOfType<Character>();
		for (int i = 0; i < allCharacters.Length; i++)
		{
			float strength = sweetSpot.GetStrengthOfObject(allCharacters[i].splineObject);
			maxStrength = Mathf.Max(strength, maxStrength);
		}
		// With no characters, this returns 0.
		return maxStrength;
	}

	void Update ()
	{
		UpdateEmission(GetMaxStrength());
	}

	void UpdateEmission (float strength)
	{
		if (changeEmissionRate)
			system.SetEmissionRate(emissionRange.Evaluate(strength));
	}
}
