/*
 * Spins this object every frame about the local axis chosen by rotation.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Rotation rotation;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        switch (rotation)
        {
            case Rotation.x:
                // speed is scaled by 1000 degrees per second, so a speed of 0.5 gives 500 degrees
                // per second.
                transform.Rotate(Vector3.right, Time.deltaTime * speed * 1000);
                break;
            case Rotation.y:
                transform.Rotate(Vector3.up, Time.deltaTime * speed * 1000);
                break;
            case Rotation.z:
                transform.Rotate(Vector3.forward, Time.deltaTime * speed * 1000);
                break;
        }
    }
}
