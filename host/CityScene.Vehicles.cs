// Scene 2's vehicles: the vehicle camera on the camera rig, the tank controller and the tank's
// joysticks, the player's own car, a bike, a helicopter and the tank prefab, deep water, and props,
// a tree and a box that cars break; and PoolerForAI with its traffic and police vehicles and the
// road network under CreateAI.paths, which Traffic() fills with people. Car, Bike, Tank and
// Helicopter build vehicle prefabs that the jobs and missions use too.
using CnControls;
using MyTPS;
using UnityEngine;

namespace Host
{
    public static partial class CityScene
    {
        static void Vehicles()
        {
            gameManager.vehicleCamera = cameraHandler.gameObject.AddComponent<VehicleCamera>();
            gameManager.vehicleCamera.enabled = false;
            gameManagerObj.AddComponent<TankController>();
            Joystick("TankMove", "TankHor", "TankVer").transform.SetParent(gameManager.Tank_UI.transform, false);
            Joystick("TankAim", "TankHor2", "TankVer2").transform.SetParent(gameManager.Tank_UI.transform, false);

            playerManager.respOurCar = Kit.Obj("OurCarSpawn", world, new Vector3(8, 0, 0)).transform;
            playerManager.respOurCar.rotation = Quaternion.Euler(0, 180, 0);
            playerManager.ourCar = Car("OurCar", 2, true);
            playerManager.tankPos = Kit.Obj("TankSpawn", world, new Vector3(-20, 0, 0)).transform;
            playerManager.tankPref = Tank("Tank");
            Place(Bike("Bike", true), new Vector3(14, 0, 0), 180);
            Place(Helicopter("Helicopter"), new Vector3(-25, 0, 25), 0);

            // In front of the own car: a hydrant, a tree and a box to drive through, then deep water.
            GameObject hydrant = Prop("Hydrant", new Vector3(8, 0, -12));
            hydrant.AddComponent<SphereCollider>().isTrigger = true;
            hydrant.AddComponent<DestrObj>();
            GameObject tree = Prop("Tree", new Vector3(8, 0, -20));
            CapsuleCollider trunk = tree.AddComponent<CapsuleCollider>();
            trunk.isTrigger = true;
            trunk.height = 4;
            trunk.center = new Vector3(0, 2, 0);
            tree.AddComponent<Trees>().rbGreen = Kit.Obj("Leaves", tree.transform, new Vector3(0, 4, 0)).AddComponent<Rigidbody>();
            tree.GetComponent<Trees>().rbGreen.isKinematic = true;
            GameObject box = Prop("Box", new Vector3(8, 0, -28));
            box.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            box.AddComponent<Box>().crash = Kit.Clip("crash");

            // The surface is 2 above the ground: deep enough to drown in and to sink a car.
            GameObject water = Kit.Obj("Water", world, new Vector3(8, 2, -40));
            water.layer = 4;
            BoxCollider pool = water.AddComponent<BoxCollider>();
            pool.isTrigger = true;
            pool.center = new Vector3(0, -2, 0);
            pool.size = new Vector3(10, 5, 8);
            water.AddComponent<Water>();
            TrafficVehicles();
        }

        static void TrafficVehicles()
        {
            GameObject paths = Kit.Obj("Paths", world);
            gameManagerObj.GetComponent<CreateAI>().paths = paths;
            Roads(paths.transform);
            PoolerForAI pool = Kit.Obj("PoolerForAI").AddComponent<PoolerForAI>();
            pool.vehicles = new[] { Car("Car"), Bike("TrafficBike") };
            pool.amountV = 4;
            pool.polVeh = new[] { Car("PoliceCar", 4, false, 1) };
            pool.amountPolVeh = 2;
            pool.swatVeh = new[] { Car("SwatVan", 4, false, 2) };
            pool.amountSWATVeh = 1;
            pool.soldVeh = new[] { Car("ArmyTruck", 4, false, 3) };
            pool.amountSoldVeh = 1;
        }

