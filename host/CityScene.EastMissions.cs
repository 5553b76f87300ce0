// Scene 2's repeat missions east of the city: Sniper, HeliPoints, Trailer, Carmageddon, BattleHelic,
// Tanks. Each adds its definition to RepeatMissionManager's lists with the prefabs it instantiates
// and a site built with MissionSite; the arena timer and the helicopter's health bar hang on the
// canvas. The missions play far out east of the city, their sites stand in a row at x 120.
using System.Collections.Generic;
using CoverShooter;
using MyTPS;
using MyTPS.Missions;
using UnityEngine;

namespace Host
{
    public static partial class CityScene
    {
        static void EastMissions()
        {
            RepeatMissionManager manager = GameObject.Find("RepeatMissionManager").GetComponent<RepeatMissionManager>();
            ControllerStats stats = ScriptableObject.CreateInstance<ControllerStats>();
            SniperMission(manager, stats);
            HeliPointsMission(manager);
            TrailerMission(manager);
            CarmageddonMission(manager, stats);
            BattleHelicMission(manager);
            TanksMission(manager);
        }

        // Sniper 0: from a post the player picks off men walking two lanes straight ahead; each kill
        // pays 100, a man who reaches the end of his lane gets away.
        static void SniperMission(RepeatMissionManager manager, ControllerStats stats)
        {
            manager.weaponUI_sniper = playerManager.weapons.Find(w => w.ID == 15).weapUI;
            Sniper s = new Sniper { ID = 0, waves = 3 };
            s.sniper_player_pos = Mark("Sniper0Post", new Vector3(400, 0, 0));
            s.sniper_end_player_pos = Mark("Sniper0End", new Vector3(110, 0, -20));
            s.sniper_end_car_pos = Mark("Sniper0Car", new Vector3(104, 0, -20));
            s.sniper_ways = new List<Way>
            {
                new Way { points = Marks("Sniper0WayA", new Vector3(400, 0, 90), new Vector3(400, 0, 60)), pos_enemies = new List<GameObject>() },
                new Way { points = Marks("Sniper0WayB", new Vector3(400, 0, 45), new Vector3(400, 0, 80)), pos_enemies = new List<GameObject>() },
            };
            s.sniper_targets = new List<GameObject> { SniperTarget("Courier", stats), SniperTarget("Dealer", stats) };
            manager.missions_Sniper.Add(s);
            MissionSite(RepeatMissions.Sniper, 0, new Vector3(120, 0, -20), false, false,
                "Rosa: The couriers walk the east lanes at noon. I want them off the street.",
                "Rosa: Take the rifle, watch the lanes. A hundred for every one that drops.");
        }

        // A man walking a lane: AIMovepoint steers him, the arrow over his head marks him.
        static GameObject SniperTarget(string name, ControllerStats stats)
        {
            GameObject h = MissionHuman(name, stats);
            AIManager ai = h.GetComponent<AIManager>();
            ai.randomAI = false;
            ai.policeReaction = false;
            ai.aiState = AIStates.mission;
            AIMovepoint move = h.AddComponent<AIMovepoint>();
            move.speed = 0.5f;
            move.arrow = Kit.Obj("Arrow", h.transform, new Vector3(0, 2.5f, 0));
            return h;
        }

        // A person of a mission: the mission clears the body itself, so none goes to the city's pool.
        static GameObject MissionHuman(string name, ControllerStats stats)
        {
            GameObject h = Human(name, false, 0, 12, stats);
            h.GetComponent<DestroyGameObject>().destroyObject = true;
            return h;
        }

        // HeliPoints 0: a helicopter on a pad; fly it through three points, each higher.
        static void HeliPointsMission(RepeatMissionManager manager)
        {
            HeliPoints hp = new HeliPoints { ID = 0, money = 700 };
            hp.helic = Helicopter("MissionHelicopter");
            hp.helic_pos = Mark("HeliPoints0Pad", new Vector3(300, 0, 100));
            hp.helic_player_pos = Mark("HeliPoints0End", new Vector3(110, 0, -40));
            hp.helic_our_car_pos = Mark("HeliPoints0Car", new Vector3(104, 0, -40));
            Vector3[] at = { new Vector3(300, 12, 140), new Vector3(300, 24, 180), new Vector3(300, 36, 220) };
            hp.helic_points = new GameObject[at.Length];
            for (int i = 0; i < at.Length; i++)
            {
                GameObject p = Kit.Obj("HeliPoint" + i, world, at[i]);
                BoxCollider area = p.AddComponent<BoxCollider>();
                area.isTrigger = true;
                area.size = new Vector3(10, 10, 10);
                HeliPoint point = p.AddComponent<HeliPoint>();
                point.misID = manager.missions_HeliPoints.Count;
                point.pointID = i;
                p.SetActive(false);
                hp.helic_points[i] = p;
            }
            manager.missions_HeliPoints.Add(hp);
            MissionSite(RepeatMissions.HeliPoints, 0, new Vector3(120, 0, -40), false, false,
                "Gus: You said you could fly. The bird is on the pad out east.",
                "Gus: Take her through the three rings, each one higher. Don't scratch the paint.");
        }

