// Scene 2's side jobs and missions: MissionController with the taxi and cargo jobs, their stop
// place and the two cars; the repeat-mission framework (sites with their Mission trigger and
// MissionTimer, DialogeSystem, MissionDialogManager, PlayerManager's repeat panel) and
// RepeatMissionManager with one mission, CarPoints 0. More missions plug in by adding their
// definitions to RepeatMissionManager's lists and a site built with MissionSite.
using System.Collections.Generic;
using MyTPS;
using MyTPS.Events;
using MyTPS.Missions;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class CityScene
    {
        static void Missions()
        {
            SideJobs();
            Dialogues();
            RepeatPanel();
            RepeatMissionManager manager = Kit.Obj("RepeatMissionManager").AddComponent<RepeatMissionManager>();
            CarPointsMission(manager);
        }

        // Taxi and cargo: MissionController with its buttons and timer, the two mission objects under
        // it (they report to their parent), the stop place they share, and a taxi and a cargo van
        // (cars built by Car) parked near the start.
        static void SideJobs()
        {
            Transform group = playerManager.groupUI.transform;
            GameObject controllerObj = Kit.Obj("MissionController");
            MissionController controller = controllerObj.AddComponent<MissionController>();
            Button start = Kit.Button("StartMission", group, () => controller.StartMission());
            start.gameObject.AddComponent<Image>();
            controller.btnStartMission = start.gameObject;
            controller.btnAction = Kit.Button("MissionAction", group, () => controller.OnBtnAction()).gameObject;
            controller.timerObj = Kit.Text("MissionTimer", group).gameObject;
            controller.taxiS = Kit.Sprite("Taxi");
            controller.cargoS = Kit.Sprite("Cargo");
            controller.hornClip = Kit.Clip("horn", 0.5f);

            // The stop place, a marker hovering over the road: two boxes on the road that the car must
            // cover at once, front and back (low, so the seated driver is not in them); the
            // passenger and the cargo appear on its pavement side.
            GameObject stop = Kit.Obj("StopPlace", world, false);
            stop.AddComponent<StopPlace>();
            foreach (float z in new[] { 1.5f, -1.5f })
            {
                GameObject box = Kit.Obj(z > 0 ? "Front" : "Back", stop.transform, new Vector3(0, -0.8f, z));
                box.AddComponent<BoxCollider>().isTrigger = true;
                box.AddComponent<TriggerPlace>();
            }
            Transform pavement = Kit.Obj("Pavement", stop.transform, new Vector3(4, -0.8f, 0)).transform;
            controller.stopPlace = stop;

            GameObject taxiObj = Kit.Obj("MissionTaxi", controllerObj.transform, false);
            MissionTaxi taxi = taxiObj.AddComponent<MissionTaxi>();
            taxi.containerCarGetPoints = JobPoints("TaxiPoints", 0.8f, new Vector3(-12, 0, 60), new Vector3(-12, 0, 140), new Vector3(-12, 0, 230));
            taxi.passengerGetPoint = pavement;
            taxi.stopPlace = stop;
            controller.missionTaxi = taxiObj;

            GameObject cargoObj = Kit.Obj("MissionCargo", controllerObj.transform, false);
            MissionCargo cargo = cargoObj.AddComponent<MissionCargo>();
            cargo.containerCarGetPoints = JobPoints("CargoGetPoints", 1.3f, new Vector3(-28, 0, 50), new Vector3(-28, 0, 110));
            cargo.containerCarSetPoints = JobPoints("CargoSetPoints", 1.3f, new Vector3(-28, 0, 190), new Vector3(-28, 0, 260));
            cargo.passengerGetPoint = pavement;
            cargo.stopPlace = stop;
            GameObject cargoBox = StandIn.Engine.Prefab("CargoBox");
            cargoBox.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            cargoBox.AddComponent<Box>().crash = Kit.Clip("box crash");
            cargo.cargoPrefabs = new[] { cargoBox };
            controller.missionCargo = cargoObj;

            Place(JobCar("Taxi", VehicleType.Taxi), new Vector3(-12, 0, -8), 0);
            Place(JobCar("CargoVan", VehicleType.Cargo), new Vector3(-28, 0, -8), 0);
        }

        // Points of a job: areas whose collider bounds the exact spot is picked in, at the stop
        // marker's height (the cargo job sets its pick-up marker 1.3 above the ground). The taxi's
        // and the van's lie on the avenue each car is parked on, ahead of it.
        static Transform JobPoints(string name, float y, params Vector3[] at)
        {
            Transform container = Kit.Obj(name, world).transform;
            for (int i = 0; i < at.Length; i++)
            {
                GameObject p = Kit.Obj(name + i, container, at[i] + new Vector3(0, y - at[i].y, 0));
                BoxCollider area = p.AddComponent<BoxCollider>();
                area.isTrigger = true;
                area.size = new Vector3(1, 1, 6);
            }
            return container;
        }

        // A car built by Car for a job, left where it is when out of sight; a clear of the
        // city takes it into the traffic pool.
        static GameObject JobCar(string name, VehicleType type)
        {
            GameObject car = Car(name, 2, true);
            car.GetComponent<AIVehicle>().vehicleType = type;
            car.GetComponent<DestroyGameObject>().clearDistance = Mathf.Infinity;
            car.GetComponent<DestroyGameObject>().destroyObject = false;
            return car;
        }

        // DialogeSystem with its panel (a tap anywhere on it moves the talk on) and
        // MissionDialogManager with the shooting-range rooms and the warning panel.
        static void Dialogues()
        {
            DialogeSystem dialoge = Kit.Obj("DialogeSystem").AddComponent<DialogeSystem>();
            GameObject panel = Kit.UI("Dialoge", canvas, false);
            dialoge.dialogeUI = panel.AddComponent<Animator>();
            Kit.Button("Touch", panel.transform, () => dialoge.TouchScreen());
            dialoge.portrait = Kit.Image("Portrait", panel.transform);
            dialoge.nameNPS = Kit.Text("Name", panel.transform);
            dialoge.textDialoge = Kit.Text("Text", panel.transform);
            dialoge.arrow = Kit.UI("Arrow", panel.transform, false);
            dialoge.ringPhone = Kit.Clip("ring phone", 0.4f);

            MissionDialogManager manager = Kit.Obj("MissionDialogManager").AddComponent<MissionDialogManager>();
            GameObject missionPanel = Kit.UI("MissionPanel", canvas, false);
            manager.missionPanel = missionPanel;
            GameObject shoot = Kit.UI("ShootRange", missionPanel.transform);
            manager.rooms = new MissionDialogManager.ShootingUI[3];
            for (int i = 0; i < 3; i++)
            {
                int id = i;
                Button room = Kit.Button("Room" + i, shoot.transform, () => manager.StartMission(id));
                manager.rooms[i] = new MissionDialogManager.ShootingUI
                {
                    btn = room,
                    ID = i,
                    lockImage = Kit.Image("Lock", room.transform, false).gameObject,
                    timerUI = Kit.Text("Timer", room.transform),
                };
                manager.rooms[i].timerUI.gameObject.SetActive(false);
            }
            Kit.Button("Close", shoot.transform, () => manager.ClosePanel());
            GameObject warning = Kit.UI("Warning", missionPanel.transform);
            Kit.Text("Text", warning.transform, "You will lose your car and weapons for the mission. Start?");
            Kit.Button("Start", warning.transform, () => manager.StartWarningMission());
            Kit.Button("Close", warning.transform, () => manager.ClosePanel());
        }

        // PlayerManager's panel after a failed mission: retry or refuse.
        static void RepeatPanel()
        {
            GameObject repeat = Kit.UI("RepeatPanel", canvas, false);
            Kit.Text("Text", repeat.transform, "Try again?");
            Kit.Button("Retry", repeat.transform, () => playerManager.RepeatMis());
            Kit.Button("Refuse", repeat.transform, () => playerManager.StopDeath());
            playerManager.repeatPanel = repeat;
        }

        // CarPoints 0: a car waits near the site; drive through three points against the clock.
        static void CarPointsMission(RepeatMissionManager manager)
        {
            CarPoints cp = new CarPoints { ID = 0, money = 500 };
            cp.carpoints_car = MissionCar("CarPointsCar", true);
            cp.carpoints_car_pos = Kit.Obj("CarPoints0Car", world, new Vector3(-100, 0, 40)).transform;
            cp.carpoints_player_pos = Kit.Obj("CarPoints0End", world, new Vector3(-50, 0, 30)).transform;
            cp.carpoints_our_car_pos = Kit.Obj("CarPoints0OurCar", world, new Vector3(-50, 0, 36)).transform;
            Vector3[] at = { new Vector3(-100, 0, 140), new Vector3(-200, 0, 140), new Vector3(-200, 0, 40) };
            cp.carpoints_points = new GameObject[at.Length];
            for (int i = 0; i < at.Length; i++)
            {
                GameObject p = Kit.Obj("CarPoint" + i, world, at[i]);
                BoxCollider area = p.AddComponent<BoxCollider>();
                area.isTrigger = true;
                area.size = new Vector3(8, 4, 8);
                CarPoint point = p.AddComponent<CarPoint>();
                point.misID = 0;
                point.pointID = i;
                p.SetActive(false);
                cp.carpoints_points[i] = p;
            }
            manager.missions_CarPoints = new List<CarPoints> { cp };
            MissionSite(RepeatMissions.CarPoints, 0, new Vector3(-50, 0, 20), true, false,
                "Vince: Hey, you drive? A friend of mine left a car by the park.",
                "Vince: Take it through three points before the clock runs out. Every point buys you ten seconds.");
        }

        /// <summary>
        /// A repeat-mission site at a place in the city: the Mission trigger (walked or driven into,
        /// with inCar) that starts the dialogue, whose end starts the mission kind/id (through the
        /// warning panel when warning is set; the shooting range opens its rooms instead), and the
        /// MissionTimer with its cooldown canvas, added to GameManager.missions. Each line is one page
        /// of the dialogue, "Name: text".
        /// </summary>
        public static GameObject MissionSite(RepeatMissions kind, int id, Vector3 at, bool inCar, bool warning, params string[] lines)
        {
            GameObject site = Kit.Obj("Site" + kind + id, world, at);
            GameObject trigger = Kit.Obj("Mission", site.transform);
            BoxCollider area = trigger.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(6, 3, 6);
            Mission mission = trigger.AddComponent<Mission>();
            mission.inCar = inCar;
            mission.textMes = "Lose your police tail";
            mission.timeMes = 4;

            Dialoge dialoge = ScriptableObject.CreateInstance<Dialoge>();
            dialoge.name = "Dialoge" + kind + id;
            dialoge.pages = new List<Dialoge.Page>();
            foreach (string line in lines)
            {
                int colon = line.IndexOf(": ");
                dialoge.pages.Add(new Dialoge.Page { nameNPS = line.Substring(0, colon), text = line.Substring(colon + 2) });
            }
            dialoge.portraits = new List<Sprite> { Kit.Sprite("Portrait" + kind) };
            if (kind == RepeatMissions.ShootingRange)
            {
                dialoge.endDial = ScriptableObject.CreateInstance<ShootRange>();
            }
            else
            {
                EndDialoge_2 end = ScriptableObject.CreateInstance<EndDialoge_2>();
                end.mis = kind;
                end.ID = id;
                end.warning = warning;
                dialoge.endDial = end;
            }
            mission.dialoge = dialoge;
            mission.endDial = dialoge.endDial;

            MissionTimer timer = site.AddComponent<MissionTimer>();
            timer.missionName = kind;
            timer.mis_ID = id;
            timer.mission = trigger;
            timer.canvas = Kit.UI("Canvas", site.transform, false);
            timer.textTimer = Kit.Text("Timer", timer.canvas.transform);

            List<MissionTimer> all = new List<MissionTimer>(gameManager.missions ?? new MissionTimer[0]);
            all.Add(timer);
            gameManager.missions = all.ToArray();
            return site;
        }
    }
}
