/*
 * Pooled rocket that flies along its forward axis at a fixed speed and explodes on its first
 * collision. The explosion spawns a pooled effect, damages each StatesManager and each distinct
 * vehicle in range, then deactivates the rocket for reuse. WeaponLauncher sets vh and bulDamage
 * before firing, and vh lets the blast skip the shooter's own vehicle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    public class MoverBullet : MonoBehaviour
    {
        [HideInInspector]
        public int Lifetime;

        [HideInInspector]
        public GameObject Effect;

        public float Speed = 80f;
        public float DamageRadius = 20f;
        public float ExplosionForce = 1000.0f;
        public float bulDamage = 300f;
        public VehicleHit vh;

        Rigidbody rb;

        void Awake()
        {
            rb = GetComponent<Rigidbody>();
        }
        private void OnDisable()
        {
            // Clearing velocity on disable means a reused rocket starts from rest.
            rb.velocity = Vector3.zero;
        }
        private void FixedUpdate()
        {
            // Velocity is overwritten every physics step, so the speed stays at Speed whatever
            // force or gravity was applied before.
            rb.velocity = transform.forward * Speed;
        }
        public void Active()
        {
            // An inactive rocket does nothing, so one that has already exploded cannot explode
            // again.
            if (!gameObject.activeSelf)
                return;

            GameObject effect = ObjectPooler.instance.SpawnFromPool("Expl", transform.position, transform.rotation);
            effect.GetComponent<ParticleSystem>().Play();

            ExplosionDamage();

            gameObject.SetActive(false);
        }

        void ExplosionDamage()
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2.5f, 4.0f, 0.2f, 0.7f);

            Collider[] objectsInRange = Physics.OverlapSphere(transform.position, DamageRadius, 17920);

            List<VehicleHit> hittedVehicles = new List<VehicleHit> ();

            foreach (Collider col in objectsInRange)
            {
                // Damage to player
                StatesManager tps_manager = col.GetComponent<StatesManager>();
                if (tps_manager != null)
                {
                    float distance = (transform.position - col.transform.position).magnitude;
                    // Damage falls off linearly but only to half at the edge, because the divisor
                    // is twice the radius. With bulDamage 300 and radius 20, a target 10 away
                    // takes 300 * (1 - 10/40) = 225.
                    float adjustedDamage = bulDamage * (1 - distance / (DamageRadius * 2));

                    tps_manager.ExplosionHit(adjustedDamage, true, true);

                    // Only the second active rigidbody in the hierarchy is pushed, with a fixed
                    // 10000 force from the blast toward one unit above the target. The loop then
                    // stops.
                    int bodyIndex = 0;
                    foreach (Rigidbody body in tps_manager.GetComponentsInChildren<Rigidbody>(false))
                    {
                        if (bodyIndex == 1)
                            body.AddForceAtPosition((tps_manager.transform.position + Vector3.up - transform.position).normalized * 10000f, transform.position);
                        bodyIndex++;
                        if (bodyIndex > 1)
                            break;
                    }
                }

                // Damage to vehicles
                VehicleHit vehicleHit = col.transform.root.GetComponent<VehicleHit>();
                if (vehicleHit != null && vehicleHit != vh)
                {
                    // Several colliders of one vehicle resolve to the same root VehicleHit, so
                    // each vehicle is hit once.
                    if (hittedVehicles.Contains(vehicleHit))
                    {
                        continue;
                    }

                    hittedVehicles.Add(vehicleHit);

                    // Vehicles take ten times bulDamage, with no distance falloff.
                    vehicleHit.HitVehicle(bulDamage * 10, GameManager.instance.player, true, false);
                }
            }
        }
        void OnCollisionEnter(Collision collision)
        {
            Active();
        }
    }
}
