/*
 * Steers an AI enemy along a list of waypoints by feeding its AIManager input each frame. Reaching
 * the last point removes the whole object, while death removes only this script and leaves the
 * body. Both paths unsubscribe from the owner's death event and the player's shoot event, and both
 * update the shared RepeatMissionManager counts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace MyTPS
{
    public class AIMovepoint : MonoBehaviour
    {
        [Range(0, 1.2f)]
        public float speed;
        public GameObject arrow;
        public List<Transform> points;
        private int currentPoint;

        private bool shooting;
        private bool back;

        AIManager ai;
        // Start is called before the first frame update
        void Start()
        {
           ai = GetComponent<AIManager>();
            ai.states.inp.moveAmount = speed;
            GetComponent<StatesManager>().deathEvent += OnDead;
            PlayerManager.inst.player.shootEvent += Shoot;
        }
        private void OnDead(bool fromGG)
        {
            GetComponent<StatesManager>().deathEvent -= OnDead;
            PlayerManager.inst.player.shootEvent -= Shoot;
            RepeatMissionManager.inst.trig = true;
            // Only deaths raise hits, while counter rises on both death and escape.
            RepeatMissionManager.inst.hits++;
            RepeatMissionManager.inst.counter++;
            arrow.SetActive(false);
            Minimap.inst.RemoveObject(transform);
            Destroy(this);
        }
        void Shoot(Transform target, Transform point, bool shoot, bool getHit)
        {
            // Any player shot, whoever it targets, raises the walk speed to 0.8, and only the
            // first shot does so.
            if (!shooting)
            {
                shooting = true;
                ai.states.inp.moveAmount = 0.8f;
            }
        }
        private void OnPoint()
        {
            Minimap.inst.RemoveObject(transform);
            GetComponent<StatesManager>().deathEvent -= OnDead;
            PlayerManager.inst.player.shootEvent -= Shoot;
            RepeatMissionManager.inst.counter++;
            arrow.SetActive(false);
            Destroy(this.gameObject);          
        }
        // Update is called once per frame
        void Update()
        {
            // A squared distance above 1 means more than one unit away. At 0.8 units (0.64
            // squared) the point counts as reached, and the next one is taken.
            if ((transform.position - points[currentPoint].position).sqrMagnitude > 1)
            {
                transform.LookAt(points[currentPoint]);
                ai.states.inp.moveDirection = transform.forward;
            }
            else
            {
                currentPoint++;
                if (currentPoint >= points.Count)
                {
                            OnPoint();
                }
            }
        }
    }
}
