// Stands in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject), Instantiate's deep clone and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        internal virtual bool Alive { get { return !destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.Alive; }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null)) return IsNull(b);
            if (ReferenceEquals(b, null)) return IsNull(a);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, true, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.LiveComponents())
                if (c is T && c.gameObject.activeInHierarchy) return (T)(Object)c;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> l = new List<T>();
            foreach (Component c in Engine.LiveComponents())
                if (c is T && c.gameObject.activeInHierarchy) l.Add((T)(Object)c);
            return l.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            if (Engine.Building) Serializer.ApplyDefaults(so);
            return so;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        internal override bool Alive { get { return !destroyed && go != null && !go.destroyed; } }

        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string method, object value) { go.SendMessage(method, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && Alive && go.activeInHierarchy; } }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool dontDestroy;
        internal bool asset;
        Transform tr;
        string objTag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.Register(this);
            bool rect = types != null && Array.IndexOf(types, typeof(RectTransform)) >= 0;
            tr = (Transform)AddComponentInternal(rect ? typeof(RectTransform) : typeof(Transform));
            if (types != null) foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Engine.Register(this);
            tr = (Transform)AddComponentInternal(rect ? typeof(RectTransform) : typeof(Transform));
        }

        public Transform transform { get { return tr; } }
        public string tag { get { return objTag; } set { objTag = value; } }
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || asset) return false;
                for (Transform t = tr; t != null; t = t.parentTransform)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }
        public bool CompareTag(string t) { return objTag == t; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            Engine.ActiveChanged(this, was);
        }

        Component AddComponentInternal(Type t)
        {
            Component c = (Component)New(t);
            c.go = this;
            components.Add(c);
            if (Engine.Building) Serializer.ApplyDefaults(c);
            Engine.ComponentAdded(c);
            return c;
        }
        // A script whose class declares only constructors with parameters is still created, as
        // the engine does: none of its own constructors runs, those of its engine bases do.
        internal static object New(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            object o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            Type b = t.BaseType;
            while (b.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) b = b.BaseType;
            b.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(o, null);
            return o;
        }
        public Component AddComponent(Type t)
        {
            Component c = AddComponentInternal(t);
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Engine.ComponentReady(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type t)
        {
            foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components) if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T) l.Add((T)(object)c);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        // The object itself is searched whatever its state; children only while active themselves.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform ch in tr.children.ToArray())
            {
                if (!includeInactive && !ch.gameObject.activeSelfFlag) continue;
                T r = ch.gameObject.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> l = new List<T>();
            Collect(this, includeInactive, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> l)
        {
            l.AddRange(g.GetComponents<T>());
            foreach (Transform ch in g.tr.children.ToArray())
                if (includeInactive || ch.gameObject.activeSelfFlag) Collect(ch.gameObject, includeInactive, l);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentTransform)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string method) { SendMessage(method, null); }
        public void SendMessage(string method, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    received |= Messages.Send((MonoBehaviour)c, method, value, true);
            if (!received)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string[] parts = name.TrimStart('/').Split('/');
                    if (g.name != parts[0] || g.tr.parentTransform != null) continue;
                    Transform t = g.tr.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else if (g.name == name) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Engine.LiveObjects()) if (g.objTag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Coroutines.Start(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        internal object waitFor;
        internal int lastFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    // Inspector attributes: kept so the scripts compile; the stand-in has no inspector.
    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
