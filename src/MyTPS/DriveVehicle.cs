/*
 * Sits on the player and is the one part that gets the player in and out of cars, bikes,
 * helicopters and tanks. Standing at a car door, a bike handle or a tank's or helicopter's exit
 * point shows that vehicle's get-in prompt; GameManager.GetInOut then sets driving, helicFlying or
 * tank, and Update starts the way in (a driver in the seat is pulled out first), or the way out
 * once the flag drops. Seated, the player is a child of the seat with curState car, the vehicle
 * takes the player's inputs, the vehicle camera follows it and its dashboard shows; inOutEvent
 * tells the AI. FastIn and FastOut do the same at once, DeathInCar drops a vehicle wrecked with
 * the player inside, and Init resets all of it for a respawn.
 */
using System.Collections;
using UnityEngine;

namespace MyTPS
{
    public class DriveVehicle : MonoBehaviour
    {
        public enum Vehicle { Car, Heli, Tank }

        public delegate void InOutDelegate(bool inCar);
        public event InOutDelegate inOutEvent;

        /// <summary>
        /// True while the player is on the way into or out of a vehicle.
        /// </summary>
        [HideInInspector]
        public bool gettingIntoOut;

        StatesManager states;
        GameManager gm;
        TankController tankController;
        /// <summary>
        /// The vehicle whose prompt is shown and the door or exit point the player stands at.
        /// </summary>
        Transform near, nearPoint;
        /// <summary>
        /// The vehicle the player sits in, its kind, and a car door left open on the way.
        /// </summary>
        Transform vehicle;
        Vehicle kind;
        Transform openDoor;

        void Start()
        {
            states = GetComponent<StatesManager>();
            gm = GameManager.instance;
            tankController = FindObjectOfType<TankController>();
            // The flags are static and outlive a scene; the player starts on foot.
            GameManager.driving = false;
            GameManager.helicFlying = false;
            GameManager.tank = false;
        }

        void Update()
        {
            if (gettingIntoOut || states.states.isDead)
                return;

            if (vehicle == null)
            {
                // A request with no such vehicle at hand is dropped.
                if (GameManager.driving)
                {
                    if (near && (near.GetComponent<CarComponents>() || near.GetComponent<BikeComponents>()))
                        StartCoroutine(GetIn(Vehicle.Car));
                    else
                        GameManager.driving = false;
                }
                else if (GameManager.helicFlying)
                {
                    if (near && near.GetComponent<HelicopterController>())
                        StartCoroutine(GetIn(Vehicle.Heli));
                    else
                        GameManager.helicFlying = false;
                }
                else if (GameManager.tank)
                {
                    if (near && near.GetComponent<Tank>())
                        StartCoroutine(GetIn(Vehicle.Tank));
                    else
                        GameManager.tank = false;
                }
            }
            else if (!(kind == Vehicle.Car ? GameManager.driving : kind == Vehicle.Heli ? GameManager.helicFlying : GameManager.tank))
            {
                StartCoroutine(GetOut());
            }
        }

        void OnTriggerEnter(Collider other)
        {
            OnTriggerStay(other);
        }

        void OnTriggerStay(Collider other)
        {
            if (vehicle != null || gettingIntoOut || states.states.isDead)
                return;
            GameObject prompt = Prompt(other.transform);
            if (prompt != null)
            {
                near = other.transform.root;
                nearPoint = other.transform;
                prompt.SetActive(true);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.transform != nearPoint)
                return;
            GameObject prompt = Prompt(other.transform);
            if (prompt != null)
                prompt.SetActive(false);
            near = null;
            nearPoint = null;
        }

        /// <summary>
        /// The prompt for a get-in point: a car door's exit or a bike handle (car prompt), a tank's
        /// or a helicopter's exit point; null for anything else.
        /// </summary>
        GameObject Prompt(Transform point)
        {
            Transform root = point.root;
            CarComponents car = root.GetComponent<CarComponents>();
            if (car != null)
            {
                foreach (Door d in car.doors)
                    if (d.exit == point)
                        return gm.getInVehicle;
                return null;
            }
            BikeComponents bike = root.GetComponent<BikeComponents>();
            if (bike != null)
                return point == bike.leftHandleTrigger || point == bike.rightHandleTrigger ? gm.getInVehicle : null;
            Tank tank = root.GetComponent<Tank>();
            if (tank != null)
                return point == tank.exitPoint ? gm.getInTank : null;
            HelicopterController heli = root.GetComponent<HelicopterController>();
            if (heli != null)
                return point == heli.exitPoint ? gm.getInHelic : null;
            return null;
        }

