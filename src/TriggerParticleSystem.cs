/*
 * Plays or stops a particle system when isPlaying changes, and can clear particles on each change.
 * _isPlaying holds the last applied state so changes are detected by comparison. Start applies the
 * initial state.
 */
using System.Collections;
using UnityEngine;

public class TriggerParticleSystem : MonoBehaviour {
	
	public bool isPlaying;
	public bool clearOnChange;

	bool _isPlaying;

	void Start () {
		_isPlaying = isPlaying;
		UpdateParticles();
	}

	void Update () {
		if(_isPlaying != isPlaying)
		{
			_isPlaying = isPlaying;
			UpdateParticles();
		}
	}

	void UpdateParticles()
	{
		if(_isPlaying)
		{
			GetComponent<ParticleSystem>().Play();
			var emission = GetComponent<ParticleSystem>().emission;
			emission.enabled = true;
			// Clearing is deferred to the end of the frame, after Play or Stop has taken effect.
			if(clearOnChange)
				StartCoroutine(ClearRoutine());
		}
		else
		{
			GetComponent<ParticleSystem>().Stop();
			var emission = GetComponent<ParticleSystem>().emission;
			emission.enabled = false;
			if(clearOnChange)
				StartCoroutine(ClearRoutine());
		}
	}

	IEnumerator ClearRoutine()
	{
		yield return new WaitForEndOfFrame();
		GetComponent<ParticleSystem>().Clear();
	}
}
