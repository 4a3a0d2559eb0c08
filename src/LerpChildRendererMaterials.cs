/*
 * Blends each collected renderer's property block between paired values by amount, from 0 to 1,
 * and sets it on the renderer. Unlike the fixed-value version, it rebuilds and reapplies the
 * blocks every Update as well as on enable. Changing amount therefore takes effect on the next
 * update, including in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LerpChildRendererMaterials : ChildRendererMaterials
{
    public LerpMaterialBlockProperty[] values;
    [Range(0.0f, 1.0f)]
    public float amount;

    //================================================================================
    // Unity Functions
    //--------------------------------------------------------------------------------

    void OnEnable()
    {
        InitMaterialBlocks();
        UpdateMaterial(amount);
    }

    public virtual void Update()
    {
        InitMaterialBlocks();
        UpdateMaterial(amount);
    }

    //================================================================================
    // Material Management
    //--------------------------------------------------------------------------------

    void UpdateMaterial(float value)
    {
        for (int i = 0; i < rendererList.Length; i++)
        {
            if (rendererList[i].renderer == null)
                continue;
            MaterialBlockPropertyUtils.ApplyProperties(rendererList[i].mtlBlock, values, value);
            rendererList[i].renderer.SetPropertyBlock(rendererList[i].mtlBlock);
        }
    }
}
