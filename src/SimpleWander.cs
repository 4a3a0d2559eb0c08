/*
 * Moves this transform with an ElementalWander around a hover zone. It initialises at the zone's
 * position on Start and applies the wander each LateUpdate. In the editor it only runs when
 * updateInEditor is set, and nothing happens without a zone.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SimpleWander : MonoBehaviour
{
    public ElementalHoverZone wanderZone;
    public ElementalWander wanderBehaviour;
    public bool updateInEditor;

    public SimpleWander()
    {
    }

    public void Start()
    {
        if (this.wanderZone != null)
        {
            if (Application.isPlaying || this.updateInEditor)
            {
                this.wanderBehaviour.InitialiseAtPosition(transform, this.wanderZone.transform.position);
            }
        }
    }

    public void LateUpdate()
    {
        if (this.wanderZone != null)
        {
            if (Application.isPlaying || this.updateInEditor)
            {
                this.wanderBehaviour.ApplyWander(transform, this.wanderZone);
            }
        }
    }
}
