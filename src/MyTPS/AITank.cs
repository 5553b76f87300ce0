/*
 * Makes a tank attack the player once it can see them. Each frame it checks range and line of
 * sight, then turns the turret toward the player. After more than a second on target, it fires
 * with even odds. Sighting the player sets alert, which lifts the range limit from then on.
 * Destroying the object removes its minimap entry and raises the mission counter once.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;


namespace MyTPS
{
    public class AITank : MonoBehaviour
    {
        private Tank mTank;

        [HideInInspector] public bool alert;
        public float turretSpeed = .7f;
        public float visionRadius = 20;
        public float damage = 50;
        private float t;
        private bool dead;

        private void Start()
        {
            if (mTank == null)
            {
                mTank = GetComponent<Tank>();
            }
        }
        private void OnDestroy()
        {
            if (!dead)
            {
                dead = true;
                Minimap.inst.RemoveObject(transform);
                RepeatMissionManager.inst.counter++;
            }
        }
        public void Init(float vision)
        {
            if (mTank == null)
            {
                mTank = GetComponent<Tank>();
            }
            mTank.checkGround = false;
            turretSpeed = .7f;
            visionRadius = vision;
            damage = 50;
        }
        void Update()
        {
            if (CheckTarget())
            {
               if (mTank.AimTarget(GameManager.instance.player, turretSpeed))
                {                  
                    // t only grows while the turret is on target. After about one second aimed, a
                    // coin flip decides the shot, and the timer restarts either way.
                    if (t > 1)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            mTank.FireWeapon(damage);
                        }
                        t = 0;
                    }
                    else
                    {
                        t += Time.deltaTime;
                    }
                }
            }
        }
        bool CheckTarget()
        {
            float distance = (transform.position - GameManager.instance.player.position).magnitude;
            if (distance < visionRadius || alert)
            {
                RaycastHit hit;
                // The ray goes from the turret toward a point one unit above the player's
                // position. It is limited to the distance to that position and tests only layer 0,
                // so no hit means a clear line.
                if (!Physics.Raycast(mTank.Turret.transform.position, (GameManager.instance.player.position + Vector3.up - mTank.Turret.transform.position).normalized, out hit, distance, 1, QueryTriggerInteraction.Ignore))
                {
                    alert = true;
                    return true;
                }
            }
            return false;
        }
        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(transform.position, visionRadius);
        }
    }
}