        // Trailer 0: a truck at the depot, a trailer behind it to hitch by backing onto the place in
        // front of it, and the drop-off up the road, a place of the same shape without a trailer.
        static void TrailerMission(RepeatMissionManager manager)
        {
            Trailer tr = new Trailer { ID = 0, money = 900 };
            tr.trailer_car = Car("Truck", 2, true);
            Kit.Obj("PointAttach", tr.trailer_car.transform, new Vector3(0, 0, -3));
            tr.trailer = TrailerPrefab();
            tr.trailer_player_pos = Mark("Trailer0Depot", new Vector3(298.2f, 0, -279.7f));
            tr.trailer_our_car_pos = Mark("Trailer0Truck", new Vector3(300, 0, -280));
            tr.trailer_pos_start = Mark("Trailer0Pickup", new Vector3(300, 0, -300));
            tr.trailer_pos_end = new[] { Mark("Trailer0DropOff", new Vector3(300, 0, -200)) };
            manager.missions_Trailer.Add(tr);
            MissionSite(RepeatMissions.Trailer, 0, new Vector3(120, 0, -60), false, false,
                "Walt: My driver's sick and the load won't wait.",
                "Walt: Hitch the trailer at the depot and haul it to the yard up the road.");
        }

        // The trailer: its body (PointTrailer) hitches at its front end; the place the truck backs
        // onto lies ahead of it.
        static GameObject TrailerPrefab()
        {
            GameObject t = StandIn.Engine.Prefab("Trailer");
            StopPlaceTrailer place = t.AddComponent<StopPlaceTrailer>();
            GameObject body = Kit.Obj("PointTrailer", t.transform);
            body.tag = "Vehicle";
            body.AddComponent<Rigidbody>();
            BoxCollider box = body.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 1.3f, -4.5f);
            box.size = new Vector3(2.4f, 2.6f, 8);
            body.AddComponent<MeshRenderer>();
            place.trailerPoint = body.transform;
            GameObject hitch = Kit.Obj("Place", t.transform, new Vector3(0, 1, 3));
            BoxCollider area = hitch.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(4, 2, 4);
            hitch.AddComponent<TriggerPlaceTrailer>();
            return t;
        }

