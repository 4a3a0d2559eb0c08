/*
 * Sets each child Rigidbody's mass from the volume of its colliders times a density. OnEnable must
 * run first: it builds a map that gives each collider to exactly one rigidbody. CalcMass then
 * walks that map and takes density either from the enum value's name or from each collider's
 * physic material name. For each collider it works out a volume by shape and adds density times
 * volume to that rigidbody's total. It finally scales the total by GlobalMassMultiplier.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MassFromPhysicMaterial : MonoBehaviour
{
    Rigidbody _rigidbody;
    List<Collider> _colliderList;
    /// <summary>
    /// Maps each rigidbody to the colliders it owns; no collider appears in more than one list.
    /// CalcMass reads it, so it is null until OnEnable has run.
    /// </summary>
    Dictionary<Rigidbody, List<Collider>> _rigidbodyColliderDictionary;

    /// <summary>
    /// Multiplies every computed mass, so leaving it at 0 sets each handled rigidbody's mass to 0.
    /// </summary>
    public float GlobalMassMultiplier;
    /// <summary>
    /// When set, it is written onto every handled collider, and per-collider densities are then
    /// read from its name.
    /// </summary>
    public PhysicMaterial GlobalPhysicMaterial;

    void OnEnable()
    {
        _rigidbodyColliderDictionary = new Dictionary<Rigidbody, List<Collider>>();
        _colliderList = new List<Collider>();
        _rigidbody = GetComponent<Rigidbody>();

        // Includes this object's own Rigidbody as well as those on children.
        Rigidbody[] rbList = GetComponentsInChildren<Rigidbody>();
        if (rbList != null)
        {
            // Going backwards lets a rigidbody later in the array claim its colliders first. An
            // earlier one, such as a parent, then skips any collider already claimed.
            for (int i = rbList.Length - 1; i >= 0; i--)
            {
                // Each rigidbody needs its own list, because the dictionary keeps a reference to
                // it.
                _colliderList = new List<Collider>();
                Collider[] col = rbList[i].transform.GetComponentsInChildren<Collider>();
                if (col != null)
                {
                    foreach (Collider c in col)
                    {
                        bool validCollider = true;
                        foreach (KeyValuePair<Rigidbody, List<Collider>> colliderList in _rigidbodyColliderDictionary)
                        {
                            if (colliderList.Value.Contains(c))
                            {
                                validCollider = false;
                                break;
                            }
                        }
                        if (validCollider)
                            _colliderList.Add(c);
                    }
                    _rigidbodyColliderDictionary.Add(rbList[i], _colliderList);
                }
            }
        }

        //this is just a fail safe, and is not required
        foreach (Rigidbody rb in _rigidbodyColliderDictionary.Keys)
        {
            // A rigidbody whose colliders were all claimed by another one also ends up with an
            // empty list.
            List<Collider> tmpCol = new List<Collider>();
            _rigidbodyColliderDictionary.TryGetValue(rb, out tmpCol);
            if (tmpCol != null && tmpCol.Count == 0)
            {
                Debug.LogWarning("Rigidbody found on " + rb.transform.name + " with no self or child colliders attached. Mass will not be calculated for this rigidbody.");
            }
        }
    }

    /// <summary>
    /// A nonzero enum value gives one density from the enum member's name for every collider. Zero
    /// reads the density from each collider's material instead.
    /// </summary>
    public void CalcMass(MaterialEnums materialEnum)
    {
        //repeat for each rigidbody found
        foreach (Rigidbody rb in _rigidbodyColliderDictionary.Keys)
        {
            float rb_mass = 0f;
            float colDensity = 0f;

            //if the materialenum is greater than 0 grab the density from the material list class
            //otherwise get it from the attached physic material
            if (materialEnum != 0)
            {
                colDensity = GetDensityFromMaterial(materialEnum.ToString());
                // Only logs. The density from the enum still wins over the assigned material.
                if (GlobalPhysicMaterial != null && materialEnum.ToString() != GlobalPhysicMaterial.name)
                {
                    Debug.Log("Applying a physic material of " + GlobalPhysicMaterial.name + " but using density values of " + materialEnum.ToString());
                }

            }

            // _rigidbody and _colliderList are scratch fields, overwritten for each rigidbody.
            _rigidbody = rb;
            _rigidbodyColliderDictionary.TryGetValue(rb, out _colliderList);
            if (_colliderList != null && _rigidbody != null && _colliderList.Count > 0)
            {
                foreach (Collider col in _colliderList)
                {
                    //if the global physic material variable is used, apply it to this colliders sharedMaterial variable
                    if (GlobalPhysicMaterial != null)
                    {
                        col.sharedMaterial = GlobalPhysicMaterial;
                    }

                    // This comes after the global material is assigned, so with a global material
                    // set this reads that material's name.
                    if (materialEnum == 0)
                    {
                        colDensity = GetDensity(col);
                    }

                    // Collider types not matched below add nothing to the mass.
                    float colVolume = 0f;
                    if (col is BoxCollider)
                    {
                        BoxCollider b = col as BoxCollider;
                        colVolume = GetVolumeFromBox(b);
                    }
                    else if (col is SphereCollider)
                    {
                        SphereCollider s = col as SphereCollider;
                        colVolume = GetVolumeFromSphere(s);
                    }
                    else if (col is CapsuleCollider)
                    {
                        CapsuleCollider c = col as CapsuleCollider;
                        colVolume = GetVolumeFromCapsule(c);
                    }
                    else if (col is MeshCollider)
                    {
                        MeshCollider m = col as MeshCollider;
                        Mesh mesh = m.sharedMesh;
                        if (mesh == null)
                        {
                            Debug.LogWarning("Trying to calculate volume from mesh collider on " + col.gameObject.name + " but no mesh was found on MeshCollider. Cannot calculate volume.");
                        }
                        else
                        {
                            colVolume = GetVolumeFromMesh(mesh);
                        }
                    }

                    // Example: a 1×1×1 box with a Wood material adds 500 × 1 = 500; a multiplier
                    // of 1 then gives mass 500.
                    rb_mass += colDensity * colVolume;
                }
                _rigidbody.mass = rb_mass * GlobalMassMultiplier;
            }
        }
    }

    /// <summary>
    /// Adds up the signed tetrahedron volumes of all triangles. This assumes a closed mesh with
    /// consistent winding, so the parts outside the shape cancel out. The absolute value removes
    /// the sign that comes from winding direction. A unit cube mesh gives 1.
    /// </summary>
    float GetVolumeFromMesh(Mesh mesh)
    {
        // Reads the index list three entries at a time, one triangle per step.
        int[] tris = mesh.triangles;
        Vector3[] verts = mesh.vertices;
        float vol = 0f;

        for (int i = 0; i < tris.Length; i += 3)
        {
            Vector3 v1 = verts[tris[i + 0]];
            Vector3 v2 = verts[tris[i + 1]];
            Vector3 v3 = verts[tris[i + 2]];
            vol += CalculateTriangleVolume(v1, v2, v3);
        }

        return Mathf.Abs(vol);
    }

    float CalculateTriangleVolume(Vector3 vert1, Vector3 vert2, Vector3 vert3)
    {
        float vol = 0f;
        float v321 = (vert3.x * vert2.y) * vert1.z;
        float v231 = (vert2.x * vert3.y) * vert1.z;
        float v312 = (vert3.x * vert1.y) * vert2.z;
        float v132 = (vert1.x * vert3.y) * vert2.z;
        float v213 = (vert2.x * vert1.y) * vert3.z;
        float v123 = (vert1.x * vert2.y) * vert3.z;
        // Each triangle contributes the signed volume of the tetrahedron it forms with the mesh
        // origin, which is a sixth of the triple product. For example, (1,0,0), (0,1,0), (0,0,1)
        // gives 1/6.
        vol = (-v321 + v231 + v312 - v132 - v213 + v123) * 0.16666666666666666666666666666667f;
        return vol;
    }

    float GetVolumeFromBox(BoxCollider box)
    {
        // Uses only the collider's size values. Example: size (2, 1, 3) gives 6.
        return box.size.x * box.size.y * box.size.z;
    }

    float GetVolumeFromSphere(SphereCollider sphere)
    {
        // Uses 4/3·π·r³; radius 1 gives about 4.19.
        return 1.33333333333333333333333333333f * Mathf.PI * sphere.radius * sphere.radius * sphere.radius;
    }

    float GetVolumeFromCapsule(CapsuleCollider capsule)
    {
        // A sphere of the capsule's radius plus a cylinder of length height − 2r, clamped at 0.
        // Example: r = 0.5 and h = 2 give 0.524 + 0.785 ≈ 1.31.
        return 1.33333333333333333333333333333f * Mathf.PI * capsule.radius * capsule.radius * capsule.radius + 1.0f * Mathf.PI * capsule.radius * capsule.radius * Mathf.Max(0f, capsule.height - 2f * capsule.radius);
    }

    float GetDensity(Collider col)
    {
        float colDensity = 0f;
        // A collider without a material falls back to water density, 1000.
        if (col != null && col.sharedMaterial != null)
        {
            colDensity = GetDensityFromMaterial(col.sharedMaterial.name);
        }
        else
        {
            Debug.LogWarning("No physic material applied on " + transform.name + " default density of water is used for mass calculation.", this.gameObject);
            colDensity = 1000f;
        }

        return colDensity;
    }

    /// <summary>
    /// Matches by case-sensitive substring, and the first match wins. "ConcreteLightWeight" is
    /// therefore checked before "Concrete", and a name such as "SteelMetal" returns 7870 from the
    /// Iron/Metal check. Values are in kg per cubic unit when one unit is taken as a metre.
    /// </summary>
    float GetDensityFromMaterial(string materialName)
    {
        if (materialName.Contains("Wood"))
            return 500f;

        if (materialName.Contains("Iron") || materialName.Contains("Metal"))
            return 7870f;

        if (materialName.Contains("Stone"))
            return 2550f;

        if (materialName.Contains("Paper"))
            return 925f;

        if (materialName.Contains("ConcreteLightWeight"))
            return 1560f;

        if (materialName.Contains("Concrete"))
            return 2240f;

        if (materialName.Contains("Clay"))
            return 2000f;

        if (materialName.Contains("Aluminum"))
            return 2700f;

        if (materialName.Contains("Gold"))
            return 19290f;

        if (materialName.Contains("Bone"))
            return 1850f;

        if (materialName.Contains("Glass"))
            return 2600f;

        if (materialName.Contains("Dirt"))
            return 1200f;

        if (materialName.Contains("Rubber"))
            return 1100f;

        if (materialName.Contains("Ice"))
            return 917f;

        if (materialName.Contains("PlasticSoft"))
            return 940f;

        if (materialName.Contains("PlasticHard"))
            return 1390f;

        if (materialName.Contains("Steel"))
            return 7872f;

        if (materialName.Contains("Copper"))
            return 8850f;

        if (materialName.Contains("Flour"))
            return 560f;

        if (materialName.Contains("Sugar"))
            return 1040f;

        if (materialName.Contains("Lead"))
            return 11340f;

        if (materialName.Contains("Cork"))
            return 225f;

        if (materialName.Contains("Water"))
            return 1000f;

        // Any name with no matching substring, including an empty one, gets 1000.
        Debug.LogWarning("No density value found for " + materialName + " default density of water is used for mass calculation.", this.gameObject);
        return 1000f;
    }
}
