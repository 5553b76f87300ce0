/*
 * Sets the shared static ground flag on every physics frame of contact; nothing here clears it.
 */
using UnityEngine;

public class GroundStay : MonoBehaviour
{
    public static bool ground;

    void OnCollisionStay(Collision collision)
    {
        ground = true;
    }
}
