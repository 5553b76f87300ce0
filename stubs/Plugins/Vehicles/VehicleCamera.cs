/*
 * Replaces the vehicle asset's camera: while enabled it follows its target vehicle from behind and
 * above, looking at it.
 */
using UnityEngine;

public class VehicleCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 6;
    public float height = 2.5f;

    void LateUpdate()
    {
        if (!target) return;
        Vector3 back = -target.forward;
        back.y = 0;
        transform.position = target.position + back.normalized * distance + Vector3.up * height;
        transform.LookAt(target.position + Vector3.up);
    }
}
