/*
 * Copies another camera's world position, rotation and scale onto this camera's object, but only
 * while this component is active and enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CopySceneCamera : MonoBehaviour {

    public void Start()
    {
    }

    public void TrackCamera(Camera sceneCam)
    {
        if (isActiveAndEnabled)
        {
            Transform thisT = transform;
            Transform sceneCamT = sceneCam.transform;

            if (sceneCamT != null)
            {
                // Detached so the other camera's world scale can be written as a local scale;
                // reattaching through the parent property keeps the world pose just set.
                Transform oldParent = thisT.parent;
                thisT.parent = null;

                thisT.position = sceneCamT.position;
                thisT.rotation = sceneCamT.rotation;
                thisT.localScale = sceneCamT.lossyScale;

                thisT.parent = oldParent;
            }
        }
    }
    
}
