// Stands in for the Unity engine: Transform hierarchy with local and world position, rotation and
// scale through real vector and quaternion math.
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lpos = Vector3.zero;
        Quaternion lrot = Quaternion.identity;
        Vector3 lscale = Vector3.one;

        public Vector3 localPosition { get { return lpos; } set { lpos = value; changes++; } }
        public Quaternion localRotation { get { return lrot; } set { lrot = value; changes++; } }
        public Vector3 localScale { get { return lscale; } set { lscale = value; changes++; } }
        public Vector3 localEulerAngles { get { return lrot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        // World values are kept until any transform anywhere changes (a counter of changes).
        internal static long changes;
        [System.NonSerialized] long worldStamp = -1;
        [System.NonSerialized] Vector3 worldPos, worldScale;
        [System.NonSerialized] Quaternion worldRot;
        void World()
        {
            if (worldStamp == changes) return;
            if (parentTransform == null) { worldPos = lpos; worldRot = lrot; worldScale = lscale; }
            else
            {
                parentTransform.World();
                worldPos = parentTransform.worldPos + parentTransform.worldRot * Vector3.Scale(parentTransform.worldScale, lpos);
                worldRot = parentTransform.worldRot * lrot;
                worldScale = Vector3.Scale(parentTransform.worldScale, lscale);
            }
            worldStamp = changes;
        }

        public Vector3 lossyScale { get { World(); return worldScale; } }
        public Vector3 position
        {
            get { World(); return worldPos; }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { World(); return worldRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void SetAsFirstSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.destroyed) p = null;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            changes++;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.ParentChanged(this, was);
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in cur.children) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                cur = found;
            }
            return cur;
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }

        // Rotations in the object's own space, as Unity's default Space.Self.
        public void Rotate(Vector3 euler) { localRotation = lrot * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { localRotation = lrot * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }
}
