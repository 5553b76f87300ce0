// Scene 2's living city: the people of the AI pools (citizens, police, SWAT, soldiers) and their
// drops, the body that AI shots hit on the player, the flashing police circle of the minimap, the
// police cars' lights, the day-night sky and the ambient movers.
using System.Collections.Generic;
using MyTPS;
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    public static partial class CityScene
    {
        static void Traffic()
        {
            // Vehicles() made the pooler with its cars and the roads under CreateAI.paths.
            PoolerForAI pool = Object.FindObjectOfType<PoolerForAI>();
            pool.navmeshPoint = Kit.Obj("NavmeshPoint", world, new Vector3(0, 0, -200)).transform;

            ControllerStats stats = ScriptableObject.CreateInstance<ControllerStats>();
            pool.citizens = new[] { Human("Citizen Man", false, 0, 12, stats), Human("Citizen Woman", false, 0, 12, stats) };
            pool.amountH = 5;
            pool.polices = new[] { Human("Police", true, 1, 15, stats) };
            pool.amountPol = 3;
            pool.swats = new[] { Human("SWAT", true, 6, 15, stats) };
            pool.amountSWAT = 3;
            pool.soldiers = new[] { Human("Soldier", true, 10, 15, stats) };
            pool.amountSold = 3;
            // Patrols walk at no stars until the first star sets the police caps.
            gameManagerObj.GetComponent<PoliceManager>().maxPolice = 2;

            // What the dead drop: money from citizens, their weapon from shooters.
            resources.all_items = new[]
            {
                Drop("Money", Items.money, 20, null),
                Drop("PistolDrop", Items.ammo, 0, resources.all_weapons[1]),
                Drop("APC9Drop", Items.ammo, 0, resources.all_weapons[6]),
                Drop("M16Drop", Items.ammo, 0, resources.all_weapons[7]),
            };

            // AI shots skip the player's layer (StatesManager.ignoreEnemiesLayers); they hit this
            // chest box on a layer that no obstacle mask names, above the pickups' triggers.
            GameObject chest = Kit.Obj("HitBox", player.transform, new Vector3(0, 1.45f, 0));
            chest.layer = 13;
            chest.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.7f, 0.6f);

            Minimap minimap = Object.FindObjectOfType<Minimap>();
            PoliceFlashingLight flash = minimap.radiusIcon.transform.Find("Sprite").gameObject.AddComponent<PoliceFlashingLight>();
            flash.blue = Color.blue;
            flash.red = Color.red;
            foreach (GameObject car in pool.polVeh) PoliceLights(car);
            foreach (GameObject car in pool.swatVeh) PoliceLights(car);

            Sky();
            Movers();
        }

        // A person of the pools, built as StatesManager.Init and AIManager use it: the body, the agent
        // and the pooling.
        static GameObject Human(string name, bool police, int weaponId, float shootDistance, ControllerStats stats)
        {
            GameObject h = StandIn.Engine.Prefab(name);
            h.layer = PeopleLayer;
            StatesManager sm = h.AddComponent<StatesManager>();
            h.AddComponent<Rigidbody>();
            h.AddComponent<CapsuleCollider>();
            h.AddComponent<AudioSource>();
            h.AddComponent<NavMeshAgent>().speed = 1.5f;
            h.AddComponent<ChangeParent>();
            DestroyGameObject dgo = h.AddComponent<DestroyGameObject>();
            AIManager ai = h.AddComponent<AIManager>();

            Renderer body = Body(h, sm);

            sm.isAI = true;
            sm.r_manager = resources;
            sm.stats = stats;
            sm.root = sm.pelColPos.gameObject;
            sm.startWeaponID = police ? weaponId : 0;

            dgo.human = true;
            dgo.myRoot = h;
            dgo.myBody = body;

            ai.policeAI = police;
            ai.randomAI = !police;
            ai.aiAgressive = police ? AIAgressive.shooter : AIAgressive.passive;
            ai.hashWeapon = weaponId;
            ai.shootDistanceNormal = shootDistance;
            return h;
        }

        static Item Drop(string name, Items kind, int value, Weapon weapon)
        {
            GameObject g = StandIn.Engine.Prefab(name);
            g.AddComponent<BoxCollider>().isTrigger = true;
            Item item = g.AddComponent<Item>();
            item.item = kind;
            item.valueEffect = value;
            item.weapon = weapon;
            item.clip = Kit.Clip(name);
            item.destroy = true;
            return item;
        }

        // The blue and red lens flares on a police car's roof, fading in turn (PoliceLight).
        static void PoliceLights(GameObject car)
        {
            PoliceLight lights = Kit.Obj("PoliceLights", car.transform, new Vector3(0, 1.6f, 0)).AddComponent<PoliceLight>();
            lights.blue = Kit.Obj("Blue", lights.transform, new Vector3(-0.4f, 0, 0)).AddComponent<LensFlare>();
            lights.blue.color = Color.blue;
            lights.blue.brightness = 0.2f;
            lights.red = Kit.Obj("Red", lights.transform, new Vector3(0.4f, 0, 0)).AddComponent<LensFlare>();
            lights.red.color = Color.red;
            lights.red.brightness = 0.2f;
        }

        // The sky dome turns the sun and the moon between two rises and lights the windows at night.
        static void Sky()
        {
            GameObject skyObj = Kit.Obj("Sky", world);
            skyObj.AddComponent<MeshRenderer>().sharedMaterial = Kit.Material("Skybox");
            SkyCycle sky = skyObj.AddComponent<SkyCycle>();
            sky.sunTilt = Kit.Obj("SunTilt", skyObj.transform).transform;
            sky.moonTilt = Kit.Obj("MoonTilt", skyObj.transform, false).transform;
            Kit.Obj("Moon", sky.moonTilt).AddComponent<Light>().intensity = 0.3f;
            Light sun = world.Find("Sun").GetComponent<Light>();
            sun.transform.SetParent(sky.sunTilt, false);
            sky.lightSun = sun;
            sky.stars = Kit.Obj("NightStars", skyObj.transform, false);
            Transform rise = Kit.Obj("Rise", skyObj.transform).transform;
            rise.rotation = Quaternion.Euler(10, -90, 0);
            Transform zenith = Kit.Obj("Zenith", skyObj.transform).transform;
            zenith.rotation = Quaternion.Euler(80, -90, 0);
            sky.wayPoints = new[] { rise, zenith };
            Material windows = Kit.Material("Windows");
            world.Find("Building").GetComponent<MeshRenderer>().sharedMaterial = windows;
            sky.builds = new[] { windows };
        }

        // A plane and a balloon crossing the sky between points around the city.
        static void Movers()
        {
            GameObject air = Kit.Obj("AmbientAir", world);
            ShitInAir mover = air.AddComponent<ShitInAir>();
            for (int i = 0; i < 6; i++)
            {
                float a = i * Mathf.PI / 3;
                mover.points.Add(Kit.Obj("AirPoint" + i, air.transform, new Vector3(Mathf.Cos(a) * 300, 80, Mathf.Sin(a) * 300)).transform);
            }
            mover.objs = new List<ShitInAir.FlyObject>
            {
                new ShitInAir.FlyObject { obj = Kit.Obj("Plane", air.transform, false), speed = 0.4f, rotate = true },
                new ShitInAir.FlyObject { obj = Kit.Obj("Balloon", air.transform, false), speed = 0.05f, rotate = false },
            };
        }
    }
}
