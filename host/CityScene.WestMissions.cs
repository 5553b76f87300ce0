// Scene 2's repeat missions west of the city: CarTheftOnPoint, CarTheftUnderway, ShootingRange,
// KillingBandits, RPG (CarPoints 0 comes with the mission framework). Each adds its definition to
// RepeatMissionManager's lists with the prefabs it instantiates and a site built with MissionSite.
// The sites stand in a row at x -140; the missions play out west of the city.
using System.Collections.Generic;
using MyTPS;
using MyTPS.Missions;
using UnityEngine;

namespace Host
{
    public static partial class CityScene
    {
        static void WestMissions()
        {
            RepeatMissionManager manager = GameObject.Find("RepeatMissionManager").GetComponent<RepeatMissionManager>();
            ControllerStats stats = ScriptableObject.CreateInstance<ControllerStats>();
            CarTheftOnPointMission(manager, stats);
            CarTheftUnderwayMission(manager, stats);
            ShootingRangeMission(manager);
            KillingBanditsMission(manager, stats);
            RPGMission(manager, stats);
        }

        static Transform Mark(string name, Vector3 at, float yaw = 0)
        {
            Transform t = Kit.Obj(name, world, at).transform;
            t.rotation = Quaternion.Euler(0, yaw, 0);
            return t;
        }

        static List<GameObject> Marks(string name, params Vector3[] at)
        {
            List<GameObject> l = new List<GameObject>();
            for (int i = 0; i < at.Length; i++) l.Add(Mark(name + i, at[i]).gameObject);
            return l;
        }

        // A mission car: a car built by Car that stays until the mission clears it, and is
        // destroyed with its drivers, not pooled, when wrecked or cleared.
        static GameObject MissionCar(string name, bool parked)
        {
            GameObject car = Car(name, 2, parked);
            car.GetComponent<DestroyGameObject>().clearDistance = Mathf.Infinity;
            car.GetComponent<DestroyGameObject>().destroyObject = true;
            car.GetComponent<AIVehicle>().destroyAfterCrash = true;
            return car;
        }

        // A man of the missions: his death neither calls the police nor drops anything, and his
        // body is destroyed, not pooled with the citizens.
        static GameObject Extra(string name, int weaponId, ControllerStats stats)
        {
            GameObject h = Human(name, false, weaponId, 20, stats);
            h.GetComponent<DestroyGameObject>().destroyObject = true;
            AIManager ai = h.GetComponent<AIManager>();
            ai.randomAI = false;
            ai.policeReaction = false;
            ai.notDrop = true;
            return h;
        }

        // An armed man of the missions: a shooter who fires back once he is shot at or sees a
        // vehicle (MissionEnemy), a bandit counted by the mission when he dies.
        static GameObject Gunman(string name, int weaponId, ControllerStats stats, bool bandit)
        {
            GameObject h = Extra(name, weaponId, stats);
            h.GetComponent<StatesManager>().startWeaponID = weaponId;
            h.GetComponent<AIManager>().aiAgressive = AIAgressive.shooter;
            MissionEnemy enemy = h.AddComponent<MissionEnemy>();
            enemy.viewAngle = 90;
            enemy.viewRadius = 15;
            enemy.react = 15;
            if (bandit) h.AddComponent<Bandit>();
            return h;
        }

        // A garage with a gate that opens for the stolen car (MisTheftGateTrig before it), and the
        // place inside where it is handed over (MisTheftSellTrig). The car drives in along +z.
        static void MissionGarage(string name, Vector3 at, CarTheft ct)
        {
            Transform garage = Kit.Obj(name, world, at).transform;
            ct.cartheft_door = Kit.Obj("Door", garage, new Vector3(0, 1.5f, 0)).AddComponent<Animator>();
            ct.cartheft_boxGate = Kit.Obj("BoxGate", garage, new Vector3(0, 1.5f, 0));
            ct.cartheft_boxGate.AddComponent<BoxCollider>().size = new Vector3(6, 3, 0.5f);
            GameObject gate = Kit.Obj("GateTrigger", garage, new Vector3(0, 1, -4));
            BoxCollider area = gate.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(6, 3, 4);
            gate.AddComponent<MisTheftGateTrig>().ID = 0;
            GameObject sell = Kit.Obj("SellTrigger", gate.transform, new Vector3(0, 0, 10));
            BoxCollider inside = sell.AddComponent<BoxCollider>();
            inside.isTrigger = true;
            inside.size = new Vector3(5, 3, 5);
            sell.AddComponent<MisTheftSellTrig>();
            gate.SetActive(false);
            ct.cartheft_trig = gate;
        }

