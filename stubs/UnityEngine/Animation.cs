// Stands in for the Unity engine: the Animator keeps its parameters and, per layer, the state last
// played or cross-faded with a normalizedTime that advances (one second per state). No state machine.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum HumanBodyBones { RightHand = 18 }
    public enum AvatarIKGoal { LeftHand }

    public struct AnimatorStateInfo
    {
        internal float time;
        public float normalizedTime { get { return time; } }
    }

    public class Animator : Behaviour
    {
        class State { public string name; public float time; }
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, State> layers = new Dictionary<int, State>();
        // A copy starts in its own default state, as an instantiated Animator does.
        [System.NonSerialized] State anyLayer = new State { name = "" };

        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1;

        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }

        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float cur = GetFloat(id);
            floats[id] = dampTime <= 0 ? value : cur + (value - cur) * Mathf.Clamp01(deltaTime / dampTime);
        }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0; }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }
        public void SetTrigger(int id) { bools[id] = true; }

        public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, -1, 0); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
        {
            State s = new State { name = stateName, time = normalizedTime };
            if (layer < 0) { layers.Clear(); anyLayer = s; }
            else layers[layer] = s;
        }
        public void Play(string stateName) { CrossFade(stateName, 0, -1, 0); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            State s;
            if (!layers.TryGetValue(layer, out s)) s = anyLayer;
            return new AnimatorStateInfo { time = s.time };
        }

        public Transform GetBoneTransform(HumanBodyBones bone) { return FindChild(transform, bone.ToString()); }
        static Transform FindChild(Transform t, string n)
        {
            foreach (Transform c in t.children)
            {
                if (c.name == n) return c;
                Transform r = FindChild(c, n);
                if (r != null) return r;
            }
            return null;
        }

        Vector3 lookAt;
        float lookWeight;
        public void SetLookAtPosition(Vector3 p) { lookAt = p; }
        public void SetLookAtWeight(float w) { lookWeight = w; }
        public void SetLookAtWeight(float w, float body, float head, float eyes) { lookWeight = w; }
        readonly Dictionary<AvatarIKGoal, KeyValuePair<Vector3, float>> ik = new Dictionary<AvatarIKGoal, KeyValuePair<Vector3, float>>();
        public void SetIKPosition(AvatarIKGoal goal, Vector3 p) { float w = ik.ContainsKey(goal) ? ik[goal].Value : 0; ik[goal] = new KeyValuePair<Vector3, float>(p, w); }
        public void SetIKPositionWeight(AvatarIKGoal goal, float w) { Vector3 p = ik.ContainsKey(goal) ? ik[goal].Key : Vector3.zero; ik[goal] = new KeyValuePair<Vector3, float>(p, w); }

        internal static void StepAll(float dt)
        {
            foreach (Animator a in Engine.Live<Animator>())
            {
                if (!a.isActiveAndEnabled) continue;
                a.anyLayer.time += dt * a.speed;
                foreach (State s in a.layers.Values) s.time += dt * a.speed;
                foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>())
                    if (mb.isActiveAndEnabled && mb.started)
                    {
                        if (Messages.Find(mb.GetType(), "OnAnimatorMove", 0) != null) Messages.Call(mb, "OnAnimatorMove");
                        if (Messages.Find(mb.GetType(), "OnAnimatorIK", 1) != null) Messages.Send(mb, "OnAnimatorIK", 0, false);
                    }
            }
        }
    }
}
