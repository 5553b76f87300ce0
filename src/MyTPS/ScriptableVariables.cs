/*
 * Asset types that each hold a single value, an int or a string, created from the Variables asset
 * menu.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName="Variables/Int")]
    public class IntVariable : ScriptableObject
    {
        public int value;
    }
    [CreateAssetMenu(menuName = "Variables/String")]
    public class StringVariable : ScriptableObject
    {
        public string value;
    }
}
