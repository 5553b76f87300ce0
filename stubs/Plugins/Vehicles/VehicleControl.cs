/*
 * Replaces the vehicle asset's car controller. Each physics step it takes the driver's inputs, the
 * player's pedals, wheel, hand brake and shift from GameManager or the traffic code's AIAccel,
 * AISteer and AIBrake from AIVehicle (an empty car brakes), and turns them into the car's speed and
 * heading on the ground plane. It writes the speed in km/h, engine revolutions, gear and horn back
 * to AIVehicle for the dashboard and the traffic code. The gearbox is automatic, or manual where
 * each shift press steps N, 1 ... top gear, R. stopCar holds the brakes until cleared (LongBrake
 * sets it); ShortBrake brakes for a moment.
 */
using MyTPS;
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    [System.Serializable]
    public class CarSounds
    {
        public AudioSource openDoor;
        public AudioSource closeDoor;
        public AudioSource horn;
    }

    public CarSounds carSounds;
    public bool stopCar;
    public bool automaticGear = true;
    /// <summary>Top speed in km/h of each forward gear; the last one is the car's top speed.</summary>
    public float[] gears = { 30, 60, 90, 120, 150 };
    public float maxReverse = 30;
    /// <summary>Metres per second gained each second at full pedal, lost when braking or coasting.</summary>
    public float acceleration = 6;
    public float brakeForce = 15;
    public float coast = 2;
    public float maxSteerAngle = 35;
    public float wheelBase = 2.6f;
    public float idleRPM = 800;
    public float maxRPM = 7000;

    AIVehicle vehicle;
    Rigidbody rb;
    float speed;
    float shortBrake;
    int gear = 1;
    bool neutral = true;
    bool lastShift;

    void Awake()
    {
        vehicle = GetComponent<AIVehicle>();
        rb = GetComponent<Rigidbody>();
        vehicle.horn = carSounds.horn;
    }

    void OnEnable()
    {
        speed = 0;
    }

    public void LongBrake()
    {
        stopCar = true;
    }

    public void ShortBrake()
    {
        shortBrake = 1;
    }

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        float accel = 0, steer = 0;
        bool brake = stopCar || shortBrake > 0, shift = false;
        shortBrake -= dt;
        switch (vehicle.vehicleStatus)
        {
            case VehicleStatus.Player:
                accel = GameManager.accelFwd - GameManager.accelBack;
                steer = GameManager.steerAmount;
                brake |= GameManager.brake;
                shift = GameManager.shift;
                break;
            case VehicleStatus.AI:
                accel = vehicle.AIAccel;
                steer = vehicle.AISteer;
                brake |= vehicle.AIBrake;
                break;
            default:
                brake = true;
                break;
        }
        accel = Mathf.Clamp(accel, -1, 1);
        float kmh = Mathf.Abs(speed) * 3.6f;

        if (automaticGear)
        {
            if (speed < -0.1f || (kmh < 1 && accel < 0))
            {
                gear = 0;
            }
            else
            {
                gear = 1;
                while (gear < gears.Length && kmh > gears[gear - 1]) gear++;
            }
        }
        else
        {
            // A press steps N, 1 ... top gear, R and back to N; forward pedal drives the chosen
            // gear (backwards in R), the back pedal brakes.
            if (shift && !lastShift)
            {
                if (neutral) { neutral = false; gear = 1; }
                else if (gear == 0) neutral = true;
                else if (gear < gears.Length) gear++;
                else gear = 0;
            }
            if (accel < 0) brake = true;
            accel = neutral ? 0 : Mathf.Max(accel, 0) * (gear == 0 ? -1 : 1);
        }
        lastShift = shift;

        float top = accel >= 0 ? (automaticGear ? gears[gears.Length - 1] : gears[Mathf.Max(gear, 1) - 1]) : maxReverse;
        float target = brake ? 0 : accel * top / 3.6f;
        float rate = brake || target * speed < 0 ? brakeForce : (Mathf.Abs(target) > Mathf.Abs(speed) ? acceleration : coast);
        speed = Mathf.MoveTowards(speed, target, rate * dt);

        // Turning follows the wheels: the tighter the lock and the faster the car, the quicker.
        float yaw = speed / wheelBase * Mathf.Tan(Mathf.Clamp(steer, -1, 1) * maxSteerAngle * Mathf.Deg2Rad) * Mathf.Rad2Deg * dt;
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + yaw, 0);
        Vector3 p = transform.position;
        if (p.y != 0) transform.position = new Vector3(p.x, 0, p.z);
        rb.velocity = transform.forward * speed;

        kmh = Mathf.Abs(speed) * 3.6f;
        float low = gear <= 1 ? 0 : gears[gear - 2], high = gear == 0 ? maxReverse : gears[gear - 1];
        vehicle.vehicleSpeed = kmh;
        vehicle.motorRPM = !automaticGear && neutral ? idleRPM : idleRPM + (maxRPM - idleRPM) * Mathf.Clamp01((kmh - low) / (high - low));
        vehicle.currentGear = gear;
        vehicle.automaticGear = automaticGear;
        vehicle.neutralGear = !automaticGear && neutral;
    }
}
