/*
 * Lets a mission enemy spot the player. A coroutine samples a view cone at fixed intervals until
 * the enemy sees something, dies, or has its AIManager fear flag set. A sighting switches the
 * AIManager to shooting at the player. When the StatesManager hit event fires, this enemy raises
 * the player's shoot event with its own transform, which reaches every subscriber, waypoint
 * walkers included. Death and destruction both remove the minimap entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    public class MissionEnemy : MonoBehaviour
    {
        bool find;
        private StatesManager sm;
        private AIManager aim;
        [Range(0, 180)]
        public float viewAngle;
        public float react;
        public float viewRadius;

        [Header("Field Of View")]
        public bool FOV = true;
        public float delayFOV = 1f;

        void Start()
        {
            sm = GetComponent<StatesManager>();
            aim = GetComponent<AIManager>();
            aim.fear = false;
            sm.deathEvent += OnDead;
            sm.hitEvent += Hit;
            if (FOV == true) { 
                // The first check happens only after one delay has passed.
                StartCoroutine("FOVDelay", delayFOV);        
            }
        }
        private void OnDestroy()
        {
            Minimap.inst.RemoveObject(transform);
        }
        private void OnDead(bool f)
        {
            Minimap.inst.RemoveObject(transform);
        }
        public void Hit(int weapID)
        {
            if(PlayerManager.inst.player.shootEvent != null)
            PlayerManager.inst.player.shootEvent(GameManager.instance.player, transform, true, false);
        }
        public Vector3 DirFromAngle(float angleInDegrees)
        {
            angleInDegrees += transform.eulerAngles.y;
            // Turns an angle relative to the enemy's facing into a flat world direction. With a
            // yaw of 0, an angle of 90 gives (1, 0, 0).
            return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
        }
        IEnumerator FOVDelay(float delay)
        {
            while (!find && !sm.states.isDead && !aim.fear)
            {
                yield return new WaitForSeconds(delay);
                FindVisibleTargets();
            }
        }
        void FindVisibleTargets()
        {
            Collider[] targetsInViewRadius = Physics.OverlapSphere(transform.position, viewRadius, (1 << 14) | (1 << 10));
            for (int i = 0; i < targetsInViewRadius.Length; i++)
            {
                Transform target = targetsInViewRadius[i].transform;
                Vector3 dirToTarget = (target.position - transform.position).normalized;
                // The cone extends half the view angle on each side of forward, so a viewAngle of
                // 90 accepts targets within 45 degrees.
                if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2)
                {
                    float dstToTarget = Vector3.Distance(transform.position, target.position);

                    // The ray starts 1.5 units up and tests only layer 0. Setting fear also ends
                    // the coroutine loop.
                    if (!Physics.Raycast(transform.position + Vector3.up * 1.5f, dirToTarget, dstToTarget, 1))
                    {
                            aim.fear = true;
                            aim.target = GameManager.instance.player;
                            aim.ChangeAIState(AIStates.shoot);
                    }
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, react);
        }
    }
}
