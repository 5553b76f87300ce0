/*
 * Asset holding a position and a rotation, created from the Weapons menu.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Weapons/IK Position")]
    public class IKPositions : ScriptableObject
    {
        public Vector3 pos;
        public Vector3 rot;
    }
}
