/*
 * Pop-up target that starts lying at z 90 and rotates upright at 160 degrees per second, about
 * 0.56 s. It then slides to its start position plus dir if speedMove is non-zero, and stays up for
 * time seconds. Afterward it falls back to 90 at 200 degrees per second and destroys itself. Hit
 * plays a sound, adds one to the mission hit count and starts the fall early. Init must run before
 * the first Update.
 */
using UnityEngine;

namespace MyTPS
{
    public class TargetAI : MonoBehaviour
    {
        private bool up;
        private Vector3 offset;
        private bool hit;
        private bool move;
        private Vector3 dir;
        private float speedMove;
        private float time;

        private MeshCollider mc;
        private AudioSource source;

        public void Init(float speedMove, Vector3 dir, float time)
        {
            mc = GetComponent<MeshCollider>();
            source = GetComponent<AudioSource>();
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90);
            offset = transform.position;
            up = true;
            hit = false;

            this.speedMove = speedMove;
            move = speedMove != 0;
            // dir is given relative to the start position and stored as an absolute target.
            this.dir = dir + offset;
            this.time = time;
        }

        void Update()
        {
            if (hit)
            {
                transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90), Time.deltaTime * 200);
                // The fall ends once z passes 89, a degree short of the target.
                if (transform.localEulerAngles.z > 89)
                {
                    Destroy(gameObject);
                }
            }
            else if (up)
            {
                transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), Time.deltaTime * 160);

                // Snaps z to exactly 0 so the upright pose has no leftover tilt.
                if (transform.localEulerAngles.z < 1)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
                    up = false;
                }
            }
            else if (move)
            {
                transform.position = Vector3.MoveTowards(transform.position, dir, Time.deltaTime * speedMove);

                // A squared distance of 0.01 means within 0.1 units of the target.
                if ((transform.position - dir).sqrMagnitude < 0.01f)
                {
                    move = false;
                }
            }
            else if (time < 0)
            {
                hit = true;
                // Disabling the collider stops further hits while the target falls.
                mc.enabled = false;
            }
            else
            {
                time -= Time.deltaTime;
            }
        }

        public void Hit()
        {
            source.Play();
            RepeatMissionManager.inst.hits++;
            hit = true;
            mc.enabled = false;
        }
    }
}