        // CarTheftOnPoint 0: a locked car with two men standing guard before it, one of whom carries
        // its key; take the key, drive the car straight up into the garage.
        static void CarTheftOnPointMission(RepeatMissionManager manager, ControllerStats stats)
        {
            GameObject key = StandIn.Engine.Prefab("CarKey");
            key.AddComponent<SphereCollider>().isTrigger = true;
            key.AddComponent<CarKey>().clip = Kit.Clip("keys");
            manager.cartheft_key = key;

            CarTheftOnPoint ct = new CarTheftOnPoint { ID = 0, money = 1000 };
            GameObject car = MissionCar("GuardedCar", true);
            car.AddComponent<CarSafe>();
            CarComponents parts = car.GetComponent<CarComponents>();
            parts.block = true;
            foreach (Door door in parts.doors) door.exit.gameObject.SetActive(false);
            ct.cartheft_targets = new List<GameObject> { car };
            ct.cartheft_bouncers = new List<GameObject> { Gunman("Guard", 1, stats, false) };
            ct.cartheft_target_pos = new List<TargetPos>
            {
                new TargetPos
                {
                    car_pos = Mark("CarTheft0Car", new Vector3(-300, 0, -100)).gameObject,
                    bouncers_pos = new List<GameObject> { Mark("CarTheft0Guard0", new Vector3(-299.5f, 0, -110), 180).gameObject, Mark("CarTheft0Guard1", new Vector3(-299.5f, 0, -106), 180).gameObject },
                },
            };
            ct.cartheft_player_pos = Mark("CarTheft0Start", new Vector3(-300, 0, -125));
            ct.cartheft_our_car_pos = Mark("CarTheft0OurCar", new Vector3(-306, 0, -125));
            MissionGarage("CarTheft0Garage", new Vector3(-300, 0, -70), ct);
            manager.missions_CarTheft.Add(ct);
            MissionSite(RepeatMissions.CarTheftOnPoint, 0, new Vector3(-140, 0, -20), false, false,
                "Lenny: There's a sweet ride out west, and two goons sitting on it.",
                "Lenny: One of them has the keys. Bring the car to my garage up the road.");
        }

        // CarTheftUnderway 0: a car on the roads with its owner at the wheel; catch it, pull him out
        // and drive the car into the garage by the loop road.
        static void CarTheftUnderwayMission(RepeatMissionManager manager, ControllerStats stats)
        {
            CarTheftUnderway ct = new CarTheftUnderway { ID = 0, money = 1200 };
            GameObject car = MissionCar("RunningCar", false);
            car.AddComponent<CarSafe>();
            ct.cartheft_targets = new List<GameObject> { car };
            ct.cartheft_drivers = new List<GameObject> { Extra("Owner", 0, stats) };
            ct.cartheft_player_pos = Mark("CarTheftWay0Start", new Vector3(125, 0, 10));
            ct.cartheft_our_car_pos = Mark("CarTheftWay0OurCar", new Vector3(128, 0, 10));
            MissionGarage("CarTheftWay0Garage", new Vector3(150, 0, 40), ct);
            manager.missions_CarTheft_Way.Add(ct);
            MissionSite(RepeatMissions.CarTheftUnderway, 0, new Vector3(-140, 0, -40), false, false,
                "Lenny: A client wants the car that circles the east loop every day.",
                "Lenny: Catch it, throw the driver out and bring it to the garage by the loop.");
        }

        // ShootingRange: three rooms, a pistol, an AK and a sniper rifle; six boards pop up on three
        // rails ahead of the stand, some sliding across. Five hits or more pay in full, three two
        // thirds, fewer a third.
        static void ShootingRangeMission(RepeatMissionManager manager)
        {
            GameObject board = StandIn.Engine.Prefab("TargetBoard");
            board.transform.localScale = new Vector3(0.1f, 1.6f, 1.2f);
            board.AddComponent<MeshCollider>();
            board.AddComponent<AudioSource>().clip = Kit.Clip("board hit", 0.3f);
            board.AddComponent<TargetAI>();
            manager.targetTire = board;
            manager.range_player_pos = Mark("RangeStand", new Vector3(-300, 0, -300));
            manager.end_range_player_pos = Mark("RangeEnd", new Vector3(-140, 0, -54));
            manager.end_range_car_pos = Mark("RangeCar", new Vector3(-146, 0, -54));
            // Rails 15 and 20 m ahead, facing across the stand's line: a board stands edge to the
            // rail, its face to the stand, up to above the sights' height, and lies down flat.
            manager.tireSpawns = new List<Transform>
            {
                Mark("RangeRail0", new Vector3(-299.5f, 1, -285), 90),
                Mark("RangeRail1", new Vector3(-305, 1, -280), 90),
                Mark("RangeRail2", new Vector3(-294, 1, -280), -90),
            };
            int[] weapons = { 1, 11, 15 };
            int[] money = { 300, 500, 800 };
            for (int i = 0; i < 3; i++)
            {
                ShootingRange sr = new ShootingRange { ID = i, weaponID = weapons[i], money = money[i] };
                sr.weaponUI = playerManager.weapons.Find(w => w.ID == weapons[i]).weapUI;
                sr.targets = new List<TargetCreate>();
                for (int t = 0; t < 6; t++)
                {
                    // Every other board stands still on the middle rail; the rest slide 11 m
                    // across from a side rail, faster in the higher rooms.
                    bool still = t % 2 == 0;
                    sr.targets.Add(new TargetCreate
                    {
                        ID = still ? 0 : 1 + t / 2 % 2,
                        speedMove = still ? 0 : 2 + i,
                        direction = still ? 0 : 11,
                        lifeTime = 2,
                        timeToNext = 3,
                    });
                }
                manager.missions_Range.Add(sr);
            }
            // The site's id is one that no room has: winning a room locks only that room.
            MissionSite(RepeatMissions.ShootingRange, 3, new Vector3(-140, 0, -60), false, false,
                "Dutch: Welcome to the range. Pick a room, take the gun, hit the boards.",
                "Dutch: Hit nearly all for full pay. Hit fewer than half and you get a third.");
        }

