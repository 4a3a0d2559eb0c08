/*
 * Shades a particle cloud each frame. It reads the live particles, sets each one's colour by its
 * height between a shadow and a highlight colour, then writes them back. The colour properties are
 * virtual so a subclass can supply blended colours.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class ParticleCloudColour : MonoBehaviour
{
    public float m_Drift = 0.85f;

    ParticleSystem m_System;
    ParticleSystem.Particle[] m_Particles;

	public float alpha = 1;
	public float _CloudRadius = 60;

	public SceneNamedColour highlight = new SceneNamedColour("CloudHighlight");
	public SceneNamedColour shadow = new SceneNamedColour("CloudShadow");

	public virtual Color highlightColour { get { return highlight.colour; } }
	public virtual Color shadowColour { get { return shadow.colour; } }

    void LateUpdate()
    {
        // Populate system
        InitializeIfNeeded();
        int numParticlesAlive = m_System.GetParticles(m_Particles);
        Color shadow = GameObjectUtils.WithAlpha(shadowColour, alpha);
        Color highlight = GameObjectUtils.WithAlpha(highlightColour, alpha);
        
        // Change only the particles that are alive
		var cloudHeightOverScale = m_Drift * _CloudRadius * transform.localScale.y;
        for (int i = 0; i < numParticlesAlive; i++)
		{
			m_Particles[i].startColor = Color.Lerp(shadow, highlight, m_Particles[i].position.y + cloudHeightOverScale);
		}
        
        // Update the particle system
        m_System.SetParticles(m_Particles, numParticlesAlive);
    }

    void InitializeIfNeeded()
    {
        if (m_System == null)
            m_System = GetComponent<ParticleSystem>();

        // The buffer only grows, so it always fits maxParticles for GetParticles.
        if (m_Particles == null || m_Particles.Length < m_System.main.maxParticles)
            m_Particles = new ParticleSystem.Particle[m_System.main.maxParticles];
    }
}
