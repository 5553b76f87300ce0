/*
 * Edit-mode script that snaps this object, every frame, to half a unit above whatever surface a
 * downward ray hits.
 */
using UnityEngine;

[ExecuteInEditMode]

public class Check : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit))
        {
            transform.position = new Vector3(transform.position.x, hit.point.y + 0.5f, transform.position.z);
        }
    }
}
