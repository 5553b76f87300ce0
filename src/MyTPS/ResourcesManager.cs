/*
 * ScriptableObject asset, made from the Single Instances/Resources menu, listing every weapon and
 * item.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Single Instances/Resources")]
    public class ResourcesManager : ScriptableObject
    {
        public Weapon[] all_weapons;
        public Item[] all_items;
    }
}
