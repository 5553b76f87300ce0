// Scene 2's effect pools, save points with their respawn points, and pickups.
using MyTPS;
using UnityEngine;

namespace Host
{
    public static partial class CityScene
    {
        static void Pools()
        {
            GameObject pooler = Kit.Obj("ObjectPooler");
            ObjectPooler pools = pooler.AddComponent<ObjectPooler>();
            pools.poolTransform = pooler.transform;
            foreach (string tag in new[] { "Blood", "Hit", "Expl", "BigExpl", "Muzzle", "Light", "Box" })
            {
                GameObject effect = StandIn.Engine.Prefab(tag);
                effect.AddComponent<ParticleSystem>();
                pools.pools.Add(new Pool { tag = tag, prefab = effect, exampleSize = 5 });
            }
            GameObject rocket = StandIn.Engine.Prefab("TankRocket");
            rocket.AddComponent<Rigidbody>();
            rocket.AddComponent<SphereCollider>().radius = 0.2f;
            rocket.AddComponent<MoverBullet>();
            pools.pools.Add(new Pool { tag = "TankRocket", prefab = rocket, exampleSize = 5 });
        }

        // Save point i stands beside respawn point i; walking into it saves and moves the player there.
        static void SavePoints()
        {
            Vector3[] places = { new Vector3(0, 0, 0), new Vector3(80, 0, 0), new Vector3(0, 0, 80) };
            GameObject[] saves = new GameObject[places.Length];
            GameObject[] spawns = new GameObject[places.Length];
            for (int i = 0; i < places.Length; i++)
            {
                spawns[i] = Kit.Obj("SpawnPoint" + i, world, places[i]);
                playerManager.respawnPoints.Add(spawns[i].transform);
                saves[i] = Pickup("SavePoint" + i, Items.save, places[i] + new Vector3(4, 0, 0), i).gameObject;
            }
            gameManager.saves = saves;
            gameManager.savePoints = spawns;
            player.transform.position = places[0];

            Pickup("HealthPickup", Items.health, new Vector3(-6, 0, 6), 50);
            Pickup("ArmorPickup", Items.armor, new Vector3(-6, 0, 10), 25);
            Pickup("StarPickup", Items.star, new Vector3(-6, 0, 14), 1);
            Pickup("MoneyPickup", Items.money, new Vector3(-6, 0, 18), 100);
            Pickup("AmmoPickup", Items.ammo, new Vector3(-6, 0, 22), 0).weapon = resources.all_weapons[1];
        }

        static Item Pickup(string name, Items kind, Vector3 position, int value)
        {
            GameObject g = Kit.Obj(name, world, position);
            g.AddComponent<BoxCollider>().isTrigger = true;
            Item item = g.AddComponent<Item>();
            item.item = kind;
            item.valueEffect = value;
            item.clip = Kit.Clip(name);
            return item;
        }
    }
}
