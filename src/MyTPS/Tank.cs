/*
 * Drives a tank through its Rigidbody: Move sets velocity from throttle and turn input and rights
 * the hull after three seconds tipped over, Aim turns the turret and gun from input, and AimTarget
 * lets an AI swing them toward a transform and reports when the gun is lined up. Firing and
 * switching work through the WeaponLauncher array indexed by CurrentWeapon. HitVehicle lowers a
 * running health copy, starts smoke at one fifth and, at zero, hands any driver to the wreck body
 * and destroys the tank.
 */
using UnityEngine;
namespace MyTPS
{
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(Rigidbody))]
    public class Tank : MonoBehaviour
    {
        public GameObject Turret;
        public GameObject MainGun;
        /// <summary>
        /// Axis masks: a component of 1 lets aim input drive that local angle, while 0 keeps the
        /// starting angle.
        /// </summary>
        public Vector3 TurretBaseAxis = new Vector3(0, 1, 0);
        public Vector3 MainGunBaseAxis = new Vector3(1, 0, 0);

        public float TurretSpeed = 20;
        public float TankSpeed = 5;
        public float TurnSpeed = 20;

        public float MaingunMinTurnX = -10;
        public float MaingunMaxTurnX = 45;
        public float FlipRatio = 0.7f;
        public float health = 10000;

        private float rotationX;
        private Vector3 turretEulerAngle;
        private Vector3 maingunEulerAngle;
        private AudioSource audioSource;
        private Vector3 lastPosition;
        [HideInInspector]
        public float AimingAngle;
        public GameObject Effect;
        public GameObject destrBody;
        /// <summary>
        /// Running health; health stays the maximum that the smoke threshold is measured against.
        /// </summary>
        private float mHealth;

        public DriveVehicle DriveVehicle;
        public Transform sitPoint;
        public Transform exitPoint;
        public GameObject smokeParticle;
        private bool smoke;
        // Weapons----------------------
        public WeaponLauncher[] WeaponLists;

        public int CurrentWeapon;

        private float flipTimer = 3;
        public float currentSpeed;
        public bool checkGround;
        private Rigidbody body;
        AITank aiTank;

        // Use this for initialization
        void Awake()
        {
            audioSource = GetComponent<AudioSource>();
            body = GetComponent<Rigidbody>();
        }

        private void Start()
        {
            aiTank = GetComponent<AITank>();
            mHealth = health;
            if (Turret != null)
            {
                turretEulerAngle = Turret.transform.localEulerAngles;
            }
            if (MainGun != null)
            {
                maingunEulerAngle = MainGun.transform.localEulerAngles;
            }
        }

        /// <summary>
        /// Raises the player's shootEvent before firing; an out-of-range CurrentWeapon or an empty
        /// slot fires nothing, but the event still goes out.
        /// </summary>
        public void FireWeapon(float damage = 300)
        {         
            if (PlayerManager.inst.player.shootEvent != null)
                PlayerManager.inst.player.shootEvent(GameManager.instance.player, transform, true, false);
            if (CurrentWeapon < WeaponLists.Length && WeaponLists[CurrentWeapon] != null)
            {
                WeaponLists[CurrentWeapon].Shoot( damage);
            }
        }

        /// <summary>
        /// Cycles to the next launcher, wrapping to 0, and leaves exactly that one active.
        /// </summary>
        public void SwitchWeapon()
        {
            CurrentWeapon++;
            if (CurrentWeapon >= WeaponLists.Length)
            {
                CurrentWeapon = 0;
            }
            for (int i = 0; i < WeaponLists.Length; i++)
            {
                if (CurrentWeapon == i)
                {
                    WeaponLists[i].OnActive = true;
                }
                else
                {
                    WeaponLists[i].OnActive = false;
                }
            }
        }

        public void Move(Vector2 moveVector)
        {
            // The dot of the hull's up with world up is the cosine of its tilt; below FlipRatio
            // 0.7 (tilt past about 45.6 degrees) input is ignored while flipTimer counts down from 3, then
            // the tank is lifted 0.5 and laid flat, keeping only its yaw.
            if (Vector3.Dot(transform.up, Vector3.up) < FlipRatio)
            {
                if (flipTimer > 0)
                    flipTimer -= Time.deltaTime;
                else
                {
                    transform.position += Vector3.up * 0.5f;
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                    flipTimer = 3;
                }
                return;
            }
            else
                flipTimer = 3;
            transform.Rotate(new Vector3(0, moveVector.y * TurnSpeed * Time.fixedDeltaTime, 0));
            // Throttle eases toward the input by a fraction fixedDeltaTime each call: from 0 with
            // input 1 and a 0.02 step, speed becomes 0.02, then 0.0396.
            currentSpeed = Mathf.Lerp(currentSpeed, moveVector.x, Time.fixedDeltaTime);
            Vector3 vel = transform.forward * currentSpeed * TankSpeed * Time.fixedDeltaTime;
            // Velocity is overwritten on every call, so vertical motion comes only from GetHeight.
            body.velocity = vel + GetHeight();

            if (audioSource)
            {
                // lastPosition holds the position at the previous call, so the pitch follows the
                // distance moved in one physics step.
                audioSource.pitch = Mathf.Clamp((transform.position - lastPosition).magnitude * 100, 1f, 2f);
                audioSource.spatialBlend = 1;
            }
            lastPosition = transform.position;
        }

        float fallSpeed;

        /// <summary>
        /// This is an artificial fall, and it returns zero when checkGround is off. Otherwise a ray
        /// 1.5 long on layer mask 1 (layer 0 only), cast from 1 unit above the pivot, finds ground
        /// within 0.5 below the pivot and resets fallSpeed. Without ground, fallSpeed drops 8 per second, and the
        /// returned downward speed is capped at 10, which is reached after 1.25 seconds.
        /// </summary>
        Vector3 GetHeight()
        {
            if (!checkGround)
                return Vector3.zero;
            RaycastHit hit;
            if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, 1.5f, 1))//ground
            {
                fallSpeed = 0;
                return Vector3.zero;
            }
            else
            {
                fallSpeed -= Time.deltaTime*8;
                return new Vector3(0, Mathf.Clamp(fallSpeed, -10, 0), 0);
            }
        }

        public void Aim(Vector2 aimVector)
        {
            if (Turret != null)
            {
                // Yaw grows by aim x times TurretSpeed per second, e.g. an input of 0.1 at speed
                // 20 adds 2 degrees per second.
                float targetRotationY = Turret.transform.localEulerAngles.y + (aimVector.x * TurretSpeed * Time.deltaTime);

                Turret.transform.localEulerAngles =
                    new Vector3((TurretBaseAxis.x * targetRotationY) + ((1 - TurretBaseAxis.x) * turretEulerAngle.x),
                    (TurretBaseAxis.y * targetRotationY) + ((1 - TurretBaseAxis.y) * turretEulerAngle.y),
                    (TurretBaseAxis.z * targetRotationY) + ((1 - TurretBaseAxis.z) * turretEulerAngle.z));
            }
            if (MainGun != null)
            {
                rotationX -= (aimVector.y * TurretSpeed * Time.deltaTime);

                // rotationX accumulates across calls, is clamped to
                // MaingunMinTurnX..MaingunMaxTurnX, and is then applied negated on the masked axes
                // on top of the starting angles.
                rotationX = Mathf.Clamp(rotationX, MaingunMinTurnX, MaingunMaxTurnX);

                MainGun.transform.localEulerAngles = new Vector3((MainGunBaseAxis.x * -rotationX) + maingunEulerAngle.x,
                    (MainGunBaseAxis.y * -rotationX) + maingunEulerAngle.y,
                    (MainGunBaseAxis.z * -rotationX) + maingunEulerAngle.z);
            }
        }

        /// <summary>
        /// AI aiming: each call moves the turret and gun a Time.deltaTime*AITurretSpeed fraction
        /// toward the target, so repeated calls close the gap step by step.
        /// </summary>
        public bool AimTarget(Transform target, float AITurretSpeed)
        {

            if (Turret != null)
            {
                var rot = Quaternion.LookRotation(target.position - Turret.transform.position, Vector3.up);
                rot = Quaternion.Lerp(Turret.transform.rotation, rot, Time.deltaTime * AITurretSpeed);
                Turret.transform.rotation = rot;
                Turret.transform.localEulerAngles = new Vector3(0f, Turret.transform.localEulerAngles.y, 0f);
            }

            if (MainGun != null)
            {
                // The gun's look rotation points from the gun toward the target; its local pitch
                // is then clamped to the same range as Aim gives (negative x raises the gun), and
                // its yaw and roll are zeroed.
                var rot = Quaternion.LookRotation(target.position - MainGun.transform.position, Vector3.up);
                var step = Quaternion.Lerp(MainGun.transform.rotation, rot, Time.deltaTime * AITurretSpeed);
                MainGun.transform.eulerAngles = step.eulerAngles;
                MainGun.transform.localEulerAngles = 
                    new Vector3(Mathf.Clamp(CheckAngle(MainGun.transform.localEulerAngles.x), -MaingunMaxTurnX, -MaingunMinTurnX),
                    0f, 0f);
                // A quaternion dot is the cosine of half the angle between the rotations, so 0.995
                // means within about 11.5 degrees, and Abs treats q and -q as equal. The test uses
                // the unclamped rotation, so a target beyond the pitch limits never returns true.
                if (Mathf.Abs(Quaternion.Dot(rot, MainGun.transform.rotation)) > 0.995)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Maps Unity's 0..360 angle to -180..180 so clamping works: 350 becomes -10.
        /// </summary>
        float CheckAngle(float x)
        {
            if (x > 180)
            {
                x -= 360;
                return x;
            }
            return x;
        }

        public void HitVehicle(float damage)
        {
            if (aiTank)
                aiTank.alert = true;
            mHealth -= damage;
            // Smoke starts once at a fifth of the maximum, e.g. at 2000 or less when health is
            // 10000.
            if (mHealth <= health / 5 && !smoke)
            {
                smoke = true;
                smokeParticle.SetActive(true);
            }
            if (mHealth <= 0)
            {
                DestroyVehicle();
            }
        }

        /// <summary>
        /// With a driver, the first child of sitPoint is taken as the driver, reparented to the
        /// wreck and killed, and the cameras swap back. The wreck and smoke are detached before
        /// Destroy so they outlive the tank.
        /// </summary>
        private void DestroyVehicle()
        {
            if (DriveVehicle != null)
            {
                Transform driver = sitPoint.GetChild(0);
                driver.parent = destrBody.transform;
                driver.GetComponent<StatesManager>().DeathInVehicle(false);
                GameManager.instance.vehicleCamera.enabled = false;
                GameManager.instance.playerCamera.enabled = true;
            }

            ObjectPooler.instance.SpawnFromPool("BigExpl", transform.position + Vector3.up, Quaternion.identity);
            destrBody.transform.parent = null;
            smokeParticle.transform.parent = destrBody.transform;
            destrBody.SetActive(true);
            destrBody.GetComponent<Rigidbody>().AddForce(Vector3.up * 50000);
            Destroy(gameObject); 
        }

        private void OnCollisionEnter(Collision collision)//to object
        {
            // Speed under 1 unit per second (sqrMagnitude below 1) deals no ram damage.
            if (body.velocity.sqrMagnitude < 1)//so that there is no harm from an object
                return;
            //killing an AI or player to the car
			if (collision.transform.GetComponent<VehicleHit>())
                collision.transform.GetComponent<VehicleHit>().HitVehicle(99999, transform, true, false);//thrown into the car.
            if (collision.transform.GetComponent<StatesManager>())//ai thrown to the car. 
                collision.transform.GetComponent<StatesManager>().ExplosionHit(999, true, true);
        }
    }
}