        // A two-way ring road 50 around the centre and a smaller loop east of it, both ending at
        // one junction. A junction's way named "1" is left along nextNode links, others along
        // previousNode links.
        static void Roads(Transform paths)
        {
            GameObject junction = Kit.Obj("Junction", paths, new Vector3(50, 0, 0));
            WaysControl ways = junction.AddComponent<WaysControl>();
            Node[] ring = Road(paths, "Ring", junction.transform, new[]
            {
                new Vector2(50, 25), new Vector2(50, 50), new Vector2(25, 50), new Vector2(0, 50), new Vector2(-25, 50),
                new Vector2(-50, 50), new Vector2(-50, 25), new Vector2(-50, 0), new Vector2(-50, -25), new Vector2(-50, -50),
                new Vector2(-25, -50), new Vector2(0, -50), new Vector2(25, -50), new Vector2(50, -50), new Vector2(50, -25),
            });
            Node[] loop = Road(paths, "Loop", junction.transform, new[] { new Vector2(75, 0), new Vector2(100, 0), new Vector2(100, 25), new Vector2(75, 25) });
            ways.ways = 4;
            ways.way1 = ring[0].transform;
            ways.way2 = ring[ring.Length - 1].transform;
            ways.way3 = loop[0].transform;
            ways.way4 = loop[loop.Length - 1].transform;
            ways.way1Mode = ways.way2Mode = ways.way3Mode = ways.way4Mode = 1;
        }

