/*
 * Switches a character's skinned renderers between its default material and a private copy of its
 * first ghost material, and writes the alpha-adjusted default colour through one shared property
 * block. SetAlpha is the entry point. It swaps materials only when alpha crosses the threshold,
 * then updates the colour and the ghost render queue.
 */
using UnityEngine;

class CharacterMaterialData {
    private const string ShaderColourKey = "_Color";
    private const float AlphaLimit = 0.99648437f;

    private Character character;
    private SkinnedMeshRenderer[] renderers;
    private MaterialPropertyBlock alphaPropBlock;
    private bool usingAlpha;
    private Color defaultColour;
    private int defaultRenderOrder;
    private Material ghostMaterial;

    public CharacterMaterialData(Character c) {
        this.character = c;
        this.renderers = c.GetComponentsInChildren<SkinnedMeshRenderer>();
        this.alphaPropBlock = new MaterialPropertyBlock();
        this.usingAlpha = false;
        this.defaultColour = c.data.defaultMaterial.GetColor(ShaderColourKey);
        foreach (SkinnedMeshRenderer r in renderers) {
            r.SetPropertyBlock(alphaPropBlock);
        }
        // A copy is used so that changing its render queue does not alter the shared ghost
        // material asset.
        this.ghostMaterial = new Material(character.data.ghostMaterials[0]);
        defaultRenderOrder = ghostMaterial.renderQueue;
    }

    public bool IsValid() {
        return this.character != null && this.character.gameObject != null;
    }

    public void SetAlpha(float alpha) {
        // Materials change only on a crossing. Going from 1 to 0.5 swaps to the ghost material; a
        // later 0.7 only updates the colour.
        bool alphaState = alpha < AlphaLimit;
        if (usingAlpha != alphaState) {
            usingAlpha = alphaState;
            if (alphaState) {
                // off => on
                Debug.LogFormat(character, "Normal -> Ghost [{0}]", alpha);
                ReplaceMaterials(character.data.defaultMaterial, ghostMaterial);
            } else {
                // on => off
                Debug.LogFormat(character, "!!! Ghost -> Normal [{0}]", alpha);
                ReplaceMaterials(ghostMaterial, character.data.defaultMaterial);
            }

        }
        SetColour(GameObjectUtils.WithAlpha(defaultColour, alpha));
    }

    private void ReplaceMaterials(Material from, Material to) {
        foreach (SkinnedMeshRenderer smr in renderers) {
            bool changeMade = false;
            // Unity's sharedMaterials getter returns a copy of the array, so edits count only
            // after it is assigned back.
            Material[] materials = smr.sharedMaterials;
            for (int mIndex = 0; mIndex < materials.Length; mIndex++) {
                if (materials[mIndex] == from) {
                    materials[mIndex] = to;
                    changeMade = true;
                }
            }
            if (changeMade) {
                smr.sharedMaterials = materials;
            }
            smr.SetPropertyBlock(this.alphaPropBlock);
        }
    }

    private void SetColour(Color col) {
        if (col.a < AlphaLimit) {
            this.alphaPropBlock.SetColor(ShaderColourKey, col);
            foreach (SkinnedMeshRenderer r in renderers) {
                r.SetPropertyBlock(alphaPropBlock);
            }
            // For example, defaultRenderOrder 3000 and alpha 0.5 give 3000 − 32 = 2968.
            ghostMaterial.renderQueue = (defaultRenderOrder - Mathf.RoundToInt((col.a) * 64));
        } else {
            // At or above the threshold the block's colour override is cleared.
            this.alphaPropBlock.Clear();
        }
    }
}
