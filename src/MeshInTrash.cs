/*
 * Disables every MeshCollider on this object and its active children during Awake.
 */
using UnityEngine;

public class MeshInTrash : MonoBehaviour
{
    void Awake()
    {
        MeshCollider[] colliders = GetComponentsInChildren<MeshCollider>();

        foreach (MeshCollider c in colliders)
        {
            c.enabled = false;
        }
    }
}
