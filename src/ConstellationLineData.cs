/*
 * Holds the appearance settings for constellation lines as an asset. GetDataHash folds every
 * setting into one number, so two sets of settings can be compared cheaply.
 */
using UnityEngine;

public class ConstellationLineData : ScriptableObject
{
    public bool useGlobalWidth = true;
    public Material lineMaterial;

    public float lineWidth;
    public bool useScreenSpace;

    public Color lineColor;

    public int cornerVerts;
    public int endVerts;

    public MaterialBlockProperty[] materialProperties;
    public LerpMaterialBlockProperty[] lerpMaterialsProperties;

    public int GetDataHash()
    {
        int hash = 0;

        // A missing material adds nothing, which leaves the hash at zero before the width is mixed
        // in.
        if (lineMaterial != null)
        {
            hash = hash * 31 + lineMaterial.GetHashCode();
        }

        hash = hash * 31 + lineWidth.GetHashCode();
        hash = hash * 31 + useScreenSpace.GetHashCode();
        hash = hash * 31 + useGlobalWidth.GetHashCode();

        hash = hash * 31 + lineColor.GetHashCode();
        hash = hash * 31 + cornerVerts.GetHashCode();
        hash = hash * 31 + endVerts.GetHashCode();


        // A null property array contributes zero; otherwise GetListHash combines its entries.
        hash = hash * 31 + (materialProperties == null ? 0 : materialProperties.GetListHash());
        hash = hash * 31 + (lerpMaterialsProperties == null ? 0 : lerpMaterialsProperties.GetListHash());

        return hash;
    }
}
