using UnityEngine;

/// <summary>
/// A scene's global material properties, set as shader globals when its lighting settings are
/// applied.
/// </summary>
public class RendererMaterialPropertyData : ScriptableObject
{
    public MaterialBlockProperty[] properties = new MaterialBlockProperty[0];

    /// <summary>
    /// Points every texture property that uses one texture at another.
    /// </summary>
    public void ReplaceTextureRefs(Texture from, Texture to)
    {
        for (int i = 0; i < properties.Length; i++)
        {
            if (properties[i].type == MaterialBlockProperty.Type.Texture && properties[i].texture == from)
            {
                properties[i] = new MaterialBlockProperty(properties[i].key, to);
            }
        }
    }
}
