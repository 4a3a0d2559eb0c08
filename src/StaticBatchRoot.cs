/*
 * On Awake, combines the meshes under this object into static batches.
 */
using UnityEngine;

public class StaticBatchRoot : MonoBehaviour
{
    void Awake()
    {
        StaticBatchingUtility.Combine(gameObject);
    }

    private void Start()
    {
    }
}
