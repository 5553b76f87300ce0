// Stands in for the Unity engine: the player loop that the host drives frame by frame, the object
// registry, MonoBehaviour messages in Unity's order, scene loading and the host's hooks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static int building;
        static int pendingScene = -1;
        static int deadCount;

        internal static bool Building { get { return building > 0; } }
        internal static int ActiveSceneIndex = -1;

        /// <summary>Exceptions thrown by game scripts and caught by the loop, as Unity logs them.</summary>
        public static int ExceptionCount;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Raised by Reset: stand-ins of outside SDKs drop their state, as a new run of the app starts them empty.</summary>
        public static event Action Resetting;

        // ---- host hooks ----
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }
        internal static int SceneIndex(string name)
        {
            foreach (var kv in scenes) if (kv.Value.Key == name) return kv.Key;
            return -1;
        }

        /// <summary>Destroys every object, the DontDestroyOnLoad ones too, and restarts the clocks.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); components.Clear(); destroyQueue.Clear(); byKind.Clear(); behaviours.Clear(); toStart.Clear();
            Coroutines.Clear(); Invokes.Clear(); Physics.Clear();
            Time.Reset(); Input.Clear(); UnityEngine.Random.InitState(0); QualitySettings.level = 0;
            pendingScene = -1; ActiveSceneIndex = -1; ExceptionCount = 0; QuitRequested = false;
            if (Resetting != null) Resetting();
        }

        /// <summary>Loads a registered scene at once, as the player does on start.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.dontDestroy && !g.asset) DestroyNow(g);
            ActiveSceneIndex = index;
            Build(scenes[index].Value);
        }
        internal static void RequestScene(int index)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
            pendingScene = index;
        }

        /// <summary>Makes a prefab: an asset outside the scene that Instantiate copies.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            MarkAsset(g);
            return g;
        }
        /// <summary>Builds objects as a scene file would: the serializer's defaults, no Awake until the end.</summary>
        public static void Build(Action build)
        {
            List<GameObject> before = new List<GameObject>(objects);
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            HashSet<GameObject> old = new HashSet<GameObject>(before);
            foreach (GameObject g in objects.ToArray())
                if (!old.Contains(g) && !g.asset && !g.destroyed && g.transform.parent == null && g.activeInHierarchy)
                    Activate(g);
        }

        /// <summary>A key or mouse button (KeyCode.Mouse0 + n) pressed or let go.</summary>
        public static void SetKey(KeyCode key, bool pressed) { Input.SetKey(key, pressed); }
        /// <summary>An input axis such as "Mouse X" or "Vertical".</summary>
        public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }
        /// <summary>Every PlayerPrefs key with its value.</summary>
        public static IEnumerable<KeyValuePair<string, string>> Prefs() { return PlayerPrefs.All(); }
        /// <summary>The live objects of the loaded scenes, for the host's commands.</summary>
        public static IEnumerable<GameObject> Objects() { return LiveObjects(); }
        public static IEnumerable<Component> Components() { return LiveComponents(); }

        /// <summary>Runs the player loop for that many frames of 0.02 s each.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            while (Time.NextFixedStep())
            {
                RunStarts();
                CallAll(Messages.FixedUpdate);
                Physics.Step(Time.fixedDeltaTime);
                Coroutines.Resume(Coroutines.Phase.FixedUpdate);
            }
            Time.EndFixed();
            RunStarts();
            CallAll(Messages.Update);
            Invokes.Run();
            Coroutines.Resume(Coroutines.Phase.Update);
            UnityEngine.AI.NavMeshAgent.StepAll(Time.deltaTime);
            Animator.StepAll(Time.deltaTime);
            ParticleSystem.StepAll(Time.deltaTime);
            CallAll(Messages.LateUpdate);
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroyQueue();
            Input.EndFrame();
            Time.frameCount++;
            if (pendingScene >= 0) LoadScene(pendingScene);
        }

        // ---- registry ----
        internal static void Register(GameObject g) { objects.Add(g); }
        // Components of the kinds the loop, the physics and the queries walk often, by kind.
        static readonly Type[] tracked = { typeof(Collider), typeof(Rigidbody), typeof(Animator), typeof(UnityEngine.AI.NavMeshAgent), typeof(Camera), typeof(ParticleSystem) };
        static readonly Dictionary<Type, List<Component>> byKind = new Dictionary<Type, List<Component>>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static void ComponentAdded(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            foreach (Type t in tracked)
                if (t.IsInstanceOfType(c))
                {
                    List<Component> l;
                    if (!byKind.TryGetValue(t, out l)) byKind[t] = l = new List<Component>();
                    l.Add(c);
                }
        }
        /// <summary>The live components of one tracked kind (Collider, Rigidbody, Animator, NavMeshAgent, Camera, ParticleSystem).</summary>
        internal static List<T> Live<T>() where T : Component
        {
            List<T> r = new List<T>();
            List<Component> l;
            if (byKind.TryGetValue(typeof(T), out l))
                foreach (Component c in l)
                    if (!c.destroyed && !c.go.destroyed && !c.go.asset) r.Add((T)c);
            return r;
        }
        internal static IEnumerable<Component> LiveComponents()
        {
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (!c.destroyed && !c.go.destroyed && !c.go.asset) yield return c;
            }
        }
        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed && !objects[i].asset) yield return objects[i];
        }
        internal static void MarkAsset(GameObject g)
        {
            g.asset = true;
            foreach (Transform t in g.transform.children) MarkAsset(t.gameObject);
        }
        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed || c.go.destroyed);
            foreach (List<Component> l in byKind.Values) l.RemoveAll(c => c.destroyed || c.go.destroyed);
            behaviours.RemoveAll(c => c.destroyed || c.go.destroyed);
            deadCount = 0;
        }

        // ---- lifecycle ----
        internal static void ComponentReady(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || Building || c.go.asset || !c.go.activeInHierarchy) return;
            Awake(mb);
            if (mb.enabled && !mb.destroyed) Enable(mb);
        }
        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            toStart.Add(mb);
            Messages.Call(mb, "Awake");
        }
        static void Enable(MonoBehaviour mb)
        {
            if (mb.enabledCalled) return;
            mb.enabledCalled = true;
            Messages.Call(mb, "OnEnable");
        }
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Messages.Call(mb, "OnDisable");
        }

        // Awake and OnEnable for every behaviour under g that is active, depth first.
        internal static void Activate(GameObject g)
        {
            if (g.destroyed || !g.activeSelfFlag || g.asset) return;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (!g.activeInHierarchy) return;
                Awake(mb);
                if (mb.enabled && !mb.destroyed && g.activeInHierarchy) Enable(mb);
            }
            foreach (Transform t in g.transform.children.ToArray()) Activate(t.gameObject);
        }
        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                Disable(mb);
                Coroutines.StopAll(mb);
            }
            foreach (Transform t in g.transform.children.ToArray())
                if (t.gameObject.activeSelfFlag) Deactivate(t.gameObject);
        }
        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (Building || g.asset) return;
            bool now = g.activeInHierarchy;
            if (now && !was) Activate(g);
            else if (!now && was) Deactivate(g);
        }
        internal static void ParentChanged(Transform t, bool was)
        {
            GameObject g = t.gameObject;
            Transform p = t.parent;
            if (p != null && p.gameObject.asset && !g.asset) { MarkAsset(g); return; }
            ActiveChanged(g, was);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || Building || mb.go == null || !mb.go.activeInHierarchy) return;
            if (b.enabled) { Awake(mb); Enable(mb); }
            else Disable(mb);
        }

        // Behaviours awoken and not yet started, in the order they woke.
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static void RunStarts()
        {
            for (int i = 0; i < toStart.Count; i++)
            {
                MonoBehaviour mb = toStart[i];
                if (mb.destroyed || mb.go.destroyed) { toStart.RemoveAt(i--); continue; }
                if (!mb.enabled || mb.go.asset || !mb.go.activeInHierarchy) continue;
                toStart.RemoveAt(i--);
                mb.started = true;
                Messages.CallStart(mb);
            }
        }
        static void CallAll(int message)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n && i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.started || mb.destroyed || !mb.enabled || mb.go.asset || !mb.go.activeInHierarchy) continue;
                MethodInfo m = Messages.Loop(mb.GetType())[message];
                if (m == null) continue;
                try { m.Invoke(mb, null); }
                catch (Exception e) { LogException(e); }
            }
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object o, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(o, Time.time + t));
        }
        static void ProcessDestroyQueue()
        {
            if (destroyQueue.Count == 0) return;
            double now = Time.time;
            List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(kv => kv.Value <= now);
            destroyQueue.RemoveAll(kv => kv.Value <= now);
            foreach (var kv in due) if (kv.Key) DestroyNow(kv.Key);
            if (deadCount > 500) Compact();
        }
        internal static void DestroyNow(Object o)
        {
            if (o is GameObject) DestroyObject((GameObject)o);
            else if (o is Transform) DestroyObject(((Transform)o).gameObject);
            else if (o is Component) DestroyComponent((Component)o);
            else o.destroyed = true;
        }
        static void DestroyObject(GameObject g)
        {
            if (g.destroyed) return;
            bool active = g.activeInHierarchy;
            if (active) Deactivate(g);
            foreach (Transform t in g.transform.children.ToArray()) DestroyObject(t.gameObject);
            foreach (Component c in g.components.ToArray()) DestroyComponent(c);
            Transform p = g.transform.parent;
            if (p != null) p.children.Remove(g.transform);
            g.destroyed = true;
            deadCount++;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb);
                if (mb.awoken) Messages.Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            deadCount++;
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            ExceptionCount++;
            string trace = string.Join("\n", Array.FindAll((e.StackTrace ?? "").Split('\n'), l => !l.Contains(" System.") && !l.Contains("InvokeStub_") && !l.Contains(" StandIn.")));
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + trace.TrimEnd());
        }
    }

    // MonoBehaviour messages found by reflection and cached per type.
    internal static class Messages
    {
        public const int FixedUpdate = 0, Update = 1, LateUpdate = 2;
        static readonly Dictionary<Type, MethodInfo[]> loops = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>A type's FixedUpdate, Update and LateUpdate (null where it has none).</summary>
        public static MethodInfo[] Loop(Type t)
        {
            MethodInfo[] r;
            if (!loops.TryGetValue(t, out r)) loops[t] = r = new[] { Find(t, "FixedUpdate", 0), Find(t, "Update", 0), Find(t, "LateUpdate", 0) };
            return r;
        }
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static MethodInfo Find(Type t, string name, int args)
        {
            var key = (t, name, args);
            MethodInfo m;
            if (cache.TryGetValue(key, out m)) return m;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            cache[key] = m;
            return m;
        }
        public static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m == null) return;
            try { m.Invoke(mb, null); }
            catch (Exception e) { Engine.LogException(e); }
        }
        public static void CallStart(MonoBehaviour mb)
        {
            MethodInfo m = Find(mb.GetType(), "Start", 0);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)r);
            }
            catch (Exception e) { Engine.LogException(e); }
        }
        // Sends to a behaviour: a one-argument form takes the value, else the bare form is called.
        public static bool Send(MonoBehaviour mb, string name, object arg, bool tryBare)
        {
            MethodInfo m = Find(mb.GetType(), name, 1);
            object[] args = null;
            if (m != null && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg) || m.GetParameters()[0].ParameterType.IsPrimitive)) args = new[] { arg };
            else if (tryBare) m = Find(mb.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                if (args != null && args[0] != null && m.GetParameters()[0].ParameterType != args[0].GetType() && args[0] is IConvertible)
                    args[0] = Convert.ChangeType(args[0], m.GetParameters()[0].ParameterType);
                object r = m.Invoke(mb, args);
                if (r is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)r);
            }
            catch (Exception e) { Engine.LogException(e); }
            return true;
        }
    }
}
