/*
 * Applies a fixed list of property values to every renderer the base class has collected. On each
 * enable it creates any missing per-renderer blocks and lets a RendererMaterialProperties on each
 * renderer write into them. It then passes each block with values to
 * MaterialBlockPropertyUtils.ApplyProperties and sets the block back on its renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChildMaterialBlockProperties : ChildRendererMaterials
{
    public MaterialBlockProperty[] values;

    //================================================================================
    // Unity Functions
    //--------------------------------------------------------------------------------

    void Start()
    {
        // Ensure AFTER other components enable themselves
        CoroutineRunner.CallbackThisFrame(OnEnable);
    }

    void OnEnable()
    {
        InitMaterialBlocks();
        UpdateMaterial();
    }

    //================================================================================
    // Material Management
    //--------------------------------------------------------------------------------

    void UpdateMaterial()
    {
        for (int i = 0; i < rendererList.Length; i++)
        {
            // Pairs whose renderer is missing are skipped.
            if (rendererList[i].renderer == null)
                continue;
            MaterialBlockPropertyUtils.ApplyProperties(rendererList[i].mtlBlock, values);
            rendererList[i].renderer.SetPropertyBlock(rendererList[i].mtlBlock);
        }
    }
}
