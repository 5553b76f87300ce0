/*
 * Asset holding one float, so components can share a value through a common asset reference.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Variables/Float")]
    public class FloatVariable : ScriptableObject
    {
        public float value;
    }
}
