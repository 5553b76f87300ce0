// Helpers for building the scenes in code: objects, UI elements and blank placeholder art, set up as
// an inspector would set them.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Kit
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.SetActive(active);
            return g;
        }

        public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
        {
            GameObject g = Obj(name, parent);
            g.transform.localPosition = localPosition;
            return g;
        }

        public static GameObject UI(string name, Transform parent = null, bool active = true)
        {
            GameObject g = new GameObject(name, typeof(RectTransform));
            if (parent != null) g.transform.SetParent(parent, false);
            g.SetActive(active);
            return g;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = UI(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            return UI(name, parent, active).AddComponent<Image>();
        }

        public static Button Button(string name, Transform parent, Action onClick = null)
        {
            Button b = UI(name, parent).AddComponent<Button>();
            UI("Image", b.transform).AddComponent<Image>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static Slider Slider(string name, Transform parent, float min, float max, Action<float> onChanged = null)
        {
            Slider s = UI(name, parent).AddComponent<Slider>();
            s.minValue = min;
            s.maxValue = max;
            if (onChanged != null) s.onValueChanged.AddListener(v => onChanged(v));
            return s;
        }

        public static Sprite Sprite(string name) { return new Sprite { name = name }; }
        public static AudioClip Clip(string name, float seconds = 1) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }
        public static Material Material(string name) { return new Material((Shader)null) { name = name }; }
    }
}
