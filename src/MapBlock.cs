/*
 * While any collider stays in the trigger, clamps its root object's x to -2000..1500 when X is
 * set, otherwise its z to -1500..650.
 */
using UnityEngine;

public class MapBlock : MonoBehaviour
{
    public bool X;

    private void OnTriggerStay(Collider other)
    {
        if (X)
        {
            other.transform.root.position = new Vector3(Mathf.Clamp(other.transform.root.position.x, -2000, 1500), other.transform.root.position.y, other.transform.root.position.z);
        }
        else
        {
            other.transform.root.position = new Vector3(other.transform.root.position.x, other.transform.root.position.y, Mathf.Clamp(other.transform.root.position.z, -1500, 650));
        }
    }
}
