/*
 * Crossfades between two AudioSources by driving the mixer parameters "VolumeA" and "VolumeB".
 * While isCrossFading, Update eases a 0–1 level toward zero and maps its square root onto -40..0
 * for the outgoing side, using the complement for the incoming side. Once the level is nearly
 * zero, the two sides swap roles.
 */
using UnityEngine;
using UnityEngine.Audio;

public class CrossFadeAudioOnSceneChange : MonoBehaviour {

    private const float LOWEST_LEVEL = -40;
    private const float HIGHEST_LEVEL = 0;

    [System.Serializable]
    public struct SceneAudioClipPair {
        public string shortName;
        public AudioClip audioClip;
    }

    public AudioSource musicSideA;
    public AudioSource musicSideB;
    public SceneAudioClipPair[] pairs;
    public float fadeSpeed = 1;
    public bool isCrossFading = false;
    public AudioSource currentSource;
    public float currentVolume = 1f;

    /// <summary>
    /// The side other than currentSource; if currentSource is neither side, this is musicSideA.
    /// </summary>
    public AudioSource nextSource
    {
        get
        {
            return currentSource == musicSideA ? musicSideB : musicSideA;
        }
    }

    private string currentSourceVolume
    {
        get
        {
            return currentSource == musicSideA ? "VolumeA" : "VolumeB";
        }
    }

    private string nextSourceVolume
    {
        get
        {
            return currentSource == musicSideA ? "VolumeB" : "VolumeA";
        }
    }

    void Awake () {

    }
	
    void OnDestroy()
    {

    }

	void Update ()
    {
        if (isCrossFading)
        {

            // Exponential decay: at 60 fps with fadeSpeed 1 each frame multiplies the level by
            // about 0.983, reaching the 0.00005 cutoff after roughly 9.8 s.
            currentVolume = Mathf.Lerp(currentVolume, 0, Time.deltaTime * fadeSpeed);

            if (currentVolume <= 0.00005f)
            {
                currentVolume = 0;

                // Example: a level of 0.25 has root 0.5, putting both sides at -20; a level of 0
                // sets the outgoing side to -40 and the incoming side to 0.
                float currentVolumeInDb = Mathf.Sqrt(currentVolume);
                currentSource.outputAudioMixerGroup.audioMixer.SetFloat(currentSourceVolume, Mathf.Lerp(LOWEST_LEVEL, HIGHEST_LEVEL, currentVolumeInDb));
                nextSource.outputAudioMixerGroup.audioMixer.SetFloat(nextSourceVolume, Mathf.Lerp(LOWEST_LEVEL, HIGHEST_LEVEL, 1 - currentVolumeInDb));
                currentSource = nextSource;
                // After the swap, nextSource is the old outgoing source, so this call stops the
                // one that just faded out.
                nextSource.Stop();                
                isCrossFading = false;
                currentVolume = 1;
            }
            else
            {
                float currentVolumeInDb = Mathf.Sqrt(currentVolume);
                currentSource.outputAudioMixerGroup.audioMixer.SetFloat(currentSourceVolume, Mathf.Lerp(LOWEST_LEVEL, HIGHEST_LEVEL, currentVolumeInDb));
                nextSource.outputAudioMixerGroup.audioMixer.SetFloat(nextSourceVolume, Mathf.Lerp(LOWEST_LEVEL, HIGHEST_LEVEL, 1 - currentVolumeInDb));
            }
        }
	}

    /// <summary>
    /// Loads the clip into the idle side and starts it; Update then performs the fade.
    /// </summary>
    private void CrossFadeIntoAudioClip(AudioClip clip)
    {
        isCrossFading = true;
        nextSource.clip = clip;
        nextSource.Play();
    }
}
