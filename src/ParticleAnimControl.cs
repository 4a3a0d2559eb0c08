using UnityEngine;

/// <summary>
/// Plays or stops the particle systems under this object as play is switched.
/// </summary>
public class ParticleAnimControl : MonoBehaviour
{
    public bool play;

    private bool playing;

    private void Start()
    {
        Apply();
    }

    private void Update()
    {
        if (play != playing)
        {
            Apply();
        }
    }

    private void Apply()
    {
        playing = play;
        foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
        {
            if (play)
            {
                system.Play();
            }
            else
            {
                system.Stop();
            }
        }
    }
}
