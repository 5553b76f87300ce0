// The host's typed commands: each does what the engine or a player's touch would do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Commands
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Runs one command line; false when the host should stop.</summary>
        public static bool Execute(string line)
        {
            string[] words = Split(line);
            if (words.Length == 0) return true;
            try
            {
                switch (words[0])
                {
                    case "wait": Engine.Run(float.Parse(words[1], Inv)); break;
                    case "call": Call(words); break;
                    case "click": Click(words[1]); break;
                    case "axis":
                        CnInputManager.SetAxis(words[1], float.Parse(words[2], Inv));
                        Engine.SetAxis(words[1], float.Parse(words[2], Inv));
                        break;
                    case "button": CnInputManager.SetButton(words[1], words[2] == "down"); break;
                    case "key": Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[2] == "down"); break;
                    case "goto": Goto(words[1]); break;
                    case "show": Show(Find(words[1]).transform, ""); break;
                    case "prefs": foreach (var kv in Engine.Prefs().OrderBy(kv => kv.Key)) Console.WriteLine(kv.Key + " = " + kv.Value); break;
                    case "scene": foreach (GameObject g in Engine.Objects()) if (g.transform.parent == null) Console.WriteLine(g.name + (g.activeSelf ? "" : " (inactive)")); break;
                    case "quit": return false;
                    default: Console.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                Exception b = e.GetBaseException();
                Console.WriteLine("Command failed: " + b.GetType().Name + ": " + b.Message + "\n" + string.Join("\n", (b.StackTrace ?? "").Split('\n').Take(4)).TrimEnd());
            }
            return !Engine.QuitRequested;
        }

        static string[] Split(string line)
        {
            List<string> l = new List<string>();
            string cur = null;
            bool quoted = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; cur = cur ?? ""; continue; }
                if (char.IsWhiteSpace(c) && !quoted) { if (cur != null) l.Add(cur); cur = null; continue; }
                cur = (cur ?? "") + c;
            }
            if (cur != null) l.Add(cur);
            return l.ToArray();
        }

        static GameObject Find(string name)
        {
            GameObject any = null;
            foreach (GameObject g in Engine.Objects())
            {
                if (g.name != name) continue;
                if (g.activeInHierarchy) return g;
                any = any ?? g;
            }
            if (any == null) throw new ArgumentException("No object named " + name);
            return any;
        }

        // call Type.Method [args] [@object]: the first loaded component of that type, active first.
        static void Call(string[] words)
        {
            string target = words[1];
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
            List<string> args = words.Skip(2).Where(w => !w.StartsWith("@")).ToList();
            string objName = words.Skip(2).Where(w => w.StartsWith("@")).Select(w => w.Substring(1)).FirstOrDefault();
            Type type = FindType(typeName);
            object instance = null;
            if (objName != null)
            {
                instance = Find(objName).GetComponent(type);
            }
            else if (type.IsSubclassOf(typeof(Component)))
            {
                List<Component> all = Engine.Components().Where(c => type.IsInstanceOfType(c)).ToList();
                instance = all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
            }
            MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(mi => mi.Name == method && mi.GetParameters().Length == args.Count && (mi.IsStatic || instance != null))
                .OrderBy(mi => mi.GetParameters().Any(p => p.ParameterType == typeof(string)) ? 1 : 0)
                .FirstOrDefault(mi => { try { Convert(args, mi); return true; } catch { return false; } });
            if (m == null) throw new ArgumentException("No " + typeName + "." + method + " with " + args.Count + " arguments" + (instance == null ? " on a loaded object" : ""));
            object r = m.Invoke(m.IsStatic ? null : instance, Convert(args, m));
            if (m.ReturnType != typeof(void)) Console.WriteLine(target + " returned " + r);
        }

        static object[] Convert(List<string> args, MethodInfo m)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] r = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType;
                if (t == typeof(GameObject)) r[i] = Find(args[i]);
                else if (typeof(Component).IsAssignableFrom(t)) r[i] = Find(args[i]).GetComponent(t) ?? throw new ArgumentException(args[i] + " has no " + t.Name);
                else r[i] = t.IsEnum ? Enum.Parse(t, args[i]) : t == typeof(string) ? args[i] : System.Convert.ChangeType(args[i], t, Inv);
            }
            return r;
        }

        static Type FindType(string name)
        {
            foreach (Assembly a in new[] { typeof(AdsManager).Assembly, typeof(Object).Assembly })
                foreach (Type t in a.GetTypes())
                    if (t.Name == name || t.FullName == name) return t;
            throw new ArgumentException("No type " + name);
        }

        static void Click(string name)
        {
            foreach (IPointerClickHandler h in Find(name).GetComponents<IPointerClickHandler>())
                h.OnPointerClick(new PointerEventData());
        }

        static void Goto(string name)
        {
            GameObject player = GameObject.FindGameObjectWithTag("GG");
            player.transform.position = Find(name).transform.position;
            Engine.Run(Engine.FrameTime);
        }

        static void Show(Transform t, string indent)
        {
            GameObject g = t.gameObject;
            string line = indent + g.name + (g.activeInHierarchy ? "" : " (inactive)");
            Text text = g.GetComponent<Text>();
            if (text != null) line += " text=\"" + text.text + "\"";
            Image image = g.GetComponent<Image>();
            if (image != null) line += " fill=" + image.fillAmount.ToString(Inv) + (image.sprite != null ? " sprite=" + image.sprite.name : "");
            Selectable control = g.GetComponent<Selectable>();
            if (control != null && !control.interactable) line += " (not interactable)";
            Slider slider = g.GetComponent<Slider>();
            if (slider != null) line += " value=" + slider.value.ToString(Inv) + "/" + slider.maxValue.ToString(Inv);
            Console.WriteLine(line);
            foreach (Transform c in t) Show(c, indent + "  ");
        }
    }
}
