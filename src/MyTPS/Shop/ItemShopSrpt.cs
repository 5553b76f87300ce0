/*
 * Base data asset for shop items, holding a name, an id and a cost that each variant inherits.
 */
using UnityEngine;

namespace MyTPS.Shop
{
    public class ItemShopSrpt : ScriptableObject
    {
        public string name;
        public int id;
        public float cost;

    }
}
