/*
 * Tunable asset of the character's movement and rotation speeds, with defaults.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Controller/Stats")]
    public class ControllerStats : ScriptableObject
    {
        public float moveSpeed = 4;
        public float sprintSpeed = 6;
        public float crounhSpeed = 2;
        public float aimSpeed = 2;
        public float rotateSpeed = 8;
    }
}
