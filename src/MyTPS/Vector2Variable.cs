/*
 * Asset holding one Vector2 shared between components; Apply adds another variable's value or a
 * raw vector to it.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Variables/Vector2")]
    public class Vector2Variable : ScriptableObject   
    {
        public Vector2 value;

        public void Apply(Vector2Variable v)
        {
            value += v.value;
        }

        public void Apply(Vector2 v)
        {
            value += v;
        }
    }
}