        IEnumerator GetIn(Vehicle v)
        {
            gettingIntoOut = true;
            Transform root = near, point = nearPoint;
            Controls(false);
            transform.position = point.position;
            transform.rotation = Quaternion.Euler(0, point.eulerAngles.y, 0);

            // Whoever sits in the driver's seat is pulled out and turns on the player.
            Transform seat = Seat(root);
            if (seat.childCount != 0)
            {
                AIManager driver = seat.GetChild(0).GetComponent<AIManager>();
                driver.target = transform;
                driver.getOut = true;
                while (seat.childCount != 0)
                    yield return null;
            }
            CarComponents car = root.GetComponent<CarComponents>();
            if (car != null)
            {
                foreach (Door d in car.doors)
                    if (d.exit == point)
                        SwingDoor(root, d, true);
            }
            yield return new WaitForSeconds(1f);

            SwingDoor(root, null, false);
            TakeSeat(root, v);
            gettingIntoOut = false;
        }

        IEnumerator GetOut()
        {
            gettingIntoOut = true;
            AIVehicle ai = vehicle.GetComponent<AIVehicle>();
            if (ai != null)
                ai.vehicleStatus = VehicleStatus.EmptyOn;
            CarComponents car = vehicle.GetComponent<CarComponents>();
            if (car != null)
                SwingDoor(vehicle, car.doors[0], true);
            yield return new WaitForSeconds(1f);

            SwingDoor(vehicle, null, false);
            Leave();
            gettingIntoOut = false;
        }

        public void Init()
        {
            StopAllCoroutines();
            gettingIntoOut = false;
            near = null;
            nearPoint = null;
            vehicle = null;
            openDoor = null;
            transform.parent = null;
            states.curState = CharState.normal;
            GameManager.driving = false;
            GameManager.helicFlying = false;
            GameManager.tank = false;
            gm.vehicleCamera.enabled = false;
            gm.playerCamera.enabled = true;
        }

        public void FastIn(Vehicle vehicle, GameObject go)
        {
            StopAllCoroutines();
            gettingIntoOut = false;
            if (this.vehicle != null)
                Leave();
            switch (vehicle)
            {
                case Vehicle.Car:
                    GameManager.driving = true;
                    break;
                case Vehicle.Heli:
                    GameManager.helicFlying = true;
                    break;
                case Vehicle.Tank:
                    GameManager.tank = true;
                    break;
            }
            Controls(false);
            TakeSeat(go.transform, vehicle);
        }

        public void FastOut()
        {
            StopAllCoroutines();
            gettingIntoOut = false;
            if (vehicle != null || states.curState == CharState.car)
            {
                SwingDoor(vehicle, null, false);
                Leave();
            }
        }

        /// <summary>
        /// The vehicle was wrecked with the player inside: what wrecked it has already taken the
        /// player out of the seat, so only the vehicle is let go; the respawn's FastOut and Init
        /// put the player back on foot.
        /// </summary>
        public void DeathInCar()
        {
            StopAllCoroutines();
            gettingIntoOut = false;
            if (kind == Vehicle.Tank && vehicle != null)
                tankController.TargetTank = null;
            vehicle = null;
            openDoor = null;
            GameManager.driving = false;
            GameManager.helicFlying = false;
            GameManager.tank = false;
        }

        Transform Seat(Transform root)
        {
            if (root.GetComponent<CarComponents>())
                return root.GetComponent<CarComponents>().sitPoint[0];
            if (root.GetComponent<BikeComponents>())
                return root.GetComponent<BikeComponents>().sitPoint;
            if (root.GetComponent<Tank>())
                return root.GetComponent<Tank>().sitPoint;
            return root.GetComponent<HelicopterController>().sitPoint;
        }