        static Node[] Road(Transform paths, string name, Transform junction, Vector2[] points)
        {
            Node[] nodes = new Node[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                string n = i == 0 ? "1" : i == points.Length - 1 ? "2" : name + i;
                GameObject g = Kit.Obj(n, paths, new Vector3(points[i].x, 0, points[i].y));
                g.layer = 2;
                BoxCollider c = g.AddComponent<BoxCollider>();
                c.isTrigger = true;
                c.size = new Vector3(6, 2, 6);
                nodes[i] = g.AddComponent<Node>();
                nodes[i].mode = "TwoWay";
            }
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].previousNode = i == 0 ? junction : nodes[i - 1].transform;
                nodes[i].nextNode = i == nodes.Length - 1 ? junction : nodes[i + 1].transform;
            }
            return nodes;
        }

        static void Place(GameObject prefab, Vector3 position, float yaw)
        {
            GameObject g = Object.Instantiate(prefab, position, Quaternion.Euler(0, yaw, 0));
            g.name = prefab.name;
        }

        static GameObject Prop(string name, Vector3 position)
        {
            GameObject g = Kit.Obj(name, world, position);
            g.layer = NodeLayer;
            g.AddComponent<MeshRenderer>();
            DestroyGameObject clear = g.AddComponent<DestroyGameObject>();
            clear.wreckage = true;
            clear.enabled = false;
            return g;
        }

        // What cars and bikes share: the root tagged "Vehicle" with its body on the props layer
        // (where shots and blasts find it), AIVehicle with its ray point, wreck and smoke, VehicleHit
        // and the clean-up. Parked ones are set up where they stand, empty, and destroyed when done.
        static GameObject Vehicle(string name, Vector3 size, bool parked, bool police)
        {
            GameObject v = StandIn.Engine.Prefab(name);
            v.tag = "Vehicle";
            v.layer = VehicleLayer;
            Rigidbody rb = v.AddComponent<Rigidbody>();
            rb.mass = 1000;
            rb.constraints = RigidbodyConstraints.FreezeRotation;
            MeshRenderer body = v.AddComponent<MeshRenderer>();
            Hull("Body", v.transform, size, new Vector3(0, 0.1f + size.y / 2, 0));

            AIVehicle ai = v.AddComponent<AIVehicle>();
            ai.awakeInit = parked;
            ai.destroyAfterCrash = parked;
            ai.vehicleStatus = parked ? VehicleStatus.EmptyOn : VehicleStatus.AI;
            ai.policeAI = police;
            ai.health = police ? 150 : 90;
            ai.forwardSpeed = police ? 15 : 6;
            ai.layerMask = (1 << PlayerLayer) | (1 << PeopleLayer) | (1 << NodeLayer);
            ai.policeLayerMask = (1 << PeopleLayer) | (1 << NodeLayer);
            ai.raycastPoint = Kit.Obj("RaycastPoint", v.transform, new Vector3(0, 0.8f, size.z / 2 - 0.5f)).transform;
            ai.raycastPoint.gameObject.AddComponent<GizmoObject>().gizmoColor = Color.red;
            ai.smokeParticle = Kit.Obj("Smoke", v.transform, new Vector3(0, 1, size.z / 2 - 0.5f));
            ai.smokeParticle.AddComponent<ParticleSystem>();
            ai.smokeParticle.SetActive(false);
            GameObject wreck = Kit.Obj(name + "Wreck", v.transform);
            Rigidbody wreckBody = wreck.AddComponent<Rigidbody>();
            wreckBody.mass = 1500;
            wreckBody.drag = 1;
            wreck.AddComponent<MeshRenderer>();
            wreck.AddComponent<DestroyGameObject>().wreckage = true;
            wreck.SetActive(false);
            ai.destrBody = wreck;
            v.AddComponent<VehicleHit>();

            DestroyGameObject clear = v.AddComponent<DestroyGameObject>();
            clear.vehicle = true;
            clear.destroyObject = parked;
            clear.myRoot = v;
            clear.myBody = body;
            return v;
        }

        static AudioSource Sound(string name, Transform parent)
        {
            AudioSource s = Kit.Obj(name, parent).AddComponent<AudioSource>();
            s.clip = Kit.Clip(name);
            return s;
        }

        // A car: doors with their exits (get-in points) on both sides, and a seat behind each door;
        // police cars (hashPolVehicle 1 police, 2 SWAT, 3 army) have four.
        public static GameObject Car(string name, int seats = 2, bool parked = false, int hashPolVehicle = 0)
        {
            GameObject car = Vehicle(name, new Vector3(1.8f, 1.6f, 4.2f), parked, hashPolVehicle != 0);
            car.GetComponent<AIVehicle>().hashPolVehicle = hashPolVehicle;
            VehicleControl control = car.AddComponent<VehicleControl>();
            control.carSounds.openDoor = Sound("OpenDoor", car.transform);
            control.carSounds.closeDoor = Sound("CloseDoor", car.transform);
            control.carSounds.horn = Sound("Horn", car.transform);
            CarComponents parts = car.AddComponent<CarComponents>();
            for (int i = 0; i < seats; i++)
            {
                bool left = i % 2 == 0;
                float x = left ? -1 : 1, z = i < 2 ? 0.3f : -0.9f;
                parts.sitPoint.Add(Kit.Obj("Seat" + i, car.transform, new Vector3(x * 0.45f, 0.5f, z)).transform);
                parts.doors.Add(new Door
                {
                    door = Kit.Obj("Door" + i, car.transform, new Vector3(x * 0.9f, 0.8f, z)).transform,
                    exit = GetInPoint(name + "Exit" + i, car.transform, new Vector3(x * 1.8f, 0, z)),
                    left = left,
                });
            }
            return car;
        }

        public static GameObject Bike(string name, bool parked = false)
        {
            GameObject bike = Vehicle(name, new Vector3(0.6f, 1.2f, 2), parked, false);
            BikeControl control = bike.AddComponent<BikeControl>();
            control.gears = new float[] { 25, 50, 80, 110 };
            control.wheelBase = 1.5f;
            BikeComponents parts = bike.AddComponent<BikeComponents>();
            parts.leftHandleTrigger = GetInPoint(name + "ExitL", bike.transform, new Vector3(-0.9f, 0, 0));
            parts.rightHandleTrigger = GetInPoint(name + "ExitR", bike.transform, new Vector3(0.9f, 0, 0));
            parts.sitPoint = Kit.Obj("Seat", bike.transform, new Vector3(0, 0.6f, -0.1f)).transform;
            return bike;
        }

        // A point where the player stands to get in: a trigger on the vehicles layer.
        static Transform GetInPoint(string name, Transform parent, Vector3 position)
        {
            GameObject g = Kit.Obj(name, parent, position);
            g.layer = VehicleLayer;
            BoxCollider c = g.AddComponent<BoxCollider>();
            c.isTrigger = true;
            c.center = new Vector3(0, 1, 0);
            c.size = new Vector3(1.2f, 2, 1.4f);
            return g.transform;
        }

        // The tank: a turret turning on the hull, a gun pitching on the turret, and two launchers
        // (cannon and machine gun) at the muzzle, clear of the hull so shells do not hit it.
        public static GameObject Tank(string name)
        {
            GameObject t = StandIn.Engine.Prefab(name);
            t.tag = "Vehicle";
            t.layer = VehicleLayer;
            Tank tank = t.AddComponent<Tank>();
            t.GetComponent<Rigidbody>().mass = 5000;
            t.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            t.AddComponent<MeshRenderer>();
            Hull("Hull", t.transform, new Vector3(3, 1.6f, 6), new Vector3(0, 0.9f, 0));
            t.AddComponent<VehicleHit>();
            DestroyGameObject clear = t.AddComponent<DestroyGameObject>();
            clear.wreckage = true;
            clear.myBody = t.GetComponent<MeshRenderer>();

            tank.TankSpeed = 500;
            tank.Turret = Kit.Obj("Turret", t.transform, new Vector3(0, 1.6f, 0));
            tank.MainGun = Kit.Obj("MainGun", tank.Turret.transform, new Vector3(0, 0, 1));
            tank.WeaponLists = new[] { Launcher("Cannon", tank.MainGun.transform, 0, 1), Launcher("MachineGun", tank.MainGun.transform, 0.5f, 0.1f) };
            tank.WeaponLists[0].OnActive = true;
            tank.WeaponLists[0].shake = true;
            tank.sitPoint = Kit.Obj("Seat", t.transform, new Vector3(0, 1.2f, 0)).transform;
            tank.exitPoint = GetInPoint(name + "Exit", t.transform, new Vector3(-2.5f, 0, 0));
            tank.smokeParticle = Kit.Obj("Smoke", t.transform, new Vector3(0, 2, 0));
            tank.smokeParticle.AddComponent<ParticleSystem>();
            tank.smokeParticle.SetActive(false);
            tank.destrBody = Kit.Obj(name + "Wreck", t.transform);
            tank.destrBody.AddComponent<Rigidbody>().mass = 5000;
            tank.destrBody.GetComponent<Rigidbody>().drag = 1;
            tank.destrBody.SetActive(false);
            return t;
        }

        static WeaponLauncher Launcher(string name, Transform gun, float x, float rate)
        {
            GameObject g = Kit.Obj(name, gun, new Vector3(x, 0, 3));
            g.AddComponent<AudioSource>();
            WeaponLauncher launcher = g.AddComponent<WeaponLauncher>();
            launcher.FireRate = rate;
            launcher.SoundGun = new[] { Kit.Clip(name + " shot") };
            return launcher;
        }

        public static GameObject Helicopter(string name)
        {
            GameObject h = StandIn.Engine.Prefab(name);
            h.tag = "Vehicle";
            h.layer = VehicleLayer;
            h.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            h.AddComponent<MeshRenderer>();
            Hull("Fuselage", h.transform, new Vector3(3, 2.8f, 8), new Vector3(0, 1.5f, 0));
            HelicopterController heli = h.AddComponent<HelicopterController>();
            heli.sitPoint = Kit.Obj("Seat", h.transform, new Vector3(0, 1.2f, 1)).transform;
            heli.exitPoint = GetInPoint(name + "Exit", h.transform, new Vector3(-2.5f, 0, 1));
            return h;
        }

        // A vehicle's solid box: tagged "Vehicle" on the props layer, where shots, blasts and the
        // cars' rays find it.
        static GameObject Hull(string name, Transform parent, Vector3 size, Vector3 center)
        {
            GameObject g = Kit.Obj(name, parent);
            g.tag = "Vehicle";
            g.layer = NodeLayer;
            BoxCollider box = g.AddComponent<BoxCollider>();
            box.size = size;
            box.center = center;
            return g;
        }
    }
}
