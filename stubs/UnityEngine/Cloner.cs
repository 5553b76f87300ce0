// Stands in for the Unity engine: the serializer's rules, used by Instantiate (a deep copy of a
// hierarchy with its components, references inside the copy pointing at the copy) and by the
// defaults that a scene file gives (empty strings, arrays and lists, nested serializable classes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Serializer
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        static bool EngineType(Type t) { return t.Assembly == engine; }

        // Fields that Unity would serialize on this type (engine types: all their own state).
        public static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] r;
            if (cache.TryGetValue(type, out r)) return r;
            List<FieldInfo> l = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || f.IsNotSerialized) continue;
                    if (EngineType(t)) { if (!f.IsInitOnly) l.Add(f); continue; }
                    if (f.IsInitOnly) continue;
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)) l.Add(f);
                }
            r = l.ToArray();
            cache[type] = r;
            return r;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && Serializable(t.GetElementType());
            if (IsList(t)) { Type e = t.GetGenericArguments()[0]; return !e.IsArray && !IsList(e) && Serializable(e); }
            return Custom(t);
        }
        public static bool Custom(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsGenericType || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (EngineType(t)) return t.IsValueType || t.IsSerializable;
            return t.IsSerializable && t.Assembly != typeof(object).Assembly;
        }

        public static void ApplyDefaults(object o) { ApplyDefaults(o, 0); }
        static void ApplyDefaults(object o, int depth)
        {
            if (depth > 7 || EngineType(o.GetType())) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) f.SetValue(o, "");
                    else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                    else if (IsList(t)) f.SetValue(o, Activator.CreateInstance(t));
                    else if (!typeof(Object).IsAssignableFrom(t) && Custom(t) && !t.IsValueType && depth < 7)
                    {
                        v = Activator.CreateInstance(t, true);
                        ApplyDefaults(v, depth + 1);
                        f.SetValue(o, v);
                    }
                }
                else if (!t.IsValueType && !(v is Object) && Custom(t)) ApplyDefaults(v, depth + 1);
            }
        }

        public static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, EngineType(f.DeclaringType), depth));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, bool engineField, int depth)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null)) { Object m; return map != null && map.TryGetValue(uo, out m) ? m : uo; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (t.IsArray)
            {
                Array a = (Array)v, c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CloneValue(a.GetValue(i), map, engineField, depth), i);
                return c;
            }
            if (IsList(t))
            {
                IList a = (IList)v, c = (IList)Activator.CreateInstance(t);
                foreach (object e in a) c.Add(CloneValue(e, map, engineField, depth));
                return c;
            }
            if (engineField && v is IDictionary)
            {
                IDictionary a = (IDictionary)v, c = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in a) c[e.Key] = e.Value;
                return c;
            }
            if (Custom(t) && depth < 10 && !(t.IsValueType && EngineType(t)))
            {
                object c = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
                CopyFields(v, c, map, depth + 1);
                return c;
            }
            return v;
        }
    }

    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An asset with a copy constructor (a Material) copies itself through it.
                ConstructorInfo own = original.GetType().GetConstructor(new[] { original.GetType() });
                Object copy = own != null ? (Object)own.Invoke(new object[] { original }) : (Object)Activator.CreateInstance(original.GetType(), true);
                if (own == null) Serializer.CopyFields(original, copy, null, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = Copy(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (var p in pairs) Serializer.CopyFields(p.Key, p.Value, map, 0);
            Transform.changes++;

            Transform rt = root.transform, st = srcGo.transform;
            if (parent != null && parent)
            {
                rt.parentTransform = parent;
                parent.children.Add(rt);
                Transform.changes++;
                if (parent.gameObject.asset) Engine.MarkAsset(root);
            }
            else
            {
                rt.localPosition = st.position; rt.localRotation = st.rotation; rt.localScale = st.lossyScale;
            }
            if (place) { rt.position = pos; rt.rotation = rot; }
            if (!Engine.Building && root.activeInHierarchy) Engine.Activate(root);
            return map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, src.transform is RectTransform);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfFlag = src.activeSelfFlag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
            foreach (Component c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component n = (Component)GameObject.New(c.GetType());
                n.go = dst;
                dst.components.Add(n);
                Engine.ComponentAdded(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cc = Copy(ch.gameObject, map, pairs);
                cc.transform.parentTransform = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }
    }
}
