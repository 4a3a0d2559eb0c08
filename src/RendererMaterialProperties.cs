using System;
using UnityEngine;

/// <summary>
/// Per-renderer material values: the fixed properties plus the blended ones at lerpValue, written
/// to this object's renderer through a property block every frame (and at once by
/// UpdateProperties).
/// </summary>
[ExecuteInEditMode]
public class RendererMaterialProperties : MonoBehaviour
{
    public MaterialBlockProperty[] properties = new MaterialBlockProperty[0];

    public LerpMaterialBlockProperty[] lerpProperties = new LerpMaterialBlockProperty[0];

    [Range(0f, 1f)]
    public float lerpValue;

    [NonSerialized]
    private MaterialPropertyBlock block;

    [NonSerialized]
    private Renderer targetRenderer;

    /// <summary>
    /// Replaces the fixed property with the same key, or adds it.
    /// </summary>
    public void Set(MaterialBlockProperty property)
    {
        for (int i = 0; i < properties.Length; i++)
        {
            if (properties[i].key == property.key)
            {
                properties[i] = property;
                return;
            }
        }
        Array.Resize(ref properties, properties.Length + 1);
        properties[properties.Length - 1] = property;
    }

    /// <summary>
    /// Writes every property into the given block; blended ones come last, so they win a shared key.
    /// </summary>
    public void GetAllProperties(MaterialPropertyBlock target)
    {
        MaterialBlockPropertyUtils.ApplyProperties(target, properties);
        MaterialBlockPropertyUtils.ApplyProperties(target, lerpProperties, lerpValue);
    }

    public void UpdateProperties()
    {
        if (targetRenderer == null)
        {
            targetRenderer = GetComponent<Renderer>();
        }
        if (targetRenderer == null)
        {
            return;
        }
        if (block == null)
        {
            block = new MaterialPropertyBlock();
        }
        block.Clear();
        GetAllProperties(block);
        targetRenderer.SetPropertyBlock(block);
    }

    private void LateUpdate()
    {
        UpdateProperties();
    }
}
