/*
 * Spins this object every frame about its own X, Y or Z axis as chosen by rotateAxe, at speed × 10
 * degrees per second; e.g. speed 3 gives 30 degrees per second.
 */
using UnityEngine;

namespace MyTPS
{
    public class Rotate : MonoBehaviour
    {
        public RotateAxe rotateAxe;
        public float speed;

        // Update is called once per frame
        void Update()
        {
            switch (rotateAxe)
            {
                case RotateAxe.X:
                    transform.Rotate(Vector3.right * speed * 10 * Time.deltaTime); // X
                    break;
                case RotateAxe.Y:
                    transform.Rotate(Vector3.up * speed * 10 * Time.deltaTime); // Y
                    break;
                case RotateAxe.Z:
                    transform.Rotate(Vector3.forward * speed * 10 * Time.deltaTime); // Z
                    break;
                // Any other rotateAxe value leaves the object still.
                default:
                    break;
            }
        }
    }
}
