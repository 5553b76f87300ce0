/*
 * Sits on a grenade launcher's model. ShootGrenade works out the arc with GrenadePath from the
 * muzzle, along the camera's grenade angles, and flies a grenade along it; where the arc meets
 * something (the ground, a car, a person) or ends, the grenade explodes (MoverBullet.Active).
 */
using System.Collections;
using UnityEngine;

namespace MyTPS
{
    public class BulletPath : MonoBehaviour
    {
        public GameObject grenade;
        public FloatVariable horizontalAngle, verticalAngle;
        public GrenadeDescription description;
        public float velocity = 20;
        public float step = 0.05f;
        // What the grenade flies through: the player (8) and its ragdoll (21).
        public LayerMask passThrough = (1 << 8) | (1 << 21);

        readonly Vector3[] path = new Vector3[200];

        public void ShootGrenade()
        {
            int count = GrenadePath.Calculate(transform.position, horizontalAngle.value, verticalAngle.value, velocity, description, path, step);
            GameObject g = Instantiate(grenade, transform.position, Quaternion.identity);
            StartCoroutine(Fly(g.GetComponent<MoverBullet>(), (Vector3[])path.Clone(), count));
        }

        IEnumerator Fly(MoverBullet g, Vector3[] points, int count)
        {
            for (int i = 1; i < count; i++)
            {
                yield return new WaitForSeconds(step);
                Vector3 from = points[i - 1], to = points[i];
                RaycastHit hit;
                if (Physics.Raycast(from, to - from, out hit, (to - from).magnitude, ~passThrough, QueryTriggerInteraction.Ignore))
                {
                    g.transform.position = hit.point;
                    break;
                }
                g.transform.position = to;
            }
            g.Active();
            Destroy(g.gameObject, 1);
        }
    }
}
