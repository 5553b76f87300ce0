/*
 * Fires pooled rockets. When the fire-rate timer allows, Shoot may shake the camera, then plays a
 * pooled muzzle effect and spawns a TankRocket with a small random spread. It passes the rocket
 * the damage and the parent VehicleHit, pushes it forward, and plays a random gun clip.
 */
using UnityEngine;

namespace MyTPS
{
    public class WeaponLauncher : MonoBehaviour
    {
        public bool OnActive;

        public float FireRate = 0.1f;
        public float Spread = 1f;
        public float ForceShoot = 8000f;
        public float MuzzleLifeTime = 2f;

        [Space(10)]
        public GameObject Missile;
        public GameObject Muzzle;
        public AudioClip[] SoundGun;
        public AudioClip SoundReloading, SoundReloaded;

        public bool shake;
        float nextFireTime;
        AudioSource audioSource;

        void Start()
        {
            audioSource = GetComponent<AudioSource>();
        }

        public void Shoot(float damage) {

            if (Time.time > nextFireTime)
            {
                // This plus the later add of FireRate sets the next allowed time. With FireRate
                // 0.1, a shot at 5.0 s blocks further shots until after 5.1 s.
                nextFireTime = Time.time;

                // Shake
                if (shake)
                    EZCameraShake.CameraShaker.Instance.ShakeOnce(4f, 6f, 0.2f, 1.2f);

                // Create a Muzzle
                Vector3 startPosition = transform.position;
                Quaternion rotation = transform.rotation;
                GameObject effect = ObjectPooler.instance.SpawnFromPool("Muzzle", startPosition, rotation);
                effect.GetComponent<ParticleSystem>().Play();

                // Create Missile
                Vector3 randDir = new Vector3(UnityEngine.Random.Range(-Spread, Spread), 
                                              UnityEngine.Random.Range(-Spread, Spread), 
                                              UnityEngine.Random.Range(-Spread, Spread)) / 100;
                // A damage value of exactly 300 fires with no spread.
                Vector3 dir = transform.forward + (damage == 300f ? Vector3.zero : randDir) ;
                rotation = Quaternion.LookRotation(dir);
                GameObject bullet = ObjectPooler.instance.SpawnFromPool("TankRocket", startPosition, rotation);
                var bulletMover = bullet.GetComponent<MoverBullet>();
                bulletMover.vh = GetComponentInParent<VehicleHit>();
                bulletMover.bulDamage = damage;
                // MoverBullet replaces this velocity with its own forward times Speed on each
                // physics step.
                bullet.GetComponent<Rigidbody>().AddForce(dir * ForceShoot);
                // SoundGun needs at least one clip, because integer Range(0, 0) would index an
                // empty array.
                audioSource.PlayOneShot(SoundGun[Random.Range(0, SoundGun.Length)]);

                nextFireTime += FireRate;
            }

        }
    }
}
