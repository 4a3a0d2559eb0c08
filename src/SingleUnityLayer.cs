using System;
using UnityEngine;

/// <summary>
/// Wrapper for a single unity layer type
/// 
/// NOTE: This is done be save having a layer param in a single integer instead of a simple field.
/// This allows the inspector to detect the type, and provide correct layer selection dropdowns
/// </summary>
[Serializable]
public class SingleUnityLayer
{
    [SerializeField]
    int m_LayerIndex;

    public int LayerIndex
    {
        get
        {
            return m_LayerIndex;
        }
    }

    /// <summary>
    /// Out-of-range values, and layer 0, are silently ignored and the old index is kept.
    /// </summary>
    public void Set(int _layerIndex)
    {
        //clamp to only accept valid layers
        if (((_layerIndex > 0) && (_layerIndex < 32)))
        {
            m_LayerIndex = _layerIndex;
        }
    }

    /// <summary>
    /// Build the appropriate LayerMask for this layer
    /// </summary>
    public int Mask
    {
        get
        {
            // For example, layer 8 gives mask 256.
            return 1 << m_LayerIndex;
        }
    }
}
