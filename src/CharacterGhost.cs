/*
 * Makes a static mesh snapshot of a character's current skinned pose and shows it with the ghost
 * materials, then can fade and shrink it away. Each skinned renderer is baked, and its submeshes
 * are grouped by shader. Each group is merged into one mesh, and the groups are combined into a
 * single mesh with one submesh per group. SetAlpha tints the renderer's instanced material and
 * shifts its render queue. Evaporate drives SetAlpha and the scale over time, then destroys the
 * mesh, the material and the object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CharacterGhost : MonoBehaviour {
    private int renderOrder;

    public static CharacterGhost CreateGhost(CharacterIdentifier charID) {
        Debug.LogFormat("CreateGhost({0})", charID);
        // Unknown returns null without looking anything up; every call is logged.
        if(charID != CharacterIdentifier.Unknown) {
            Character c = Character.Get(charID);
            return CreateGhost(c.gameObject, c.data.ghostMaterials);
        }
        return null;
    }

    private static CharacterGhost CreateGhost(GameObject go, Material[] mmm) {
        Matrix4x4 mtxWorldToLocal = go.transform.worldToLocalMatrix;
        SkinnedMeshRenderer[] smrs = go.GetComponentsInChildren<SkinnedMeshRenderer>();

        List<CombineInstanceWithExternalMaterialIndex> combine = new List<CombineInstanceWithExternalMaterialIndex>();
        List<Mesh> finalSubmeshes = new List<Mesh>();
        List<Mesh> bakedMeshes = new List<Mesh>();
        MaterialSubMeshMappings materialMappings = new MaterialSubMeshMappings();

        foreach(SkinnedMeshRenderer smr in smrs) {
            Mesh smMesh = new Mesh();
            smr.BakeMesh(smMesh);
            bakedMeshes.Add(smMesh);

            for(int i = 0; i < smMesh.subMeshCount; i++) {
                CombineInstanceWithExternalMaterialIndex ci = new CombineInstanceWithExternalMaterialIndex();
                ci.combineInstance = new CombineInstance();
                ci.combineInstance.mesh = smMesh;
                // Each part is brought into the root's local space (root world-to-local times part
                // local-to-world), so the combined mesh lines up once the ghost is placed at the
                // root's position and rotation.
                ci.combineInstance.transform = mtxWorldToLocal * smr.transform.localToWorldMatrix;
                ci.combineInstance.subMeshIndex = i;
                // Submeshes whose materials share a shader go into the same group; group numbers
                // follow the order in which each shader is first seen.
                ci.externalSubMeshIndex = materialMappings.GetSubMeshForMaterial(smr.sharedMaterials[i]);
                combine.Add(ci);
            }
        }

        // First pass: for each group, all of its submeshes are merged into one mesh with their
        // transforms applied.
        for(int finalSubmeshIndex = 0; finalSubmeshIndex < materialMappings.GetSubMeshCount(); finalSubmeshIndex++) {
            Mesh finalMesh = new Mesh();
            List<CombineInstance> combineInstancesForMesh = new List<CombineInstance>();
            for(int i = 0; i < combine.Count; i++) {
                if(combine[i].externalSubMeshIndex == finalSubmeshIndex) {
                    combineInstancesForMesh.Add(combine[i].combineInstance);
                }
            }
            finalMesh.CombineMeshes(combineInstancesForMesh.ToArray(), true, true);
            finalSubmeshes.Add(finalMesh);
        }

        List<CombineInstance> combineFinalSubmeshes = new List<CombineInstance>();

        for(int i = 0; i < finalSubmeshes.Count; i++) {
            CombineInstance ci = new CombineInstance();
            ci.mesh = finalSubmeshes[i];
            combineFinalSubmeshes.Add(ci);
        }
        
        CharacterGhost ghost = new GameObject(go.name + " (GHOST)").AddComponent<CharacterGhost>();

        Mesh ghostWingsMesh = new Mesh();
        // Second pass: useMatrices is false because the transforms were already applied, and
        // mergeSubMeshes is false so that each group stays its own submesh.
        ghostWingsMesh.CombineMeshes(combineFinalSubmeshes.ToArray(), false, false); // Registered as 1 submesh per material.
        // The baked and per-group meshes are only inputs; the combined mesh holds its own copy of
        // the data, so they are destroyed.
        foreach(Mesh m in bakedMeshes) {
            Destroy(m);
        }
        foreach(Mesh m in finalSubmeshes) {
            Destroy(m);
        }

        // The i-th material in mmm draws group i, so the material order is matched to the
        // first-seen shader order.
        ghost.GetOrAddComponent<MeshRenderer>().sharedMaterials = mmm;
        ghost.GetOrAddComponent<MeshFilter>().sharedMesh = ghostWingsMesh;
        ghost.transform.position = go.transform.position;
        ghost.transform.rotation = go.transform.rotation;
        // The ghost is created without a parent, so the character's world scale becomes its local
        // scale.
        ghost.transform.localScale = go.transform.lossyScale;
        // The base render queue comes from the first material; SetAlpha offsets it.
        ghost.renderOrder = mmm[0].renderQueue;
        return ghost;
    }

    public void SetAlpha(float alpha) {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        // Renderer.material gives this renderer its own instance of the first material, so the
        // shared asset is not modified.
        mr.material.SetColor("_Color", GameObjectUtils.WithAlpha(Color.white, alpha));
        // For example, with renderOrder 3000, alpha 1 gives queue 2936 and alpha 0.5 gives 2968,
        // so more opaque ghosts draw earlier.
        mr.material.renderQueue = (renderOrder - Mathf.RoundToInt(alpha * 64));
    }

    public struct CombineInstanceWithExternalMaterialIndex {
        public CombineInstance combineInstance;
        public int externalSubMeshIndex { get; set; }
    }

    public class MaterialSubMeshMappings {
        private List<Material> materials = new List<Material>();

        /// <summary>
        /// Materials are matched by shader only, not by identity; a shader not seen before is
        /// appended as a new group.
        /// </summary>
        public int GetSubMeshForMaterial(Material material) {
            for(int i = 0; i < materials.Count; i++) {
                if(material.shader == materials[i].shader) {
                    return i;
                }
            }
            materials.Add(material);
            return materials.Count - 1;
        }

        public int GetSubMeshCount() {
            return materials.Count;
        }
    }

    [System.Serializable]
    public struct EvaporationData {
        public float duration;
        public TimeType timeType;
        public AnimationCurve alphaCurve, scaleCurve;
    }
    
    public void Evaporate(EvaporationData data) {
        StartCoroutine(EvaporateCoroutine(data));
    } 

    private IEnumerator EvaporateCoroutine(EvaporationData data) {
        float timer = 0f;
        Vector3 initialScale = transform.localScale;
        while(timer < data.duration) {
            // The absolute value keeps the timer moving forward even if the time source runs
            // backwards. The final step can push ratio past 1, and both curves are then evaluated
            // there.
            timer += Mathf.Abs(StageTimeManager.GetDeltaTime(data.timeType));
            float ratio = (timer / data.duration);
            SetAlpha(data.alphaCurve.Evaluate(ratio));
            transform.localScale = (initialScale * data.scaleCurve.Evaluate(ratio));
            yield return null;
        }
        Destroy(GetComponent<MeshFilter>().sharedMesh);
        Destroy(GetComponent<MeshRenderer>().material);
        Destroy(this.gameObject);
    }
}