        // Carmageddon 0: a walled arena with people running between its points and three bandit
        // cars; two minutes to run down as many as possible, 30 for each, a second more for each.
        static void CarmageddonMission(RepeatMissionManager manager, ControllerStats stats)
        {
            GameObject heal = StandIn.Engine.Prefab("CarHeal");
            SphereCollider kit = heal.AddComponent<SphereCollider>();
            kit.isTrigger = true;
            kit.radius = 1.5f;
            heal.AddComponent<CarHeal>().sound = Kit.Clip("repair");
            manager.CarHeal = heal;
            GameObject timer = Kit.UI("ArenaTimer", canvas, false);
            Kit.Text("Time", timer.transform, "2:00");
            Kit.Text("Hits", timer.transform, "Hits: 00");
            manager.arenaTimer = timer;

            Carmageddon c = new Carmageddon { ID = 0 };
            c.props = StandIn.Engine.Prefab("ArenaWalls");
            foreach (Vector3 side in new[] { new Vector3(0, 0, 1), new Vector3(0, 0, -1), new Vector3(1, 0, 0), new Vector3(-1, 0, 0) })
            {
                GameObject wall = Kit.Obj("Wall", c.props.transform, new Vector3(600, 2, 0) + side * 52);
                wall.AddComponent<BoxCollider>().size = side.x == 0 ? new Vector3(104, 4, 1) : new Vector3(1, 4, 104);
            }
            c.cars = new List<GameObject> { ArenaCar("ArenaRacer", true), ArenaCar("ArenaBandit1", false), ArenaCar("ArenaBandit2", false), ArenaCar("ArenaBandit3", false) };
            c.drivers = new List<GameObject> { MissionHuman("ArenaDriver", stats) };
            c.people = new List<GameObject> { Human("ArenaMan", false, 0, 12, stats), Human("ArenaWoman", false, 0, 12, stats) };
            // The arena's people and bandits are there to be run down: their deaths call no police.
            foreach (GameObject h in new List<GameObject>(c.people) { c.drivers[0] }) h.GetComponent<AIManager>().policeReaction = false;
            List<Vector3> grid = new List<Vector3>();
            for (int x = -30; x <= 30; x += 20)
                for (int z = -30; z <= 30; z += 20)
                    grid.Add(new Vector3(600 + x, 0, z));
            c.points = Marks("ArenaPoint", grid.ToArray());
            c.startPoints = Marks("ArenaStart", new Vector3(600, 0, -45), new Vector3(555, 0, 45), new Vector3(645, 0, 45), new Vector3(645, 0, -45));
            c.end_player_pos = Mark("Carmageddon0End", new Vector3(110, 0, -80));
            c.end_car_pos = Mark("Carmageddon0Car", new Vector3(104, 0, -80));
            manager.missions_Carmageddon.Add(c);
            MissionSite(RepeatMissions.Carmageddon, 0, new Vector3(120, 0, -80), false, true,
                "Vito: The arena's open. No rules, no brakes.",
                "Vito: Two minutes. Thirty a head, and every hit buys you a second. Kits on the track fix the car.");
        }

        // An arena car, sturdier than traffic: the player's, parked at the start, or a bandit car
        // that hands itself back to the arena when wrecked. Wrecked or cleared, it goes with its
        // drivers instead of into the city's pools.
        static GameObject ArenaCar(string name, bool players)
        {
            GameObject car = Car(name, 2, players);
            AIVehicle ai = car.GetComponent<AIVehicle>();
            ai.health = 300;
            ai.destroyAfterCrash = true;
            car.GetComponent<DestroyGameObject>().destroyObject = true;
            if (!players) car.AddComponent<ArenaCar>();
            return car;
        }

        // BattleHelic 0: a gunship comes in over the yard, then circles the player with miniguns
        // and rockets; an AK and ammo lie where the player stands.
        static void BattleHelicMission(RepeatMissionManager manager)
        {
            GameObject bar = Kit.UI("HeliBar", canvas, false);
            Kit.Image("HP", bar.transform);
            manager.heliBar = bar;

            BattleHelic bh = new BattleHelic { ID = 0, money = 2000 };
            bh.helic = Gunship();
            bh.props = StandIn.Engine.Prefab("YardProps");
            for (int i = 0; i < 3; i++)
            {
                GameObject ammo = Kit.Obj("AK47Ammo" + i, bh.props.transform, new Vector3(600, 0, 400));
                ammo.AddComponent<BoxCollider>().isTrigger = true;
                Item item = ammo.AddComponent<Item>();
                item.item = Items.ammo;
                item.weapon = resources.all_weapons[8];
                item.clip = Kit.Clip("ammo");
            }
            Kit.Obj("Crate", bh.props.transform, new Vector3(606, 0.5f, 404)).AddComponent<BoxCollider>();
            List<Vector3> route = new List<Vector3> { new Vector3(600, 10, 300), new Vector3(600, 10, 330), new Vector3(600, 10, 360), new Vector3(600, 10, 390) };
            for (int i = 0; i < 6; i++)
                route.Add(new Vector3(600 + 20 * Mathf.Cos(i * Mathf.PI / 3), 10, 400 + 20 * Mathf.Sin(i * Mathf.PI / 3)));
            bh.points = Marks("GunshipPoint", route.ToArray());
            bh.player_pos = Mark("BattleHelic0Yard", new Vector3(600, 0, 400), 180);
            bh.end_player_pos = Mark("BattleHelic0End", new Vector3(110, 0, -100));
            bh.end_car_pos = Mark("BattleHelic0Car", new Vector3(104, 0, -100));
            manager.missions_BattleHelic.Add(bh);
            MissionSite(RepeatMissions.BattleHelic, 0, new Vector3(120, 0, -100), false, true,
                "Gus: That gunship has been shooting up our yard all week.",
                "Gus: There's an AK by the crates. Bring it down.");
        }

