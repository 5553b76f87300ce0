/*
 * Asset holding one bool, so components can share a flag through a common asset reference.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Variables/Bool")]
    public class BoolVariable : ScriptableObject
    {
        public bool value;
    }
}
