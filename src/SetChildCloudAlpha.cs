/*
 * Pushes one alpha value to each listed cloud in LateUpdate, in the editor too, and deactivates
 * clouds whose alpha is zero or below. An empty list is filled from children at Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetChildCloudAlpha : MonoBehaviour
{
    public ParticleCloudColour [] clouds;
    public float alpha;

    void Start() 
    {
        if (clouds.Length < 1)
        {
            clouds = GetComponentsInChildren<ParticleCloudColour>();   
        }
    }

	void LateUpdate()
    {
        for (int i = 0;i < clouds.Length;i++)
        {
            clouds[i].alpha = alpha;
            if (alpha <= 0)
                clouds[i].gameObject.SetActive(false);
            else 
                clouds[i].gameObject.SetActive(true);
        }
    }
}
