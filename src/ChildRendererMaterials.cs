/*
 * Gathers renderers below this object into rendererList, each paired with a MaterialPropertyBlock
 * that subclasses fill and push to the renderer. Both finder methods build a fresh list and
 * replace rendererList wholesale, so earlier entries and their blocks are dropped. The blocks are
 * not serialized, so InitMaterialBlocks has to run after loading or after a find before any block
 * is touched.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[ExecuteInEditMode]
public class ChildRendererMaterials : MonoBehaviour
{
    [Serializable]
    public struct RendererPair
    {
        [FormerlySerializedAs("first")] // rename
        public Renderer renderer;
        [NonSerialized]
        public MaterialPropertyBlock mtlBlock;

        public RendererPair(Renderer r)
        {
            // Resets all fields first so the struct is fully assigned; mtlBlock stays null until
            // InitMaterialBlocks runs.
            this = new RendererPair();
            renderer = r;
        }

        /// <summary>
        /// Needs both renderer and mtlBlock to be set.
        /// </summary>
        public void Apply() { renderer.SetPropertyBlock(mtlBlock); }
    }

    public RendererPair[] rendererList = new RendererPair[0];

    //================================================================================
    // Finding Methods
    //--------------------------------------------------------------------------------

    public void FindAllChildrenMatchingFilter(string filterString)
    {
        var newRendererList = new System.Collections.Generic.List<RendererPair>();

        // Mesh Renderer
        var meshRendererList = GetComponentsInChildren<MeshFilter>();
        foreach (var mf in meshRendererList)
        {
            var meshName = mf.sharedMesh ?? mf.mesh;
            // Matching is a case-sensitive substring test on the mesh name, so an empty filter
            // matches every named mesh.
            if (meshName != null && meshName.name.Contains(filterString))
            {
                // An object with a MeshFilter but no MeshRenderer adds a pair with a null
                // renderer, which the apply loops skip.
                newRendererList.Add(new RendererPair(mf.GetComponent<MeshRenderer>()));
            }
        }

        // Skinned Mesh Renderer
        var skinnedMeshRendererList = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var skin in skinnedMeshRendererList)
        {
            if (skin.sharedMesh != null && skin.sharedMesh.name.Contains(filterString))
            {
                newRendererList.Add(new RendererPair(skin));
            }
        }

        // Line Renderer
        var lineRendererList = GetComponentsInChildren<LineRenderer>();
        foreach (var line in lineRendererList)
        {
            // Line renderers have no mesh, so the GameObject name is matched instead.
            if (line.name.Contains(filterString))
            {
                newRendererList.Add(new RendererPair(line));
            }
        }

        // Done!
        rendererList = newRendererList.ToArray();
    }

    public void FindAllGenericRenderersMatchingFilter(string filterString)
    {
        var newRendererList = new System.Collections.Generic.List<RendererPair>();

        // Matches any Renderer type by its GameObject name, including a renderer on this object
        // itself.
        foreach (var r in GetComponentsInChildren<Renderer>())
        {
            if (r.name.Contains(filterString))
            {
                newRendererList.Add(new RendererPair(r));
            }
        }

        // Done!
        rendererList = newRendererList.ToArray();
    }

    //================================================================================
    // Material Management
    //--------------------------------------------------------------------------------

    protected void InitMaterialBlocks()
    {
        for (int i = 0; i < rendererList.Length; i++)
        {
            // Existing blocks are reused rather than replaced.
            if (rendererList[i].mtlBlock == null) rendererList[i].mtlBlock = new MaterialPropertyBlock();

            if (rendererList[i].renderer != null)
            {
                var drm = rendererList[i].renderer.GetComponent<RendererMaterialProperties>();
                // Lets a RendererMaterialProperties on the same object write its properties into
                // the block.
                if (drm != null) drm.GetAllProperties(rendererList[i].mtlBlock);
            }
        }
    }
}
