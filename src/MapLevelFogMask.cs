/*
 * Exposes a fog mask's mesh and fog strength, passing them straight to the shared mesh of the mesh
 * filter and the lerp value of the renderer properties.
 */
using UnityEngine;

[RequireComponent(typeof(RendererMaterialProperties))]
public class MapLevelFogMask : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public MeshFilter filter;

    [DefaultSelf(PropertyFlags.DISABLED)]
    public RendererMaterialProperties rendererProps;

    /// <summary>
    /// Works on sharedMesh, so the mesh asset is swapped without making a per-object copy.
    /// </summary>
    public Mesh mesh{
        get{
            return filter.sharedMesh;
        }set{
            filter.sharedMesh = value;
        }
    }

    public float fogStrength{
        get{
            return rendererProps.lerpValue;
        }set{
            rendererProps.lerpValue = value;
        }
    }
}
