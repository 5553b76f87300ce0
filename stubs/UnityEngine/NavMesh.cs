// Stands in for the Unity engine: a NavMeshAgent walks straight toward its destination at its speed;
// the NavMesh is the top faces of the static colliders (no Rigidbody, not triggers), as Unity bakes it
// from the static scene, and NavMesh.SamplePosition answers the nearest point on them.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
        public bool hit { get; internal set; }
    }

    public class NavMeshTriangulation
    {
        public Vector3[] vertices;
    }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            float best = maxDistance;
            foreach (Bounds b in Surfaces())
            {
                Vector3 p = new Vector3(Mathf.Clamp(sourcePosition.x, b.min.x, b.max.x), b.max.y, Mathf.Clamp(sourcePosition.z, b.min.z, b.max.z));
                float d = Vector3.Distance(p, sourcePosition);
                if (d <= best) { best = d; hit = new NavMeshHit { position = p, hit = true }; }
            }
            return hit.hit;
        }
        public static NavMeshTriangulation CalculateTriangulation()
        {
            List<Vector3> v = new List<Vector3>();
            foreach (Bounds b in Surfaces())
            {
                v.Add(new Vector3(b.min.x, b.max.y, b.min.z));
                v.Add(new Vector3(b.max.x, b.max.y, b.max.z));
            }
            return new NavMeshTriangulation { vertices = v.ToArray() };
        }
        static IEnumerable<Bounds> Surfaces()
        {
            foreach (Collider col in Engine.Live<Collider>())
                if (col.Live && !col.isTrigger && col.attachedRigidbody == null) yield return col.bounds;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 dest;
        bool hasDest;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; private set; }
        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasDest || isStopped) return Vector3.zero;
                Vector3 d = dest - transform.position;
                d.y = 0;
                return d.magnitude <= Mathf.Max(stoppingDistance, 0.01f) ? Vector3.zero : d.normalized * speed;
            }
        }
        public bool SetDestination(Vector3 target) { dest = target; hasDest = true; return true; }

        internal static void StepAll(float dt)
        {
            foreach (NavMeshAgent a in Engine.Live<NavMeshAgent>())
                if (a.isActiveAndEnabled) a.Step(dt);
        }
        void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!hasDest || isStopped || !updatePosition) return;
            Vector3 p = transform.position, d = dest - p;
            d.y = 0;
            float dist = d.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.01f)) return;
            float step = Mathf.Min(speed * dt, dist - stoppingDistance);
            velocity = d / dist * speed;
            transform.position = p + d / dist * step + new Vector3(0, (dest.y - p.y) * Mathf.Clamp01(step / dist), 0);
            if (updateRotation) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(d), angularSpeed * dt);
        }
    }
}
