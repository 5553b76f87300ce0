/*
 * Tunable asset of camera speeds, offsets, field-of-view values and angle limits, with defaults
 * for the speeds, distances and angle limits.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Controller/Camera Values")]
    public class CameraValues : ScriptableObject
    {
        public float turnSmooth = 0.1f;
        public float moveSpeed = 9;
        public float aimSpeed = 25;
        public float y_rotate_speed = 8;
        public float x_rotate_speed = 8;

        public float normalX;
        public float aimX;
        public float normalY;
        public float crouchY;
        public float scopeZ;
        public float scopeX;
        public float scopeY;
        public float normalFOV;
        public float scopeFOV;
        public float minAngle = -35;
        public float maxAngle = 35;

        public float normalZ = -3;
        public float aimZ = -0.5f;

        public float adaptSpeed = 9;
    }
}