        // KillingBandits 0: bandits come up the yard at the player, one, then two on foot, then a
        // car of them that stops before him and lets them out; every one must die.
        static void KillingBanditsMission(RepeatMissionManager manager, ControllerStats stats)
        {
            KillingBandits kb = new KillingBandits { ID = 0, waves = 3, money = 1500 };
            kb.bands_player_pos = Mark("Bandits0Stand", new Vector3(-400, 0, -100));
            kb.bands_end_player_pos = Mark("Bandits0End", new Vector3(-140, 0, -74));
            kb.bands_end_car_pos = Mark("Bandits0Car", new Vector3(-146, 0, -74));
            List<GameObject> posts = Marks("Bandits0Post", new Vector3(-399.5f, 0, -86), new Vector3(-395.5f, 0, -84));
            kb.bands_ways = new List<Way>
            {
                new Way { points = Marks("Bandits0WayA", new Vector3(-400, 0, -20), new Vector3(-400, 0, -40), new Vector3(-400, 0, -55)), pos_enemies = posts },
                new Way { points = Marks("Bandits0WayB", new Vector3(-420, 0, -25), new Vector3(-400, 0, -40), new Vector3(-400, 0, -55)), pos_enemies = posts },
            };
            kb.bands_cars = new List<GameObject> { MissionCar("BanditCar", false), MissionCar("BanditVan", false) };
            kb.bands_drivers = new List<GameObject> { Gunman("Bandit", 1, stats, true), Gunman("BanditBoss", 1, stats, true) };
            manager.missions_Bands.Add(kb);
            MissionSite(RepeatMissions.KillingBandits, 0, new Vector3(-140, 0, -80), false, true,
                "Frank: A gang is moving into the old yard out west.",
                "Frank: Stand your ground and drop every one of them.");
        }

        // RPG 0: cars cross the field 60 m before the player on two lanes; each one blown up before
        // it gets across pays 100.
        static void RPGMission(RepeatMissionManager manager, ControllerStats stats)
        {
            manager.weaponUI_rpg = playerManager.weapons.Find(w => w.ID == 18).weapUI;
            RPG r = new RPG { ID = 0, waves = 4 };
            r.rpg_player_pos = Mark("RPG0Stand", new Vector3(-400, 0, -300));
            r.rpg_end_player_pos = Mark("RPG0End", new Vector3(-140, 0, -94));
            r.rpg_end_car_pos = Mark("RPG0Car", new Vector3(-146, 0, -94));
            r.rpg_ways = new List<Way>
            {
                new Way { points = Marks("RPG0WayA", new Vector3(-420, 0, -240), new Vector3(-400, 0, -240), new Vector3(-380, 0, -240)), pos_enemies = new List<GameObject>() },
                new Way { points = Marks("RPG0WayB", new Vector3(-380, 0, -232), new Vector3(-400, 0, -232), new Vector3(-420, 0, -232)), pos_enemies = new List<GameObject>() },
            };
            r.rpg_targets = new List<GameObject> { RPGCar("ConvoyCar"), RPGCar("ConvoyVan") };
            r.rpg_drivers = new List<GameObject> { Extra("ConvoyDriver", 0, stats) };
            manager.missions_RPG.Add(r);
            MissionSite(RepeatMissions.RPG, 0, new Vector3(-140, 0, -100), false, true,
                "Frank: Their convoy takes the west field today.",
                "Frank: Here's a launcher. A hundred for every car that doesn't get across.");
        }

        static GameObject RPGCar(string name)
        {
            GameObject car = MissionCar(name, false);
            car.AddComponent<CarRPGMove>();
            return car;
        }
    }
}
