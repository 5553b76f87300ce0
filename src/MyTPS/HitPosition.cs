/*
 * Holds a humanoid bone value for the object it is attached to.
 */
using UnityEngine;
namespace MyTPS
{
    public class HitPosition : MonoBehaviour
    {
        public HumanBodyBones bone;
    }
}