        // The gunship: its fuselage under the nose, two miniguns whose bullets are particles, rockets
        // that fly the same way to the spot the red circle marks, the smoke and blasts of its fall.
        static GameObject Gunship()
        {
            GameObject h = StandIn.Engine.Prefab("Gunship");
            h.tag = "Vehicle";
            h.layer = VehicleLayer;
            Rigidbody rb = h.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
            h.AddComponent<AudioSource>().clip = Kit.Clip("minigun spin", 1.5f);
            h.AddComponent<VehicleHit>();
            global::Helicopter heli = h.AddComponent<global::Helicopter>();
            heli.nose = Kit.Obj("Nose", h.transform).transform;
            Hull("Fuselage", heli.nose, new Vector3(3, 2.8f, 8), new Vector3(0, 1.5f, 0)).AddComponent<MeshRenderer>();
            heli.gun1 = Minigun("GunLeft", h.transform, -2);
            heli.gun2 = Minigun("GunRight", h.transform, 2);

            GameObject preview = StandIn.Engine.Prefab("ExplosionPreview");
            preview.AddComponent<MeshRenderer>().sharedMaterial = Kit.Material("Danger zone");
            preview.AddComponent<ExplosionPreview>();
            preview.SetActive(false);
            heli.explosionPreview = preview;
            GameObject rocket = StandIn.Engine.Prefab("GunshipRocket");
            rocket.AddComponent<ParticleSystem>();
            GameObject blast = StandIn.Engine.Prefab("RocketBlast");
            blast.AddComponent<ParticleSystem>();
            rocket.AddComponent<Rocket>().explosion = blast;
            heli.rocketPrefab = rocket;
            heli.rocketClip = Kit.Clip("rocket");
            heli.explClip = Kit.Clip("explosion");

            heli.smokes = new[] { Kit.Obj("Smoke0", h.transform, false), Kit.Obj("Smoke1", h.transform, false) };
            heli.expls = new ParticleSystem[3];
            for (int i = 0; i < 3; i++) heli.expls[i] = Kit.Obj("Blast" + i, h.transform, new Vector3(i - 1, 2, 0)).AddComponent<ParticleSystem>();
            heli.finalExplosion = Kit.Obj("FinalExplosion", h.transform, false);
            heli.finalExplosion.AddComponent<ParticleSystem>();

            heli.speedMove = 15;
            heli.speedRotNose = 2;
            heli.LerpTime = 1;
            heli.hp = 400;
            heli.radiusReact = 10;
            heli.radiusExpl = 6;
            return h;
        }

        static GameObject Minigun(string name, Transform heli, float x)
        {
            GameObject gun = Kit.Obj(name, heli, new Vector3(x, 0.5f, 3));
            gun.AddComponent<ParticleSystem>();
            gun.AddComponent<Minigun>();
            gun.SetActive(false);
            return gun;
        }

        // Tanks 0: the player's tank faces two enemy tanks parked close together up the field.
        static void TanksMission(RepeatMissionManager manager)
        {
            TankVsTanks tvt = new TankVsTanks { ID = 0, money = 1500 };
            tvt.tank = Tank("BattleTank");
            Tank tank = tvt.tank.GetComponent<Tank>();
            // Armour on the turret, so shells fired level at the gun's height hit a tank.
            Hull("TurretArmour", tank.Turret.transform, new Vector3(2.2f, 1, 3), new Vector3(0, 0.4f, 0));
            TanksPos pos = new TanksPos { plTank = Mark("Tanks0Player", new Vector3(300, 0, 400)).gameObject };
            pos.enemyTanks = new List<TanksPos.EnemyTank>
            {
                new TanksPos.EnemyTank { enemy_pos = Mark("Tanks0Enemy0", new Vector3(300, 0, 440), 180).gameObject, vision = 60 },
                new TanksPos.EnemyTank { enemy_pos = Mark("Tanks0Enemy1", new Vector3(308, 0, 455), 180).gameObject, vision = 60 },
            };
            tvt.tanks_pos = new List<TanksPos> { pos };
            tvt.end_player_pos = Mark("Tanks0End", new Vector3(110, 0, -120));
            tvt.end_car_pos = Mark("Tanks0Car", new Vector3(104, 0, -120));
            manager.missions_Tanks.Add(tvt);
            MissionSite(RepeatMissions.Tanks, 0, new Vector3(120, 0, -120), false, true,
                "Sarge: Two of theirs dug in up the field. You get ours.",
                "Sarge: Burn them both before they burn you.");
        }
    }
}
