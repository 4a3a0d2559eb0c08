using UnityEngine;

/// <summary>
/// Writes MaterialBlockProperty values into a MaterialPropertyBlock, each by its type; blended
/// properties are written at the given blend value.
/// </summary>
public static class MaterialBlockPropertyUtils
{
    /// <summary>
    /// A property without a key, or a texture property without a texture, writes nothing.
    /// </summary>
    public static void ApplyProperties(MaterialPropertyBlock block, MaterialBlockProperty property)
    {
        if (!property.IsValid())
        {
            return;
        }
        switch (property.type)
        {
            case MaterialBlockProperty.Type.Colour:
                block.SetColor(property.ID, property.colour);
                break;
            case MaterialBlockProperty.Type.Vector:
                block.SetVector(property.ID, property.vector);
                break;
            case MaterialBlockProperty.Type.Float:
            case MaterialBlockProperty.Type.Range:
                block.SetFloat(property.ID, property.value);
                break;
            case MaterialBlockProperty.Type.Texture:
                if (property.texture != null)
                {
                    block.SetTexture(property.ID, property.texture);
                }
                break;
        }
    }

    public static void ApplyProperties(MaterialPropertyBlock block, MaterialBlockProperty[] properties)
    {
        if (properties == null)
        {
            return;
        }
        for (int i = 0; i < properties.Length; i++)
        {
            ApplyProperties(block, properties[i]);
        }
    }

    /// <summary>
    /// Each pair is blended at t through its own curve, e.g. t = 0.5 on a linear pair writes the
    /// halfway value.
    /// </summary>
    public static void ApplyProperties(MaterialPropertyBlock block, LerpMaterialBlockProperty[] properties, float t)
    {
        if (properties == null)
        {
            return;
        }
        for (int i = 0; i < properties.Length; i++)
        {
            ApplyProperties(block, properties[i].Lerp(t));
        }
    }
}