        /// <summary>
        /// Seats the player and hands the vehicle over: the player's inputs, the vehicle camera and
        /// the dashboard.
        /// </summary>
        void TakeSeat(Transform root, Vehicle v)
        {
            vehicle = root;
            kind = v;
            transform.parent = Seat(root);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            AIVehicle ai = root.GetComponent<AIVehicle>();
            if (ai != null)
            {
                ai.vehicleStatus = VehicleStatus.Player;
                ai.AIActive = false;
            }
            gm.vehicleCamera.target = root;
            gm.vehicleCamera.enabled = true;
            gm.playerCamera.enabled = false;
            switch (v)
            {
                case Vehicle.Car:
                    gm.TakeTargetVehicle();
                    gm.Car_UI.SetActive(true);
                    MissionController.inst.ShowStartMission(true, ai);
                    break;
                case Vehicle.Heli:
                    HelicopterController heli = root.GetComponent<HelicopterController>();
                    heli.flying = true;
                    gm.TakeHeliCont(heli);
                    gm.Heli_UI.SetActive(true);
                    break;
                case Vehicle.Tank:
                    Tank tank = root.GetComponent<Tank>();
                    tank.DriveVehicle = this;
                    tankController.TargetTank = tank;
                    gm.Tank_UI.SetActive(true);
                    break;
            }
            if (inOutEvent != null)
                inOutEvent(true);
        }

        /// <summary>
        /// Lets the vehicle go (if it is still there), stands the player at its exit and gives
        /// back the player's camera and on-foot interface.
        /// </summary>
        void Leave()
        {
            Vector3 point = transform.position;
            float yaw = transform.eulerAngles.y;
            if (vehicle != null)
            {
                AIVehicle ai = vehicle.GetComponent<AIVehicle>();
                if (ai != null)
                    ai.vehicleStatus = VehicleStatus.EmptyOn;
                switch (kind)
                {
                    case Vehicle.Car:
                        CarComponents car = vehicle.GetComponent<CarComponents>();
                        point = car != null ? car.doors[0].exit.position : vehicle.GetComponent<BikeComponents>().leftHandleTrigger.position;
                        MissionController.inst.ShowStartMission(false, ai);
                        break;
                    case Vehicle.Heli:
                        HelicopterController heli = vehicle.GetComponent<HelicopterController>();
                        heli.flying = false;
                        point = MissionController.CheckGround(heli.exitPoint.position);
                        break;
                    case Vehicle.Tank:
                        Tank tank = vehicle.GetComponent<Tank>();
                        tank.DriveVehicle = null;
                        tankController.TargetTank = null;
                        tank.GetComponent<Rigidbody>().velocity = Vector3.zero;
                        point = tank.exitPoint.position;
                        break;
                }
            }
            vehicle = null;
            transform.parent = null;
            transform.position = point;
            transform.rotation = Quaternion.Euler(0, yaw, 0);
            Controls(true);

            GameManager.driving = false;
            GameManager.helicFlying = false;
            GameManager.tank = false;
            gm.vehicleCamera.enabled = false;
            gm.playerCamera.enabled = true;
            gm.Car_UI.SetActive(false);
            gm.Heli_UI.SetActive(false);
            gm.Tank_UI.SetActive(false);
            gm.ReInit();
            if (inOutEvent != null)
                inOutEvent(false);
        }

        /// <summary>
        /// Takes the player off its feet for a seat (false) or puts it back (true): state, body,
        /// collider, shadow, weapon model and on-foot interface.
        /// </summary>
        void Controls(bool onFoot)
        {
            states.curState = onFoot ? CharState.normal : CharState.car;
            states.states.isAiming = false;
            states.states.isRunning = false;
            states.rigid.velocity = Vector3.zero;
            states.rigid.isKinematic = !onFoot;
            states.controllerCollider.enabled = onFoot;
            states.shadow.SetActive(onFoot);
            if (states.curWeapon.m_instance != null)
                states.curWeapon.m_instance.SetActive(onFoot);
            states.anim.SetBool("DriveCar", !onFoot);
            if (!onFoot)
            {
                gm.TPS_UI.SetActive(false);
                gm.getInVehicle.SetActive(false);
                gm.getInHelic.SetActive(false);
                gm.getInTank.SetActive(false);
            }
        }

        /// <summary>
        /// Opens a car door with its sound, or closes the one left open.
        /// </summary>
        void SwingDoor(Transform root, Door d, bool open)
        {
            VehicleControl control = root != null ? root.GetComponent<VehicleControl>() : null;
            if (open)
            {
                openDoor = d.door;
                openDoor.localRotation = Quaternion.Euler(0, d.left ? 45 : -45, 0);
                control.carSounds.openDoor.Play();
            }
            else if (openDoor != null)
            {
                openDoor.localRotation = Quaternion.identity;
                openDoor = null;
                if (control != null)
                    control.carSounds.closeDoor.Play();
            }
        }
    }
}
