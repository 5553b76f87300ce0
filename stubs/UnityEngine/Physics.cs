// Stands in for the Unity engine: plain physics. Colliders are boxes, spheres and capsules from their
// transforms; a Rigidbody's velocity moves it each fixed step, and gravity pulls a body that touches
// no collider down until it does (no other contact solving); raycasts and overlap tests with layer
// masks; trigger and collision messages when bounds start, keep and stop overlapping.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore }
    public enum ForceMode { Force, Acceleration, Impulse }
    [Flags]
    public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
    }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
    }

    public struct Bounds
    {
        Vector3 c, e;
        public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }
        public Vector3 center { get { return c; } set { c = value; } }
        public Vector3 extents { get { return e; } set { e = value; } }
        public Vector3 min { get { return c - e; } }
        public Vector3 max { get { return c + e; } }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
        public Vector3 ClosestPoint(Vector3 p) { return Vector3.Max(min, Vector3.Min(max, p)); }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(normal, p) + distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.attachedRigidbody != null ? collider.attachedRigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public class Collider : Component
    {
        bool colliderEnabled = true;
        public bool enabled { get { return colliderEnabled; } set { colliderEnabled = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal bool Live { get { return colliderEnabled && Alive && gameObject.activeInHierarchy; } }

        public Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(LocalCenter);
                Vector3 h = Vector3.Scale(LocalSize * 0.5f, transform.lossyScale);
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
                Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(c, e * 2);
            }
        }

        // Ray against the oriented box of this collider; false when the origin is inside, a hit at
        // distance 0 when it lies on a face and points in.
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float max, float radius, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - transform.TransformPoint(LocalCenter)), d = inv * dir;
            Vector3 h = Vector3.Scale(LocalSize * 0.5f, transform.lossyScale);
            h = new Vector3(Math.Abs(h.x) + radius, Math.Abs(h.y) + radius, Math.Abs(h.z) + radius);
            float tmin = 0, tmax = max;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < -h[i] || o[i] > h[i]) return false; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 >= tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1 : 1;
            hit.distance = tmin;
            hit.point = origin + dir * tmin;
            hit.normal = transform.rotation * n;
            hit.collider = this;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
        internal override bool Cast(Vector3 origin, Vector3 dir, float max, float extra, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) + extra;
            Vector3 c = transform.TransformPoint(center), m = origin - c;
            float b = Vector3.Dot(m, dir), cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0) return false;
            float disc = b * b - cc;
            if (b > 0 || disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t > max) return false;
            hit.distance = t;
            hit.point = origin + dir * t;
            hit.normal = (hit.point - c).normalized;
            hit.collider = this;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public int direction { get; set; } = 1;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize
        {
            get
            {
                Vector3 s = Vector3.one * radius * 2;
                s[direction] = Math.Max(height, radius * 2);
                return s;
            }
        }
    }

    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
            }
        }
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (drag > 0) velocity *= Mathf.Clamp01(1 - drag * dt);
            if (angularDrag > 0) angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * dt;
            Vector3 w = angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezeRotation) == 0 && w.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
        // After the step's contacts: a body touching a solid collider stops falling, any other
        // falls faster for the next step.
        internal void Fall(float dt, bool supported)
        {
            if (isKinematic || !useGravity) return;
            if (!supported) velocity += Physics.gravity * dt;
            else if (velocity.y < 0) velocity = new Vector3(velocity.x, 0, velocity.z);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        static readonly HashSet<long> contacts = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Clear() { contacts.Clear(); pairs.Clear(); }

        static List<Collider> Colliders()
        {
            return Engine.Live<Collider>().FindAll(c => c.Live);
        }

        static bool Hits(Collider c, int mask, QueryTriggerInteraction q)
        {
            if ((mask & (1 << c.gameObject.layer)) == 0) return false;
            if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
            return true;
        }

        static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float max, int mask, QueryTriggerInteraction q)
        {
            List<RaycastHit> l = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return l;
            foreach (Collider c in Colliders())
            {
                RaycastHit h;
                if (Hits(c, mask, q) && c.Cast(origin, dir, max, radius, out h)) l.Add(h);
            }
            l.Sort((a, b) => a.distance.CompareTo(b.distance));
            return l;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            List<RaycastHit> l = CastAll(origin, direction, 0, maxDistance, layerMask, q);
            hitInfo = l.Count > 0 ? l[0] : new RaycastHit();
            return l.Count > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q); }
        public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            List<RaycastHit> l = CastAll(ray.origin, ray.direction, radius, maxDistance, layerMask, q);
            int n = Math.Min(l.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = l[i];
            return n;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> l = new List<Collider>();
            foreach (Collider c in Colliders())
                if (Hits(c, layerMask, QueryTriggerInteraction.UseGlobal) && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) l.Add(c);
            return l.ToArray();
        }

        // One fixed step: bodies move, then overlaps become trigger and collision messages.
        internal static void Step(float dt)
        {
            // A body whose NavMeshAgent moves it is left to the agent, as the agent overrides it in Unity.
            List<Rigidbody> moved = new List<Rigidbody>();
            foreach (Rigidbody r in Engine.Live<Rigidbody>())
            {
                UnityEngine.AI.NavMeshAgent agent = r.GetComponent<UnityEngine.AI.NavMeshAgent>();
                if (r.Alive && r.gameObject.activeInHierarchy && (agent == null || !agent.isActiveAndEnabled || !agent.updatePosition)) { r.Step(dt); moved.Add(r); }
            }
            List<Collider> all = Colliders();
            Bounds[] b = new Bounds[all.Count];
            Rigidbody[] rb = new Rigidbody[all.Count];
            for (int i = 0; i < all.Count; i++) { b[i] = all[i].bounds; rb[i] = all[i].attachedRigidbody; }
            HashSet<long> now = new HashSet<long>();
            HashSet<Rigidbody> supported = new HashSet<Rigidbody>();
            for (int i = 0; i < all.Count; i++)
            {
                if (rb[i] == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    if (i == j || (rb[j] != null && (j < i || ReferenceEquals(rb[i], rb[j])))) continue;
                    if (!b[i].Intersects(b[j])) continue;
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    if (!trigger && rb[i].isKinematic && (rb[j] == null || rb[j].isKinematic)) continue;
                    if (!trigger) { supported.Add(rb[i]); if (rb[j] != null) supported.Add(rb[j]); }
                    Collider a = all[i], c = all[j];
                    if (a.instanceId > c.instanceId) { Collider s = a; a = c; c = s; }
                    long key = ((long)a.instanceId << 32) | (uint)c.instanceId;
                    now.Add(key);
                    pairs[key] = new KeyValuePair<Collider, Collider>(a, c);
                }
            }
            foreach (Rigidbody r in moved) r.Fall(dt, supported.Contains(r));
            foreach (long key in now)
            {
                var p = pairs[key];
                bool stay = contacts.Contains(key);
                if (p.Key.isTrigger || p.Value.isTrigger) Trigger(p.Key, p.Value, stay ? "OnTriggerStay" : "OnTriggerEnter");
                else Collide(p.Key, p.Value, stay ? "OnCollisionStay" : "OnCollisionEnter");
            }
            foreach (long key in contacts)
            {
                if (now.Contains(key)) continue;
                var p = pairs[key];
                if (!p.Key || !p.Value) { pairs.Remove(key); continue; }
                if (p.Key.isTrigger || p.Value.isTrigger) Trigger(p.Key, p.Value, "OnTriggerExit");
                else Collide(p.Key, p.Value, "OnCollisionExit");
                pairs.Remove(key);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        // As in Unity, disabled behaviours get trigger and collision messages too.
        static void Send(Collider self, string message, object arg)
        {
            if (!self) return;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject) targets.Add(r.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                    if (mb.Alive && g.activeInHierarchy && Messages.Find(mb.GetType(), message, 1) != null)
                        Messages.Send(mb, message, arg, false);
        }
        static void Trigger(Collider a, Collider b, string message)
        {
            Send(a, message, b);
            Send(b, message, a);
        }
        static void Collide(Collider a, Collider b, string message)
        {
            if (!a || !b) return;
            Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
            Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
            Bounds ba = a.bounds, bb = b.bounds;
            Vector3 point = bb.ClosestPoint(ba.center);
            Vector3 n = (ba.center - bb.center).normalized;
            Send(a, message, new Collision { collider = b, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, normal = n } } });
            Send(b, message, new Collision { collider = a, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point, normal = -n } } });
        }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.forward, u = t.up, r = t.right;
            float v = camera.fieldOfView * 0.5f * Mathf.Deg2Rad, h = Mathf.Atan(Mathf.Tan(v) * camera.aspect);
            return new[]
            {
                new Plane(Quaternion.AngleAxis(-h * Mathf.Rad2Deg, u) * r, p),
                new Plane(Quaternion.AngleAxis(h * Mathf.Rad2Deg, u) * -r, p),
                new Plane(Quaternion.AngleAxis(-v * Mathf.Rad2Deg, r) * -u, p),
                new Plane(Quaternion.AngleAxis(v * Mathf.Rad2Deg, r) * u, p),
                new Plane(f, p + f * camera.nearClipPlane),
                new Plane(-f, p + f * camera.farClipPlane),
            };
        }
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane pl in planes)
            {
                Vector3 e = bounds.extents, n = pl.normal;
                float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (pl.GetDistanceToPoint(bounds.center) < -r) return false;
            }
            return true;
        }
    }
}

namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked, Limited }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }

    // A joint holds its settings; the plain physics does not solve joints.
    public class ConfigurableJoint : Component
    {
        public Vector3 axis { get; set; }
        public ConfigurableJointMotion xMotion { get; set; }
        public ConfigurableJointMotion yMotion { get; set; }
        public ConfigurableJointMotion zMotion { get; set; }
        public ConfigurableJointMotion angularXMotion { get; set; }
        public ConfigurableJointMotion angularYMotion { get; set; }
        public ConfigurableJointMotion angularZMotion { get; set; }
        public SoftJointLimit lowAngularXLimit { get; set; }
        public SoftJointLimit highAngularXLimit { get; set; }
        public SoftJointLimit angularYLimit { get; set; }
        public SoftJointLimit angularZLimit { get; set; }
        public Rigidbody connectedBody { get; set; }
    }
}
